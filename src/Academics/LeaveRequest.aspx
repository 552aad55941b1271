<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="LeaveRequest.aspx.cs" Inherits="Academics_LeaveRequest" Title="Leave Request" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
var _leaveId = 0;
function showLeaves()
{
    $('#divleaves').html(Academics_LeaveRequest.showLeaves().value);
}
function showLeaveDetails(leaveid, type, title)
{
    $('#divdetailstitle').html(title);
    $('#divdetails').html(Academics_LeaveRequest.ShowStaffLeaveDetails(leaveid, type).value);
}
function onStaffLeaveCancelClick()
{
    var slnos = $("input[name='leaveslno']:checked").map(function() { return parseInt(this.value); }).get();
    if (slnos.length == 0) { alert('Please select the leaves to cancel'); return; }
    $('#lblmessage').html(Academics_LeaveRequest.CancelLeave(slnos).value);
    $('#divdetails').html('');
    showLeaves();
}
function onRequestLeaveClick()
{
    var checked = $("input[name='rbleave']:checked");
    if (checked.length == 0) { alert('Please select a leave type'); return; }
    _leaveId = parseInt(checked.val());
    $('#divrequest').show();
}
function _leaveValues()
{
    return { from: $('#txtfromdate').val(), to: $('#txttodate').val(), half: $('#ddlhalfday').val(), reason: $('#txtreason').val() };
}
function onShowClassesClick()
{
    var v = _leaveValues();
    if (!_checkDate(v.from) || !_checkDate(v.to)) { alert('Please enter the dates as dd/mm/yyyy'); return; }
    var result = Academics_LeaveRequest.ShowFacultyClasses(v.from, v.to, v.half).value;
    if (result == 'SE') { $('#lblmessage').html('Sorry. Your session is expired. Please login again.'); return; }
    if (result == '')
    {
        _showResult(Academics_LeaveRequest.SaveStaffLeave(_leaveId, v.from, v.to, v.half, v.reason, '').value);
        return;
    }
    $('#divclasses').html(result);
}
function onSubstituteSaveClick()
{
    var v = _leaveValues(), selections = [], periods = [], faculty = [], dates = [];
    $('#tblfacultyclasswork tr[name]').each(function() {
        selections.push(parseInt($(this).attr('name')));
        dates.push(this.cells[1].innerText);
        periods.push(parseInt(this.cells[5].innerText));
        faculty.push(parseInt($(this).find('select').val()));
    });
    if ($.inArray(0, faculty) >= 0) { alert('Please select a substitute for every class'); return; }
    _showResult(Academics_LeaveRequest.SubstituteFacultySave(_leaveId, selections, periods, faculty, dates, v.from, v.to, v.half, v.reason, '').value);
}
function _showResult(result)
{
    $('#lblmessage').html(result == 'SE' ? 'Sorry. Your session is expired. Please login again.' : result);
    $('#divclasses').html('');
    $('#divrequest').hide();
    showLeaves();
}
</script>
<table align="center" width="95%">
    <tr><td align="center"><span class="reportMainHeading">Leave Request</span></td></tr>
    <tr><td align="center"><div id="divleaves"></div></td></tr>
    <tr><td align="center">
        <div id="divrequest" style="display:none">
            From (dd/mm/yyyy): <input type="text" id="txtfromdate" />
            To: <input type="text" id="txttodate" />
            <select id="ddlhalfday"><option value="F">Full day(s)</option><option value="M">Forenoon</option><option value="A">Afternoon</option></select>
            <br />Reason: <input type="text" id="txtreason" size="60" />
            <asp:FileUpload ID="ctlfile" runat="server" Visible="false" />
            <input type="button" class="buttonStyle" value="Next" onclick="onShowClassesClick()" />
        </div>
    </td></tr>
    <tr><td align="center"><div id="divclasses"></div></td></tr>
    <tr><td align="center"><span id="lblmessage" class="style24"></span></td></tr>
    <tr><td align="center"><b id="divdetailstitle"></b><div id="divdetails"></div></td></tr>
</table>
<script type="text/javascript">showLeaves();</script>
</asp:Content>
