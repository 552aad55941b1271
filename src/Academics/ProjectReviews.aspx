<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="ProjectReviews.aspx.cs" Inherits="Academics_ProjectReviews" Title="Project Reviews" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
var _reviewId = 0;
function getReviews()
{
    document.getElementById('divReviews').innerHTML = Academics_ProjectReviews.getReviews().value;
}
function getProjects()
{
    document.getElementById('divProjects').innerHTML = Academics_ProjectReviews.getProjects().value;
}
function OnEdit(link)
{
    var cells = link.parentNode.parentNode.cells;
    _reviewId = cells[0].innerText;
    document.getElementById('ddlProject').value = cells[1].innerText;
    document.getElementById('<%= txtDate.ClientID %>').value = cells[4].innerText;
    document.getElementById('txtPercent').value = cells[5].innerText;
    document.getElementById('txtRemarks').value = cells[6].innerText;
    document.getElementById('btnDelete').style.display = '';
}
function OnClear()
{
    _reviewId = 0;
    document.getElementById('<%= txtDate.ClientID %>').value = '';
    document.getElementById('txtPercent').value = '';
    document.getElementById('txtRemarks').value = '';
    document.getElementById('btnDelete').style.display = 'none';
}
function OnSave(mode)
{
    var date = document.getElementById('<%= txtDate.ClientID %>').value, percent = document.getElementById('txtPercent').value;
    var lbl = document.getElementById('lblMessage');
    if (document.getElementById('ddlProject') == null) { lbl.innerHTML = 'No project to review'; return; }
    if (!_checkDate(date)) { lbl.innerHTML = 'Enter the date as dd/mm/yyyy'; return; }
    if (!/^\d+$/.test(percent) || percent > 100) { lbl.innerHTML = 'Enter the completion as 0 to 100'; return; }
    if (mode == 'I' && _reviewId > 0) mode = 'U';
    var result = Academics_ProjectReviews.InsertUpdateDeleteReview(_reviewId, document.getElementById('ddlProject').value, date, percent, document.getElementById('txtRemarks').value, mode);
    lbl.innerHTML = result.error != null ? result.error : result.value;
    OnClear();
    getReviews();
}
</script>
<table align="center">
    <tr><td colspan="2" align="center"><span class="reportMainHeading">Project Reviews</span></td></tr>
    <tr><td align="right">Project:</td><td align="left"><div id="divProjects"></div></td></tr>
    <tr><td align="right">Date (dd/mm/yyyy):</td><td align="left"><input type="text" id="txtDate" runat="server" /></td></tr>
    <tr><td align="right">Completed (%):</td><td align="left"><input type="text" id="txtPercent" /></td></tr>
    <tr><td align="right">Remarks:</td><td align="left"><textarea id="txtRemarks" rows="3" cols="40"></textarea></td></tr>
    <tr><td colspan="2" align="center">
        <input type="button" value="Save" onclick="OnSave('I')" />
        <input type="button" id="btnDelete" value="Delete" style="display:none" onclick="OnSave('D')" />
        <input type="button" value="Clear" onclick="OnClear()" />
    </td></tr>
    <tr><td colspan="2" align="center"><span id="lblMessage" class="style24"></span></td></tr>
</table>
<center><div id="divReviews"></div></center>
</asp:Content>
