<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CourseBranchSemester.ascx.cs" Inherits="CourseBranchSemester" %>
<tr>
    <td align="right">Course:</td>
    <td align="left"><select id="<%= ClientID %>_ddlCourse" onchange="_fillCourseLists(this.value);<%= CourseMethods %>"><%= CourseOptions %></select></td>
</tr>
<tr>
    <td align="right">Branch:</td>
    <td align="left"><select id="<%= ClientID %>_ddlBranch" onchange="<%= BranchMethods %>"></select></td>
</tr>
<tr>
    <td align="right">Semester:</td>
    <td align="left"><select id="<%= ClientID %>_ddlSemester" onchange="<%= SemesterMethods %>"></select></td>
</tr>
<tr style="<%= IsShowSection ? "" : "display:none" %>">
    <td align="right">Section:</td>
    <td align="left"><select id="<%= ClientID %>_ddlSection" onchange="<%= SectionMethods %>"></select></td>
</tr>
<script type="text/javascript">
var _ctlcourse, _ctlbranch, _ctlsemester, _ctlsection, _courseLists = <%= CourseLists %>;
function GetCourseBranchControls()
{
    _ctlcourse = document.getElementById('<%= ClientID %>_ddlCourse');
    _ctlbranch = document.getElementById('<%= ClientID %>_ddlBranch');
    _ctlsemester = document.getElementById('<%= ClientID %>_ddlSemester');
    _ctlsection = document.getElementById('<%= ClientID %>_ddlSection');
}
// Fills the branch, semester and section lists of the chosen course.
function _fillCourseLists(courseId)
{
    GetCourseBranchControls();
    var lists = _courseLists[courseId] || { Branches: [], Semesters: [], Sections: 1 };
    var fill = function(select, items) { select.options.length = 0; for (var i = 0; i < items.length; i++) select.options.add(new Option(items[i][1], items[i][0])); };
    fill(_ctlbranch, lists.Branches);
    fill(_ctlsemester, lists.Semesters);
    var sections = [];
    for (var s = 1; s <= lists.Sections; s++) sections.push([s, String.fromCharCode(64 + s)]);
    fill(_ctlsection, sections);
}
</script>
