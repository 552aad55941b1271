<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="student_achievements.aspx.cs" Inherits="Academics_student_achievements" Title="Student Achievements" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
var _achieveId = 0;
function _onBodyLoad()
{
    document.getElementById('txtRollNo').focus();
}
function ShowAchievements()
{
    _achieveId = 0;
    $('#divachievements').html(Academics_student_achievements.getAchievements($('#txtRollNo').val(), true, true).value);
}
function OnEditClk(id, link)
{
    var cells = $(link).closest('tr')[0].cells;
    _achieveId = id;
    $('#txtDate').val(cells[1].innerText);
    $('#txtRemarks').val(cells[2].innerText);
}
function OnDelClk(id)
{
    if (!confirm('Delete this achievement?')) return;
    $('#lblmessage').html(Academics_student_achievements.deleteAchievement(String(id)).value);
    ShowAchievements();
}
function OnSaveClick()
{
    if ($('#txtRemarks').val() == '' || !_checkDate($('#txtDate').val())) { alert('Please enter the achievement and its date (dd/mm/yyyy)'); return; }
    $('#lblmessage').html(Academics_student_achievements.SaveUpdateAchievement(String(_achieveId), $('#txtRollNo').val(), $('#txtDate').val(), $('#txtRemarks').val()).value);
    $('#txtDate').val(''); $('#txtRemarks').val('');
    ShowAchievements();
}
</script>
<table align="center" width="95%">
    <tr><td align="center"><span class="reportMainHeading">Student Achievements</span></td></tr>
    <tr><td align="center">Roll No: <input type="text" id="txtRollNo" /> <input type="button" class="buttonStyle" value="Show" onclick="ShowAchievements()" /></td></tr>
    <tr><td align="center">Date (dd/mm/yyyy): <input type="text" id="txtDate" /> Achievement: <input type="text" id="txtRemarks" size="50" />
        <input type="button" class="buttonStyle" value="Save" onclick="OnSaveClick()" /></td></tr>
    <tr><td align="center"><span id="lblmessage" class="style24"></span></td></tr>
    <tr><td align="center"><div id="divachievements"></div></td></tr>
</table>
</asp:Content>
