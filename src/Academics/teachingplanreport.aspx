<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="teachingplanreport.aspx.cs" Inherits="Academics_teachingplanreport" Title="Teaching Plan" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
function _onBodyLoad()
{
    GetCourseBranchControls();
}
function _fillSubjects()
{
    if (_ctlcourse.selectedIndex <= 0) { alert('Please choose the class'); return; }
    $('#divSubjects').html(Academics_teachingplanreport.FillSubjects(parseInt(_ctlcourse.value), parseInt(_ctlbranch.value), parseInt(_ctlsemester.value), parseInt(_ctlsection.value)).value);
    _onCancelClick();
}
function _onCancelClick()
{
    $('#divReport').html('');
}
// The subject's teacher is the one at the same place in the hidden faculty list.
function _onShowClick()
{
    var subject = document.getElementById('ddlSubject');
    if (subject.selectedIndex <= 0) { alert('Please choose the subject'); return; }
    var faculty = document.getElementById('ddlFaculty').options[subject.selectedIndex];
    var values = subject.value.split('|');
    var result = Academics_teachingplanreport.ShowReport(parseInt(faculty.value), parseInt(_ctlsection.value), parseInt(values[0]), faculty.text, subject.options[subject.selectedIndex].text, parseInt(values[1]), AllowPrint);
    $('#divReport').html(result.error != null ? "<span class='style24'>" + result.error + "</span>" : result.value);
}
function _onDayReportClick()
{
    if (!_checkDate($('#txtDate').val())) { alert('Please enter the date as dd/mm/yyyy'); return; }
    $('#divReport').html(Academics_teachingplanreport.ShowDayReport($('#txtDate').val()).value);
}
</script>
<table align="center">
    <tr><td colspan="2" align="center"><span class="reportMainHeading">Teaching Plan</span></td></tr>
    <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" IsShowSection="true" />
    <tr><td></td><td align="left"><input type="button" class="buttonStyle" value="Subjects" onclick="_fillSubjects()" /></td></tr>
    <tr><td align="right">Subject:</td><td align="left"><div id="divSubjects"></div></td></tr>
    <tr><td align="right">Day (dd/mm/yyyy):</td><td align="left"><input type="text" id="txtDate" /> <input type="button" class="buttonStyle" value="Topics covered" onclick="_onDayReportClick()" /></td></tr>
</table>
<center><div id="divReport"></div></center>
</asp:Content>
