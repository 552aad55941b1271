<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="SubstituteRequestReport.aspx.cs" Inherits="Academics_SubstituteRequestReport" Title="Substitute Requests Report" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
var _level = '';
function _onBodyLoad()
{
    document.getElementById('txtfromdate').focus();
}
function _dates()
{
    var f = $('#txtfromdate').val(), t = $('#txttodate').val();
    if (!_checkDate(f) || !_checkDate(t)) { alert('Please enter the dates as dd/mm/yyyy'); return null; }
    if (!_compareDates(t, f)) { alert('From date should not be greater than To date !'); return null; }
    return [f, t];
}
function onShowClick()
{
    var d = _dates();
    if (d == null) return;
    $('#divreport').html(Academics_SubstituteRequestReport.showReport(d[0], d[1], -1, -1).value);
    $('#divdetails').html('');
    if (document.getElementById('ddldept') != null || document.getElementById('ddlstaff') != null) showReportDetails();
}
function fillstaff()
{
    var d = _dates();
    if (d == null) return;
    $('#divreport').html(Academics_SubstituteRequestReport.showReport(d[0], d[1], parseInt($('#ddldept').val()), -1).value);
    showReportDetails();
}
function showReportDetails()
{
    var d = _dates();
    if (d == null) return;
    var dept = document.getElementById('ddldept') != null ? parseInt($('#ddldept').val()) : -2;
    $('#divdetails').html(Academics_SubstituteRequestReport.showReportDetails(d[0], d[1], dept, parseInt($('#ddlstaff').val())).value);
}
</script>
<table align="center">
    <tr><td align="center"><span class="reportMainHeading">Substitute Requests</span></td></tr>
    <tr><td align="center">From (dd/mm/yyyy): <input type="text" id="txtfromdate" /> To: <input type="text" id="txttodate" />
        <input type="button" class="buttonStyle" value="Show" onclick="onShowClick()" /></td></tr>
    <tr><td align="center"><div id="divreport"></div></td></tr>
    <tr><td align="center"><div id="divdetails"></div></td></tr>
</table>
</asp:Content>
