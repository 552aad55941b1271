<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="projreviewreport.aspx.cs" Inherits="Academics_projreviewreport" Title="Project Review Report" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
function _fillFaculty(ddl)
{
    $('#divfaculty').html(Academics_projreviewreport.FillFaculties(parseInt(ddl.value)).value);
    $('#divprojects').html(Academics_projreviewreport.FillProjects(parseInt(ddl.value)).value);
}
// A guide picked in the list: their projects, and the reviews they posted marked.
function _fillProjects(ddl)
{
    var name = ddl.options[ddl.selectedIndex].text;
    $('#divguideprojects').html(Academics_projreviewreport.FillGuideProjects(parseInt(ddl.value)).value);
    $('#divprojects td:first-child').each(function() { this.style.fontWeight = this.innerText == name ? 'bold' : ''; });
}
// The Download link of the chosen project's document, shown when it has one.
function _setLinkPath(ddl)
{
    $('#lnkDownLoad').attr('href', ddl.value).toggle(ddl.value != '' && ddl.value != '0');
}
function viewReview(reviewId, projectId, employeeId)
{
    $('#divprojects tr').each(function() { if ($(this).find("a[onclick^='viewReview(" + reviewId + ",']").length > 0) this.style.backgroundColor = 'lightyellow'; });
}
function showDocument(link)
{
    if (link == '') alert('No document'); else window.open(link, '_blank');
}
</script>
<table align="center" width="95%">
    <tr><td align="center"><span class="reportMainHeading">Project Reviews</span></td></tr>
    <tr><td align="center">Department: <asp:DropDownList ID="ddlDept" runat="server" /></td></tr>
    <tr><td align="center"><div id="divfaculty"></div><div id="divguideprojects"></div></td></tr>
    <tr><td align="center"><div id="divprojects"></div></td></tr>
</table>
</asp:Content>
