<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="dayattendance.aspx.cs" Inherits="Academics_dayattendance" Title="Day Attendance" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
function _onBodyLoad()
{
    GetCourseBranchControls();
}
function _onCancelClick()
{
    $('#divReport').html('');
}
function _onShowClick()
{
    if (_ctlcourse.selectedIndex <= 0 || !_checkDate($('#txtDate').val())) { alert('Please choose the class and enter the date as dd/mm/yyyy'); return; }
    var result = Academics_dayattendance.ShowDayAttendanceReport(parseInt(_ctlcourse.value), parseInt(_ctlbranch.value), parseInt(_ctlsemester.value), parseInt(_ctlsection.value), $('#txtDate').val(),
        _ctlcourse.options[_ctlcourse.selectedIndex].text, $(_ctlbranch).find('option:selected').text(), $(_ctlsemester).find('option:selected').text());
    $('#divReport').html(result.error != null ? "<span class='style24'>" + result.error + "</span>" : result.value);
}
</script>
<table align="center">
    <tr><td colspan="2" align="center"><span class="reportMainHeading">Day Attendance</span></td></tr>
    <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" IsShowSection="true" />
    <tr><td align="right">Date (dd/mm/yyyy):</td><td align="left"><input type="text" id="txtDate" onchange="_onCancelClick()" />
        <input type="button" class="buttonStyle" value="Show" onclick="_onShowClick()" /></td></tr>
</table>
<div id="divReport"></div>
</asp:Content>
