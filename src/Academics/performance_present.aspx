<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="performance_present.aspx.cs" Inherits="Academics_performance_present" Title="Present Performance" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
function _onBodyLoad()
{
    document.getElementById('txtRollNo').focus();
}
function _onCancelClick()
{
    $('#divPerformance').html('');
}
function _onShowClick()
{
    var result = Academics_performance_present.ShowPerformance($('#txtRollNo').val());
    $('#divPerformance').html(result.error != null ? "<span class='style24'>" + result.error + "</span>" : result.value);
}
</script>
<table align="center">
    <tr><td align="center"><span class="reportMainHeading">Present Performance of a Student</span></td></tr>
    <tr><td align="center">Roll No: <input type="text" id="txtRollNo" /> <input type="button" class="buttonStyle" value="Show" onclick="_onShowClick()" /></td></tr>
</table>
<center><div id="divPerformance"></div></center>
</asp:Content>
