<%@ Page Title="Monthly Attendance" Language="C#" MasterPageFile="~/CAPMaster.master"
    AutoEventWireup="true" CodeBehind="monthlyattendance.aspx.cs" Inherits="Academics_monthlyattendance" %>

<%@ Register Src="../CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
 <script language="javascript" type="text/javascript">
var _ctlyear,_ctlcategory;

function _onBodyLoad()
{
    GetCourseBranchControls();
    GetPermissions();
    _ctlyear=document.getElementById('<%=ddlYear.ClientID%>');
    _ctlcategory=document.getElementById('<%=ddlCategory.ClientID%>');

    if(_ctlcourse.selectedIndex>0)
    {
        divCourse.innerHTML = _ctlcourse.options[_ctlcourse.selectedIndex].text;
    }

}
</script>
        <table class="tblYearSmall" border="0" cellspacing="0" align="center">
        </tr>
        <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" />
            <tr>
                <td align="right">
                    Year:</td>
                <td align="left">
                    <asp:DropDownList ID="ddlYear" runat="server">
                    </asp:DropDownList>
                </td>
            </tr>
            <tr>
                <td align="right">
                    Category</td>
                <td align="left">
                    <asp:DropDownList ID="ddlCategory" runat="server">
                    </asp:DropDownList>
                </td>
            </tr>
                  
               
                     </table>
</asp:Content>
