<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="stdfeedback.aspx.cs" Inherits="Academics_stdfeedback" Title="Feedback" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
function _onBodyLoad()
{
    $('#divgrades').html(Academics_stdfeedback.ShowGrades().value);
}
function _onExamSelectionChange()
{
    var term = parseInt($('#<%= ddlExams.ClientID %>').val());
    $('#divfeedback').html(term > 0 ? Academics_stdfeedback.ShowSubjectsAndQuestions(term).value : '');
}
// A grade is typed as its number (the grade's id in the instructions); its points are that cell's title.
function _gradePoints(id)
{
    return $('#tblGrades td').filter(function() { return this.id == id; }).attr('title');
}
function validate(e)
{
    if (_gradePoints(String.fromCharCode(e.which || e.keyCode)) == null) e.preventDefault();
}
function _onSaveClick()
{
    var subjects = [], employees = [], questions = [], grades = [], points = [], activities = [], ratings = [], complete = true;
    $('#tblFeedback tr:first td[id]').each(function() { subjects.push(parseInt(this.id)); employees.push(parseInt($(this).find('span').attr('name'))); });
    $('#tblFeedback tr:gt(0)').each(function() {
        questions.push(parseInt(this.cells[1].title));
        var g = '', p = '';
        $(this).find('input').each(function() {
            if (this.value == '') complete = false;
            g += this.value + ','; p += _gradePoints(this.value) + ',';
        });
        grades.push(g.slice(0, -1)); points.push(p.slice(0, -1));
    });
    $('#tblActivities tr:gt(0)').each(function() {
        var v = $(this).find('input').val();
        if (v == '') complete = false;
        activities.push(parseInt(this.cells[0].innerText)); ratings.push(parseInt(_gradePoints(v)));
    });
    if (!complete) { alert('Please grade every subject and activity'); return; }
    var result = Academics_stdfeedback.InsertFeedback(subjects, employees, questions, grades, points, parseInt($('#<%= ddlExams.ClientID %>').val()), activities, ratings).value;
    $('#divfeedback').html("<span class='style24'>" + (result == '' ? 'Thank you for your feedback' : result == 'SE' ? 'Sorry, session expires' : result) + "</span>");
}
</script>
<table align="center" width="95%">
    <tr><td align="center"><span class="reportMainHeading">Feedback</span></td></tr>
    <tr><td align="center">Term: <asp:DropDownList ID="ddlExams" runat="server" /></td></tr>
    <tr><td align="center"><div id="divgrades"></div></td></tr>
    <tr><td align="center"><div id="divfeedback"></div></td></tr>
</table>
</asp:Content>
