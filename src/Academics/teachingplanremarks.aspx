<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="teachingplanremarks.aspx.cs" Inherits="Academics_teachingplanremarks" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<link rel="stylesheet" type="text/css" href="../Scripts/ddsmoothmenu.css" />
<script type="text/javascript" src="../Academics/Scripts/ddsmoothmenu.js">
</script>
<script type="text/javascript">

ddsmoothmenu.init({
	mainmenuid: "idSyllabusMenu", //menu DIV id
	orientation: 'h', //Horizontal or vertical menu: Set to "h" or "v"
	classname: 'ddsmoothmenu', //class added to menu's outer DIV
	contentsource: "markup" //"markup" or ["container_id", "path_to_menu_file"]
})

function CheckSubjects()
{
        if(document.getElementById('ctl00_CapPlaceHolder_ddlDept').selectedIndex == 0)
        {
            alert("Please Select Department")
        }
}
</script>
 <table id="idSyllabusMenu" border="0" cellspacing="0" align="center" width="100%" >
  <tr height="30" bgcolor="#88A028"> 
        <th align="left">&nbsp;&nbsp;TEACHING PLAN REMARKS</th> 
        
	</tr>
</table>
<table border="0" align="center" style="width: 999px">
<tr>
<td align="right">Department</td>
<td>
    <asp:DropDownList ID="ddlDept" runat="server">
    </asp:DropDownList>
    </td>
    </tr>
</table>
<table id="Table1" border="1" align="center" width="80%">
<tr bgcolor="#88A028">
    <th align="left" width="10%">S.No.
    </th>
    <th align="left" width="35%">StartDate
    </th>
    <th align="left" width="35%">EndDate
    </th>
</tr>
</table>
</asp:Content>
