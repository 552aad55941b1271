<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CourseBatchControl.ascx.cs" Inherits="CourseBatchControl" %>
<tr>
    <td align="right">Course:</td>
    <td align="left"><select id="<%= ClientID %>_ddlCourse" onchange="_fillBatchLists(this.value)"><%= CourseOptions %></select></td>
</tr>
<tr>
    <td align="right">Branch:</td>
    <td align="left"><select id="<%= ClientID %>_ddlBranch" onchange="<%= BranchOnChange %>"></select></td>
</tr>
<tr>
    <td align="right">Semester:</td>
    <td align="left"><select id="<%= ClientID %>_ddlSemester" onchange="<%= SemesterOnChange %>"></select></td>
</tr>
<tr>
    <td align="right">Batch:</td>
    <td align="left"><select id="<%= ClientID %>_ddlBatch"></select></td>
</tr>
<script type="text/javascript">
var _ctlcourse = document.getElementById('<%= ClientID %>_ddlCourse');
var _ctlbranch = document.getElementById('<%= ClientID %>_ddlBranch');
var _ctlsemester = document.getElementById('<%= ClientID %>_ddlSemester');
var _ctlbatch = document.getElementById('<%= ClientID %>_ddlBatch');
var _batchLists = <%= CourseLists %>;
// Fills the branch, semester and batch lists of the chosen course.
function _fillBatchLists(courseId)
{
    var lists = _batchLists[courseId] || { Branches: [], Semesters: [], Batches: [] };
    var fill = function(select, items) { select.options.length = 0; for (var i = 0; i < items.length; i++) select.options.add(new Option(items[i][1], items[i][0])); };
    fill(_ctlbranch, lists.Branches);
    fill(_ctlsemester, lists.Semesters);
    fill(_ctlbatch, lists.Batches);
}
</script>
