<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="facultyachievements.aspx.cs" Inherits="Academics_facultyachievements" Title="Faculty Achievements" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
var _serialNo = 0;
function _employeeId()
{
    var ddl = document.getElementById('ddlEmployee');
    return ddl != null ? parseInt(ddl.value) : 0;
}
function AchievementsOnLoad()
{
    var ddl = document.getElementById('<%= ddlDepartment.ClientID %>');
    if (ddl == null || ddl.options.length == 0) FillAchievements();
}
function FillEmployees(controlid)
{
    $('#divemployees').html(Academics_facultyachievements.LoadEmployees(parseInt($('#<%= ddlDepartment.ClientID %>').val()), 'ddlEmployee').value);
    $('#ddlEmployee').change(FillAchievements);
    $('#divachievements').html('');
}
function FillAchievements()
{
    $('#divachievements').html(Academics_facultyachievements.FillAchievements(true, true, _employeeId()).value);
}
function OnAchievementsEditClick(link, serialNo)
{
    var cells = $(link).closest('tr')[0].cells;
    _serialNo = serialNo;
    $('#txtDescription').val(cells[1].innerText);
    $('#txtDate').val(cells[2].innerText);
}
function OnAchievementDeleteClick(serialNo)
{
    if (!confirm('Delete this achievement?')) return;
    $('#lblmessage').html(Academics_facultyachievements.DeleteAchievement(serialNo).value);
    FillAchievements();
}
function OnSaveClick()
{
    if ($('#txtDescription').val() == '' || !_checkDate($('#txtDate').val())) { alert('Please enter the achievement and its date (dd/mm/yyyy)'); return; }
    $('#lblmessage').html(Academics_facultyachievements.SaveAchievement(_serialNo, $('#txtDescription').val(), _employeeId() > 0 ? _employeeId() : 0, $('#txtDate').val()).value);
    _serialNo = 0;
    $('#txtDescription').val(''); $('#txtDate').val('');
    FillAchievements();
}
</script>
<table align="center" width="95%">
    <tr><td align="center"><span class="reportMainHeading">Achievements</span></td></tr>
    <tr><td align="center"><asp:DropDownList ID="ddlDepartment" runat="server" /> <span id="divemployees"></span></td></tr>
    <tr><td align="center">Achievement: <input type="text" id="txtDescription" size="60" /> Date (dd/mm/yyyy): <input type="text" id="txtDate" />
        <input type="button" class="buttonStyle" value="Save" onclick="OnSaveClick()" /></td></tr>
    <tr><td align="center"><span id="lblmessage" class="style24"></span></td></tr>
    <tr><td align="center"><div id="divachievements"></div></td></tr>
</table>
</asp:Content>
