<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="CancelLeave.aspx.cs" Inherits="Academics_CancelLeave" Title="Cancel Leave" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
function _onBodyLoad()
{
    document.getElementById('txtempcode').focus();
}
function onShowClick()
{
    var result = Academics_CancelLeave.showApprovedLeaves($('#txtempcode').val()).value;
    $('#divleaves').html(result == 'SE' ? "<span class='style24'>Sorry. Session expired. Please login again.</span>" : result);
}
function onLeaveCancelClick()
{
    var slnos = $("#tblleaves tr:gt(2) input:checked").map(function() { return parseInt(this.value); }).get();
    if (slnos.length == 0) { alert('Please select the leaves to cancel'); return; }
    var result = Academics_CancelLeave.CancelLeave(slnos).value;
    $('#lblmessage').html(result == 'SE' ? 'Sorry. Session expired. Please login again.' : result);
    onShowClick();
}
</script>
<table align="center">
    <tr><td align="center"><span class="reportMainHeading">Cancel Approved Leaves</span></td></tr>
    <tr><td align="center">Employee Code: <input type="text" id="txtempcode" /> <input type="button" class="buttonStyle" value="Show" onclick="onShowClick()" /></td></tr>
    <tr><td align="center"><span id="lblmessage" class="style24"></span></td></tr>
    <tr><td align="center"><div id="divleaves"></div></td></tr>
</table>
</asp:Content>
