<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="teachingplanremarks.aspx.cs" Inherits="Academics_teachingplanremarks" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<link rel="stylesheet" type="text/css" href="../Scripts/ddsmoothmenu.css" />
<script type="text/javascript" src="../Academics/Scripts/ddsmoothmenu.js">
</script>
<script type="text/javascript">

ddsmoothmenu.init({
	mainmenuid: "idSyllabusMenu", //menu DIV id
	orientation: 'h', //Horizontal or vertical menu: Set to "h" or "v"
	classname: 'ddsmoothmenu', //class added to menu's outer DIV
	contentsource: "markup" //"markup" or ["container_id", "path_to_menu_file"]
})

function _onBodyLoad()
{
    _fillStaff(document.getElementById('<%= ddlDept.ClientID %>'));
}
function _fillStaff(ddl)
{
    $('#divStaff').html(Academics_teachingplanremarks.FillStaff(parseInt(ddl.value)).value);
    $('#divSubjects').html(''); $('#divUnits').html('');
}
function _showSubjects(select)
{
    $('#divSubjects').html(Academics_teachingplanremarks.ShowSubjects(parseInt(select.value)).value);
    $('#divUnits').html('');
}
function _onSubjectChange(select)
{
    $('#divUnits').html('');
    if (select.value == '0') return;
    var date = $('#txtEntryDate').val();
    if (date != '' && !_checkDate(date)) { alert('Please enter the date as dd/mm/yyyy'); return; }
    $('#divUnits').html(Academics_teachingplanremarks.ShowUnitsDataToSave(parseInt($('#ddlStaff').val()), parseInt(select.value),
        parseInt($(select).find('option:selected').attr('title')), date).value);
}
// A ticked row's remarks can be edited.
function _onCheckboxClick(box, sno)
{
    $(box).closest('tr').find("input[type='text']").prop('disabled', !box.checked);
}
function _onCancelClick()
{
    _onSubjectChange(document.getElementById('ddlSubject'));
}
function _onSaveClick()
{
    var serials = [], remarks = [], common = $('#txtRemarks').val();
    $('#tblUnits tr:gt(0)').each(function() {
        var box = $(this).find("input[type='checkbox']")[0];
        if (!box.checked) return;
        var text = common != '' ? common : $(this).find("input[type='text']").val();
        serials.push(parseInt(box.title));
        remarks.push(text == '' ? '~' : text);
    });
    if (serials.length == 0) { alert('Please tick the dates to remark on'); return; }
    alert(Academics_teachingplanremarks.UpdateRemarks(serials, remarks).value);
    _onCancelClick();
}
function CheckSubjects()
{
        if(document.getElementById('ctl00_CapPlaceHolder_ddlDept').selectedIndex == 0)
        {
            alert("Please Select Department")
        }
}
</script>
 <table id="idSyllabusMenu" border="0" cellspacing="0" align="center" width="100%" >
  <tr height="30" bgcolor="#88A028"> 
        <th align="left">&nbsp;&nbsp;TEACHING PLAN REMARKS</th> 
        
	</tr>
</table>
<table border="0" align="center" style="width: 999px">
<tr>
<td align="right">Department</td>
<td>
    <asp:DropDownList ID="ddlDept" runat="server">
    </asp:DropDownList>
    </td>
    <td align="right">Date (dd/mm/yyyy, empty for all)</td><td><input type="text" id="txtEntryDate" /></td>
    </tr>
    <tr><td align="right">Staff</td><td><div id="divStaff"></div></td><td align="right">Subject</td><td><div id="divSubjects"></div></td></tr>
</table>
<center><div id="divUnits"></div></center>
<table id="Table1" border="1" align="center" width="80%">
<tr bgcolor="#88A028">
    <th align="left" width="10%">S.No.
    </th>
    <th align="left" width="35%">StartDate
    </th>
    <th align="left" width="35%">EndDate
    </th>
</tr>
</table>
</asp:Content>
