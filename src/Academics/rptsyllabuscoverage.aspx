<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptsyllabuscoverage.aspx.cs" Inherits="rptsyllabuscoverage" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">

      <style type="text/css">
         .class_td1{
              white-space:nowrap;
              display:block;
              overflow:hidden;
              width:300px;
              }
         .class_tr{
               white-space:nowrap;
              display:block;
              overflow:hidden;
              width:300px;
              }
        </style>
 <link rel="stylesheet" type="text/css" href="Academics/Scripts/ddsmoothmenu.css" />
<script src="../Academics/Scripts/ddsmoothmenu.js" type="text/javascript"></script>
    
   

<script language="javascript" src="../Academics/Scripts/RptSyllabusCoverage.js" type="text/javascript"></script>
<script lanuage="javascript">

ddsmoothmenu.init({
	mainmenuid: "idSyllabusMenu", //menu DIV id
	orientation: 'h', //Horizontal or vertical menu: Set to "h" or "v"
	classname: 'ddsmoothmenu', //class added to menu's outer DIV
	contentsource: "markup" //"markup" or ["container_id", "path_to_menu_file"]
})

missingtopic=0;

</script>
<table id="idSyllabusMenu" border="0" cellspacing="0" align="center" width="100%" >
  <tr height="30" bgcolor="#88A028"> 
    <th align="left">&nbsp;&nbsp;SYLLABUS COVERAGE REPORTS</th> 
    <th align="right"><a href="../Default.aspx">&lt;&lt;Back</a>&nbsp;&nbsp;</th>
	</tr>
</table>
<table align="center">
    <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" IsShowSection="true" />
    <tr><td align="right"><input type="checkbox" id="chkAllSections" /></td><td align="left">All sections</td></tr>
    <tr><td align="right">From (dd/mm/yyyy):</td><td align="left"><input type="text" id="txtFromDate" /> To: <input type="text" id="txtToDate" />
        <input type="button" class="buttonStyle" value="Show" onclick="ShowSyllabusCoverage()" /></td></tr>
</table>
<center><div id="divreport"></div></center>
    
    </asp:Content>
