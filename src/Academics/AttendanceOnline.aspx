<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="AttendanceOnline.aspx.cs" Inherits="AttendanceOnline" Title="Attendance" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
var _period = -1;
function _date() { return document.getElementById('<%= txtDate.ClientID %>').value; }
function AttendanceOnLoad()
{
    GetCourseBranchControls();
    AllOnChange();
}
function AllOnChange()
{
    $('#divStudents').html(''); $('#divSubjects').html('');
    var online = document.getElementById('<%= radOnLine.ClientID %>').checked;
    $('#trOffline').toggle(!online);
    if (!online || _ctlcourse.selectedIndex <= 0) return;
    if (!_checkDate(_date())) { alert('Please enter the date as dd/mm/yyyy'); return; }
    var result = AttendanceOnline.getStudentsForAttendance(parseInt(_ctlcourse.value), parseInt(_ctlbranch.value), parseInt(_ctlsemester.value), parseInt(_ctlsection.value), _date(), true).value.split('~');
    $('#divStudents').html(result[0]);
    if (result.length > 1) $('#divSubjects').html('Subject of the chosen period: ' + result[1]);
    $('#tblAttendance tr:eq(1) td:gt(1)').click(function() { _period = $(this).index() - 2; $('#tblAttendance tr:eq(1) td').css('font-weight', ''); $(this).css('font-weight', 'bold'); });
}
function _studentRows() { return $('#tblAttendance tr:gt(4)').not(':last'); }
// A period not held: its marks are not taken.
function OnClickHeldCheckBox(period, box)
{
    _studentRows().each(function() { $(this.cells[period + 2]).find('input').prop('disabled', !box.checked); });
}
function OnClickAttendanceCheckBox(box)
{
    box.parentNode.style.backgroundColor = box.checked ? 'salmon' : '';
}
// The subject list sets the subject of the period whose caption was clicked.
function OnChangeddlSubject(select)
{
    if (_period < 0 || select.value == '-1') return;
    var caption = select.options[select.selectedIndex].text;
    $('#tblAttendance tr:eq(1) td').eq(_period + 2).text(caption);
    $('#tblAttendance tr:eq(3) td').eq(_period + 2).text(caption);
}
function OnAttendanceSaveClick()
{
    var codes = '', rolls = '', statuses = '';
    var captions = $('#tblAttendance tr:eq(3) td'), held = $('#tblAttendance tr:eq(2) td');
    for (var p = 2; p < captions.length; p++)
        codes += ($(held[p]).find('input')[0].checked ? captions[p].innerText : 'Not Held') + ',';
    _studentRows().each(function() {
        rolls += this.cells[0].innerText + ',';
        for (var p = 2; p < this.cells.length; p++)
        {
            var box = $(this.cells[p]).find('input')[0];
            statuses += (box.disabled ? 'N' : box.checked ? 'A' : 'P') + ',';
        }
        statuses += '~';
    });
    var result = AttendanceOnline.SaveAttendance($('#spnTable').text(), codes, rolls, statuses, _date(), parseInt(_ctlcourse.value), parseInt(_ctlsemester.value), parseInt(_ctlbranch.value), parseInt(_ctlsection.value)).value;
    document.getElementById('<%= lblErr.ClientID %>').innerHTML = result == '' ? 'Attendance saved successfully' : result;
    AllOnChange();
}
function OnUploadClick()
{
    // The class's register, named as getStudentsForAttendance gives it (spnTable): the Excel mode loads no table.
    var register = 'ATT_' + _ctlcourse.value + '_' + _ctlbranch.value + '_' + _ctlsemester.value + '_' + _ctlsection.value;
    var result = AttendanceOnline.btnUpldClick(register, $('#txtFile').val(), $('#txtFrom').val(), $('#txtTo').val(),
        parseInt(_ctlcourse.value), parseInt(_ctlsemester.value), parseInt(_ctlbranch.value), parseInt(_ctlsection.value)).value;
    document.getElementById('<%= lblErr.ClientID %>').innerHTML = result;
}
</script>
<table align="center">
    <tr><td colspan="2" align="center"><span class="reportMainHeading">Attendance</span></td></tr>
    <tr><td colspan="2" align="center"><input type="radio" id="radOnLine" name="radMode" runat="server" onclick="AllOnChange()" />Online
        <input type="radio" id="radOffLine" name="radMode" runat="server" onclick="AllOnChange()" />From an Excel file</td></tr>
    <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" />
    <tr><td align="right">Date (dd/mm/yyyy):</td><td align="left"><input type="text" id="txtDate" runat="server" onchange="AllOnChange()" /></td></tr>
    <tr id="trOffline" style="display:none"><td colspan="2" align="center">Excel file: <input type="text" id="txtFile" /> From: <input type="text" id="txtFrom" /> To: <input type="text" id="txtTo" />
        <input type="button" class="buttonStyle" value="Upload" onclick="OnUploadClick()" /></td></tr>
    <tr><td colspan="2" align="center"><asp:Label ID="lblErr" runat="server" CssClass="style24" /><asp:HiddenField ID="hdnAllowNew" runat="server" /></td></tr>
</table>
<center><div id="divSubjects"></div><div id="divStudents"></div></center>
</asp:Content>
