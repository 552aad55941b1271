<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CourseBranchSemester.ascx.cs" Inherits="CourseBranchSemester" %>
<tr>
    <td align="right">Course:</td>
    <td align="left"><asp:DropDownList ID="ddlCourse" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCourse_SelectedIndexChanged" /></td>
</tr>
<tr>
    <td align="right">Branch:</td>
    <td align="left"><asp:DropDownList ID="ddlBranch" runat="server" /></td>
</tr>
<tr>
    <td align="right">Semester:</td>
    <td align="left"><asp:DropDownList ID="ddlSemester" runat="server" /></td>
</tr>
<tr id="trSection" runat="server">
    <td align="right">Section:</td>
    <td align="left"><asp:DropDownList ID="ddlSection" runat="server" /></td>
</tr>
<script type="text/javascript">
var _ctlcourse, _ctlbranch, _ctlsemester, _ctlsection;
function GetCourseBranchControls()
{
    _ctlcourse = document.getElementById('<%= ddlCourse.ClientID %>');
    _ctlbranch = document.getElementById('<%= ddlBranch.ClientID %>');
    _ctlsemester = document.getElementById('<%= ddlSemester.ClientID %>');
    _ctlsection = document.getElementById('<%= ddlSection.ClientID %>');
}
</script>
