<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptgenerralattendance.aspx.cs" Inherits="Academics_rptgenerralattendance" Title="General Attendance" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
function _onShowClick()
{
    GetCourseBranchControls();
    var f = $('#txtFromDate').val(), t = $('#txtToDate').val();
    if (_ctlcourse.selectedIndex <= 0 || !_checkDate(f) || !_checkDate(t)) { alert('Please choose the class and enter the dates as dd/mm/yyyy'); return; }
    var result = Academics_rptgenerralattendance.ShowReport(parseInt(_ctlcourse.value), parseInt(_ctlbranch.value), parseInt(_ctlsemester.value), parseInt(_ctlsection.value), f, t);
    $('#divReport').html(result.error != null ? "<span class='style24'>" + result.error + "</span>" : result.value);
}
</script>
<table align="center">
    <tr><td colspan="2" align="center"><span class="reportMainHeading">General Attendance</span></td></tr>
    <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" IsShowSection="true" />
    <tr><td align="right">From (dd/mm/yyyy):</td><td align="left"><input type="text" id="txtFromDate" /> To: <input type="text" id="txtToDate" />
        <input type="button" class="buttonStyle" value="Show" onclick="_onShowClick()" /></td></tr>
</table>
<center><div id="divReport"></div></center>
</asp:Content>
