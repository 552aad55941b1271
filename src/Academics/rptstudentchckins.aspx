<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptstudentchckins.aspx.cs" Inherits="Academics_rptstudentchckins" Title="Students' Check-ins" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
function doReportEmpty()
{
    $('#divReport').html('');
}
function onShowClick()
{
    GetCourseBranchControls();
    var f = $('#txtFromDate').val(), t = $('#txtToDate').val();
    if (_ctlcourse.selectedIndex <= 0 || !_checkDate(f) || !_checkDate(t)) { alert('Please choose the class and enter the dates as dd/mm/yyyy'); return; }
    var semester = _courseLists[_ctlcourse.value].Semesters[_ctlsemester.selectedIndex];
    var section = $('#chkAllSections').prop('checked') ? 0 : parseInt(_ctlsection.value);
    var result = Academics_rptstudentchckins.ShowStudentsCheckIn(parseInt(_ctlcourse.value), [parseInt(_ctlbranch.value)], [parseInt(_ctlsemester.value)], [semester[2] || 0],
        [$(_ctlbranch).find('option:selected').text()], [$(_ctlsemester).find('option:selected').text()], section, f, t, parseInt(_ctlbranch.value), parseInt(_ctlsemester.value));
    $('#divReport').html(result.error != null ? "<span class='style24'>" + result.error + "</span>" : result.value);
}
</script>
<table align="center">
    <tr><td colspan="2" align="center"><span class="reportMainHeading">Students' Check-ins</span></td></tr>
    <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" IsShowSection="true" />
    <tr><td align="right"><input type="checkbox" id="chkAllSections" /></td><td align="left">All sections</td></tr>
    <tr><td align="right">From (dd/mm/yyyy):</td><td align="left"><input type="text" id="txtFromDate" /> To: <input type="text" id="txtToDate" />
        <input type="button" class="buttonStyle" value="Show" onclick="onShowClick()" /></td></tr>
</table>
<center><div id="divReport"></div></center>
</asp:Content>
