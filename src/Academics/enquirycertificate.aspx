<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="enquirycertificate.aspx.cs" Inherits="Academics_enquirycertificate" Title="Untitled Page" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">

    <script language="javascript" type="text/javascript">
var _rtype;
function _onBodyLoad()
{
    GetPermissions()
    var _hdntype=document.getElementById('<%=hdnType.ClientID %>');
    var _ouftype=_hdntype.value;
    if(_ouftype=="EQ")
    {
        _rtype="EQ";
        document.title='Enquiry Certificate';
        _showGrid();
    }
    else if(_ouftype=="EL")
    {
        _rtype="EL";
        document.title='Estimation Letter';
        _showGrid();
    }
}
function _showGrid()
{
    $('#divEntry').show();
    $('#divGrid').html(''); $('#divReport').html('');
}
function _onShowClick()
{
    var result = Academics_enquirycertificate.ShowStudentFees($('#txtRollNo').val(), _rtype);
    $('#divGrid').html(result.error != null ? "<span class='style24'>" + result.error + "</span>" : result.value);
    $('#divReport').html('');
}
function _onCancelClick()
{
    _showGrid();
}
function _show(result)
{
    $('#divReport').html(result.error != null ? "<span class='style24'>" + result.error + "</span>" : result.value == 'SE' ? "<span class='style24'>Session expired. Please login again.</span>" : result.value);
}
// The certificate of the ticked fees: name, father's name, year, course, branch and this academic year.
function _showReport()
{
    var rows = document.getElementById('tblStudent').rows, fees = [], amounts = [], today = new Date(), y = today.getFullYear();
    var year = today.getMonth() >= 5 ? y + '-' + (y + 1) : (y - 1) + '-' + y;
    $('#tblFees tr:gt(0)').each(function() {
        if ($(this).find('input:checked').length > 0) { fees.push(this.cells[1].innerText); amounts.push(this.cells[2].innerText); }
    });
    if (fees.length == 0) { alert('Please tick the fees'); return; }
    _show(Academics_enquirycertificate.ShowCertificate([rows[0].cells[2].innerText, rows[1].cells[2].innerText, rows[4].cells[2].innerText, rows[2].cells[2].innerText, rows[3].cells[2].innerText, year],
        fees, amounts, document.getElementById('tblStudent').title, [parseInt(document.getElementById('tblStudent').getAttribute('name'))]));
}
// The estimation letter of the ticked years: each fee's amount in each of them (0 where unticked).
function _printEstimationLetter()
{
    var rows = document.getElementById('tblFees').rows, years = [], columns = [], feeTypes = [], amounts = [];
    for (var c = 3; c < rows[1].cells.length; c++)
        if ($(rows[1].cells[c]).find('input')[0].checked) { years.push(rows[0].cells[c].innerText); columns.push(c); }
    if (years.length == 0) { alert('Please tick the years'); return; }
    for (var r = 2; r < rows.length; r++)
    {
        feeTypes.push(rows[r].cells[1].innerText);
        amounts.push($.map(columns, function(c) { return $(rows[r].cells[c]).find('input')[0].checked ? rows[r].cells[2].innerText : '0'; }).join('~'));
    }
    _show(Academics_enquirycertificate.PrintEstimationLetter(years, feeTypes, amounts, $('#txtRollNo').val(), [parseInt(document.getElementById('tblStudent').getAttribute('name'))]));
}
    </script>
    <div id="divEntry" style="display:none" align="center">Roll No: <input type="text" id="txtRollNo" /> <input type="button" class="buttonStyle" value="Show" onclick="_onShowClick()" /></div>
    <center><div id="divGrid"></div><div id="divReport"></div></center>
   
    <input id="hdnType" type="hidden" runat="server" />
</asp:Content>
