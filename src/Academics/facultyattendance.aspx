<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="facultyattendance.aspx.cs" Inherits="Academics_facultyattendance" Title="Faculty Attendance" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
function _onBodyLoad()
{
    GetCourseBranchControls();
}
function ShowStudents()
{
    if (_ctlcourse.selectedIndex <= 0 || !_checkDate($('#txtDate').val())) { alert('Please choose the class and enter the date as dd/mm/yyyy'); return; }
    var result = Academics_facultyattendance.ShowStudents(parseInt(_ctlcourse.value), parseInt(_ctlbranch.value), parseInt(_ctlsemester.value), parseInt(_ctlsection.value), $('#txtDate').val()).value;
    $('#divstudents').html(result == 'SE' ? "<span class='style24'>Session expired. Please login again.</span>" : result);
}
function _onCancelClick() { $('#divstudents').html(''); }
function _studentRows() { return $('#tblStudents tr:gt(2)'); }
// The teacher takes a period: its marks open, and its batch when the subject is a lab.
function _onSubjectChange(select, col)
{
    var taken = select.value != '0', lab = $(select).find('option:selected').attr('title') == 'L';
    $($('#tblStudents tr')[2].cells[col]).find('select').prop('disabled', !lab);
    _studentRows().each(function() { $(this.cells[col]).find('input').prop('disabled', !taken); });
}
function _onBatchCnahge(select, col)
{
    var batch = select.value;
    _studentRows().each(function() { var cell = this.cells[col]; $(cell).find('input').prop('disabled', batch != '100' && cell.title != batch); });
}
function _onSaveClick()
{
    var periods = '', subjects = '', ids = '', types = '', batches = '', rolls = '', studentIds = '', statuses = [];
    var selects = $('#tblStudents tr')[1].cells, batchCells = $('#tblStudents tr')[2].cells;
    _studentRows().each(function() { rolls += this.cells[1].innerText + ','; studentIds += this.cells[1].title + ','; });
    for (var col = 2; col < selects.length; col++)
    {
        var select = $(selects[col]).find('select')[0];
        if (select.disabled || select.value == '0') continue;
        var option = $(select).find('option:selected'), marks = '';
        periods += (col - 1) + ','; subjects += option.text() + ','; ids += select.value + ','; types += option.attr('title') + ',';
        batches += $(batchCells[col]).find('select').val() + ',';
        _studentRows().each(function() { var box = $(this.cells[col]).find('input')[0]; marks += (box.disabled ? 'N' : box.checked ? 'A' : 'P') + ','; });
        statuses.push(marks);
    }
    if (periods == '') { alert('Please choose the subject of a period'); return; }
    alert(Academics_facultyattendance.SaveAttendance(parseInt(_ctlcourse.value), parseInt(_ctlbranch.value), parseInt(_ctlsemester.value), parseInt(_ctlsection.value), $('#txtDate').val(),
        periods, subjects, rolls, statuses.join('|'), studentIds, types, batches, ids, [], [], [], [], [], []).value);
    ShowStudents();
}
</script>
<table align="center">
    <tr><td colspan="2" align="center"><span class="reportMainHeading">Attendance of my classes</span></td></tr>
    <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" IsShowSection="true" />
    <tr><td align="right">Date (dd/mm/yyyy):</td><td align="left"><input type="text" id="txtDate" /> <input type="button" class="buttonStyle" value="Show" onclick="ShowStudents()" /></td></tr>
</table>
<div id="divstudents"></div>
</asp:Content>
