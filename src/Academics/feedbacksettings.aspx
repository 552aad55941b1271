<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="feedbacksettings.aspx.cs" Inherits="Academics_feedbacksettings" Title="Feedback Settings" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<style type="text/css">.editimage, .deleteimage { width: 16px; height: 16px; cursor: pointer; background-color: steelblue; } .deleteimage { background-color: firebrick; }</style>
<script type="text/javascript">
function showSettings()
{
    GetCourseBranchControls();
    $('#divsettings').html(_ctlcourse.value > 0 ? Academics_feedbacksettings.ShowFeedbackSettings(parseInt(_ctlcourse.value), true, true).value : '');
}
function _rowKeys(element)
{
    var cells = $(element).closest('tr')[0].cells;
    return [parseInt(cells[2].getAttribute('name')), parseInt(cells[1].getAttribute('name')), parseInt(cells[3].innerText)];
}
function onNewSettingClick()
{
    $('#trnew').show();
}
function onSaveNewClick()
{
    var f = $('#txtfdate').val(), t = $('#txttdate').val();
    if (!_checkDate(f) || !_checkDate(t)) { alert('Please enter the dates as dd/mm/yyyy'); return; }
    if (!_compareDates(t, f)) { alert('From date should not be greater than To date !'); return; }
    $('#lblmessage').html(Academics_feedbacksettings.InsertFeedbackSettings([parseInt(_ctlbranch.value)], [parseInt(_ctlsemester.value)], [parseInt($('#ddlterm').val())], [f], [t]).value);
    showSettings();
}
function onEditSettingClick(element)
{
    var inputs = $(element).closest('tr').find('input');
    if (inputs[0].disabled) { inputs.prop('disabled', false); return; }
    var k = _rowKeys(element);
    $('#lblmessage').html(Academics_feedbacksettings.UpdateSetting(k[0], k[1], k[2], inputs[0].value, inputs[1].value).value);
    showSettings();
}
function onDeleteSettingClick(element)
{
    if (!confirm('Remove this setting?')) return;
    var k = _rowKeys(element);
    $('#lblmessage').html(Academics_feedbacksettings.RemoveSetting(k[0], k[1], k[2]).value);
    showSettings();
}
</script>
<table align="center">
    <tr><td colspan="2" align="center"><span class="reportMainHeading">Feedback Settings</span></td></tr>
    <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" CourseMethods="showSettings()" />
    <tr id="trnew" style="display:none"><td align="right">Phase:</td><td align="left">
        <select id="ddlterm"><option value="1">1</option><option value="2">2</option></select>
        From (dd/mm/yyyy): <input type="text" id="txtfdate" /> To: <input type="text" id="txttdate" />
        <input type="button" class="buttonStyle" value="Save" onclick="onSaveNewClick()" /></td></tr>
    <tr><td colspan="2" align="center"><span id="lblmessage" class="style24"></span></td></tr>
    <tr><td colspan="2" align="center"><div id="divsettings"></div></td></tr>
</table>
<script type="text/javascript">showSettings();</script>
</asp:Content>
