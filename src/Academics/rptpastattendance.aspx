<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptpastattendance.aspx.cs" Inherits="Academics_rptpastattendance" Title="Past Attendance" %>
<%@ Register Src="~/CourseBatchControl.ascx" TagName="CourseBatchControl" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
function onReportCancelClick()
{
    $('#divreport').html('');
}
function onShowClick()
{
    if (_ctlcourse.selectedIndex <= 0 || _ctlbatch.value == '') { alert('Please choose the course and the batch'); return; }
    var head = 'ATTENDANCE OF BATCH ' + _ctlbatch.value + ', ' + $(_ctlsemester).find('option:selected').text();
    var result = Academics_rptpastattendance.ShowBatchAttendance(parseInt(_ctlcourse.value), parseInt(_ctlbranch.value), parseInt(_ctlsemester.value), parseInt(_ctlbatch.value), head, parseInt($('#ddlSection').val()));
    $('#divreport').html(result.error != null ? "<span class='style24'>" + result.error + "</span>" : result.value);
}
</script>
<table align="center">
    <tr><td colspan="2" align="center"><span class="reportMainHeading">Past Attendance of a Batch</span></td></tr>
    <uc1:CourseBatchControl ID="CourseBatchControl1" runat="server" />
    <tr><td align="right">Section:</td><td align="left"><select id="ddlSection"><option value="0">-All-</option><option value="1">A</option><option value="2">B</option><option value="3">C</option></select>
        <input type="button" class="buttonStyle" value="Show" onclick="onShowClick()" /></td></tr>
</table>
<center><div id="divreport"></div></center>
</asp:Content>
