<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="industrailtour.aspx.cs" Inherits="Academics_industrailtour" Title="Industrial Tours" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<style type="text/css">.editimage, .deleteimage { width: 16px; height: 16px; cursor: pointer; background-color: steelblue; } .deleteimage { background-color: firebrick; }</style>
<script type="text/javascript">
var _serialNo = 0;
function _onLoad()
{
    var lists = Academics_industrailtour.FillBranchesAndSemesters().value;
    if (lists[0] == 'SE') { $('#lblmessage').html('Session expired. Please login again.'); return; }
    $('#spnbranch').html(lists[0]); $('#spnsemester').html(lists[1]); $('#spnorganizer').html(lists[2]);
    FillTours();
}
function FillTours()
{
    $('#divtours').html(Academics_industrailtour.FillTours(true, true, true).value);
}
function onTourDialogClick(serialno, div, semesterid, branchid, organizer)
{
    _serialNo = serialno;
    $('#trtour').show();
    if (div == null) { $('#trtour input[type=text]').val(''); return; }
    var cells = $(div).closest('tr')[0].cells;
    $('#txtindustry').val(cells[2].innerText); $('#txtplace').val(cells[3].innerText);
    $('#txtstart').val(cells[4].innerText); $('#txtdays').val(cells[5].innerText);
    $('#ddlsemester').val(semesterid); $('#ddlbranch').val(branchid); $('#ddlorganizer').val(organizer);
}
function onTourSaveClick()
{
    if ($('#txtindustry').val() == '' || !_checkDate($('#txtstart').val()) || $('#ddlbranch').val() == '0' || $('#ddlsemester').val() == '-') { alert('Please enter the tour details'); return; }
    $('#lblmessage').html(Academics_industrailtour.SaveIndustrailTour(_serialNo, $('#txtindustry').val(), $('#txtplace').val(), parseInt($('#ddlsemester').val()),
        parseInt($('#ddlbranch').val()), $('#txtstart').val(), parseInt($('#txtdays').val()), parseInt($('#ddlorganizer').val())).value);
    $('#trtour').hide();
    FillTours();
}
function onTourDeleteClick(serialno)
{
    if (!confirm('Delete this tour?')) return;
    $('#lblmessage').html(Academics_industrailtour.DeleteITour(serialno).value);
    FillTours();
}
</script>
<table align="center" width="95%">
    <tr><td align="center"><span class="reportMainHeading">Industrial Tours</span></td></tr>
    <tr id="trtour" style="display:none"><td align="center">
        Branch: <span id="spnbranch"></span> Semester: <span id="spnsemester"></span> Organizer: <span id="spnorganizer"></span><br />
        Industry: <input type="text" id="txtindustry" /> Place: <input type="text" id="txtplace" />
        Start (dd/mm/yyyy): <input type="text" id="txtstart" /> Days: <input type="text" id="txtdays" size="3" />
        <input type="button" class="buttonStyle" value="Save" onclick="onTourSaveClick()" /></td></tr>
    <tr><td align="center"><span id="lblmessage" class="style24"></span></td></tr>
    <tr><td align="center"><div id="divtours"></div></td></tr>
</table>
<script type="text/javascript">_onLoad();</script>
</asp:Content>
