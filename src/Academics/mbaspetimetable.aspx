<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="mbaspetimetable.aspx.cs" Inherits="Academics_mbaspetimetable" Title="MBA Special Timetable" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
function _course() { return parseInt($('#<%= ddlCourse.ClientID %>').val()); }
function _onBodyLoad()
{
    _fillSemesters();
}
function _fillSemesters()
{
    var lists = Academics_mbaspetimetable.FillSemesters(_course()).value;
    $('#spnSemester').html(lists[0]);
    $('#spnBranch').html(lists[1]);
    _showElectives();
}
function _branch() { return document.getElementById('ddlBranch') != null ? parseInt($('#ddlBranch').val()) : 0; }
// The electives of the chosen batch (the semester's title) of the branch.
function _showElectives()
{
    var semester = document.getElementById('ddlSemester');
    var batch = semester.selectedIndex > 0 ? parseInt(semester.options[semester.selectedIndex].title) : 0;
    $('#spnElective').html(Academics_mbaspetimetable.FillBatchElectives(_course(), parseInt(semester.value), batch, _branch()).value);
    $('#divTimeTable').html('');
}
function _onShowClick()
{
    if ($('#ddlSemester').val() == '-1' || $('#ddlElective').val() == '-1') { alert('Please select the semester and the elective'); return; }
    $('#divTimeTable').html(Academics_mbaspetimetable.ShowTimeTable(_course(), _branch(), parseInt($('#ddlSemester').val()), parseInt($('#ddlSection').val()),
        parseInt($('#ddlElective').val()), AllowNew, AllowEdit).value);
    $('#tblShow').show();
}
function _onEditClick()
{
    $('#tblShow').hide(); $('#spnEdit').hide(); $('#tblEdit').show();
}
function _onCancelClick()
{
    _onShowClick();
}
// Each day's periods, '~' after each, days ending in '|': a subject's id or the list's own text.
function _onSaveClick(button)
{
    var subjects = '';
    $('#tblEdit tr').each(function() {
        var selects = $(this).find('select');
        if (selects.length == 0) return;
        selects.each(function() { subjects += $(this).val() + '~'; });
        subjects += '|';
    });
    var serial = $('#spnSerialNo').length > 0 ? parseInt($('#spnSerialNo').text()) : 0;
    alert(Academics_mbaspetimetable.SaveTimeTable(serial, _course(), _branch(), parseInt($('#ddlSemester').val()), subjects, parseInt($('#ddlElective').val()), parseInt($('#ddlSection').val())).value);
    _onShowClick();
}
</script>
<table align="center">
    <tr><td colspan="2" align="center"><span class="reportMainHeading">MBA Special Timetable</span></td></tr>
    <tr><td align="right">Course:</td><td align="left"><asp:DropDownList ID="ddlCourse" runat="server" /></td></tr>
    <tr><td align="right">Semester (batch):</td><td align="left"><span id="spnSemester"></span> <span id="spnBranch"></span></td></tr>
    <tr><td align="right">Section:</td><td align="left"><select id="ddlSection"><option value="1">A</option><option value="2">B</option><option value="3">C</option></select></td></tr>
    <tr><td align="right">Elective:</td><td align="left"><span id="spnElective"></span> <input type="button" class="buttonStyle" value="Show" onclick="_onShowClick()" /></td></tr>
</table>
<center><div id="divTimeTable"></div></center>
</asp:Content>
