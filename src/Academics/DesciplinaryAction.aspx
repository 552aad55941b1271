<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="DesciplinaryAction.aspx.cs" Inherits="Academics_DesciplinaryAction" Title="Disciplinary Actions" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<style type="text/css">.editimage, .cancelimage, .deleteimage { width: 16px; height: 16px; cursor: pointer; background-color: steelblue; } .cancelimage { background-color: gray; } .deleteimage { background-color: firebrick; }</style>
<script type="text/javascript">
// This screen's number in the users' permissions.
var _screenId = 5, _allow = [false, false, false, false, false];
function _onBodyLoad()
{
    var p = Academics_DesciplinaryAction.GetPermissions(_screenId).value;
    if (p != '') _allow = $.map(p.split(','), function(v) { return v == 'True'; });
    $('#trnew').toggle(_allow[1] || _allow[4]);
}
function _isStudent() { return document.getElementById('rbStudent').checked; }
function getComplaints()
{
    $('#divcomplaints').html(Academics_DesciplinaryAction.getComplaints(_isStudent(), $('#txtCode').val(), _allow[2] || _allow[4], _allow[3] || _allow[4]).value);
}
function onSaveComplaintClick()
{
    if ($('#txtComplaint').val() == '' || !_checkDate($('#txtDate').val())) { alert('Please enter the complaint and its date (dd/mm/yyyy)'); return; }
    var id = Academics_DesciplinaryAction.saveComplaint($('#txtComplaint').val(), $('#txtDate').val(), $('#txtBy').val(), $('#txtCode').val(), _isStudent()).value;
    $('#lblmessage').html(/^\d+$/.test(id) ? 'Complaint saved' : id);
    getComplaints();
}
function OnEditCmplt(id, div)
{
    var row = $(div).closest('tr'), cell = row[0].cells[3];
    if ($(cell).find('input').length == 0)
    {
        cell.innerHTML = "<input type='text' value='" + cell.title + "' />";
        row.find('.cancelimage').show();
        return;
    }
    $('#lblmessage').html(Academics_DesciplinaryAction.UpdtComplaintAction(id, $(cell).find('input').val()).value);
    getComplaints();
}
function onRowCancClick(div) { getComplaints(); }
function onComplaintDeleteClick(id)
{
    if (!confirm('Remove this complaint?')) return;
    $('#lblmessage').html(Academics_DesciplinaryAction.RemoveComplaint(id).value);
    getComplaints();
}
</script>
<table align="center" width="95%">
    <tr><td align="center"><span class="reportMainHeading">Disciplinary Actions</span></td></tr>
    <tr><td align="center"><input type="radio" name="rbType" id="rbStudent" checked="checked" />Student <input type="radio" name="rbType" id="rbEmployee" />Employee
        Roll No / Code: <input type="text" id="txtCode" /> <input type="button" class="buttonStyle" value="Show" onclick="getComplaints()" /></td></tr>
    <tr id="trnew" style="display:none"><td align="center">Date (dd/mm/yyyy): <input type="text" id="txtDate" /> By: <input type="text" id="txtBy" />
        Complaint: <input type="text" id="txtComplaint" size="40" /> <input type="button" class="buttonStyle" value="Save" onclick="onSaveComplaintClick()" /></td></tr>
    <tr><td align="center"><span id="lblmessage" class="style24"></span></td></tr>
    <tr><td align="center"><div id="divcomplaints"></div></td></tr>
</table>
</asp:Content>
