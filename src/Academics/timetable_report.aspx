<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="timetable_report.aspx.cs" Inherits="Academics_timetable_report" Title="Timetables" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
function _showResult(result)
{
    $('#divReport').html(result.error != null ? "<span class='style24'>" + result.error + "</span>" : result.value);
}
// One class's timetable.
function _onChange()
{
    GetCourseBranchControls();
    $('#divReport').html('');
    if (_ctlcourse.selectedIndex <= 0) return;
    _showResult(Academics_timetable_report.ShowTimeTable(parseInt(_ctlcourse.value), parseInt(_ctlbranch.value), parseInt(_ctlsemester.value), parseInt(_ctlsection.value),
        _ctlcourse.options[_ctlcourse.selectedIndex].text, $(_ctlbranch).find('option:selected').text(), $(_ctlsemester).find('option:selected').text(), AllowPrint));
}
function fillBranches()
{
    $('#spnBranches').html(Academics_timetable_report.FillBranches(parseInt($('#<%= ddlCourse.ClientID %>').val())).value);
}
// Every timetable of the course (of the branch chosen, or of all).
function _showCourseTimeTables()
{
    var ddl = document.getElementById('<%= ddlCourse.ClientID %>'), branch = document.getElementById('ddlBranch');
    _showResult(Academics_timetable_report.ShowCourseTimeTables(parseInt(ddl.value), ddl.options[ddl.selectedIndex].text, branch != null ? parseInt(branch.value) : -1));
}
</script>
<table align="center">
    <tr><td colspan="2" align="center"><span class="reportMainHeading">Timetables</span></td></tr>
    <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" IsShowSection="true" />
    <tr><td align="right">All timetables of</td><td align="left"><asp:DropDownList ID="ddlCourse" runat="server" /> <span id="spnBranches"></span>
        <input type="button" class="buttonStyle" value="Show" onclick="_showCourseTimeTables()" /></td></tr>
</table>
<center><div id="divReport"></div></center>
<script type="text/javascript">fillBranches();</script>
</asp:Content>
