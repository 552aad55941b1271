<%@ Page Title="Monthly Attendance" Language="C#" MasterPageFile="~/CAPMaster.master"
    AutoEventWireup="true" CodeBehind="monthlyattendance.aspx.cs" Inherits="Academics_monthlyattendance" %>

<%@ Register Src="../CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
 <script language="javascript" type="text/javascript">
var _ctlyear,_ctlcategory;

function _onBodyLoad()
{
    GetCourseBranchControls();
    GetPermissions();
    _ctlyear=document.getElementById('<%=ddlYear.ClientID%>');
    _ctlcategory=document.getElementById('<%=ddlCategory.ClientID%>');

    if(_ctlcourse.selectedIndex>0)
    {
        divCourse.innerHTML = _ctlcourse.options[_ctlcourse.selectedIndex].text;
    }

}
// The report of the chosen month (or all months), category and scholarship holders.
function _refreshReport(all)
{
    GetCourseBranchControls();
    $('#divReport').html('');
    if (_ctlcourse.selectedIndex <= 0) return;
    var month = $('#ddlMonth').val(), year = _ctlyear.value, monthYear = '', monthName = 'All Months';
    if (year != '-Till Now-' && month != '0') { monthYear = month + '-' + year; monthName = $('#ddlMonth option:selected').text() + ' ' + year; }
    if (!all && monthYear == '') return;
    var category = _ctlcategory.selectedIndex > 0 ? _ctlcategory.options[_ctlcategory.selectedIndex].text : '-';
    var args = [parseInt(_ctlcourse.value), parseInt(_ctlbranch.value), parseInt(_ctlsemester.value), parseInt(_ctlsection.value), monthYear,
        _ctlcourse.options[_ctlcourse.selectedIndex].text, $(_ctlbranch).find('option:selected').text(), $(_ctlsemester).find('option:selected').text(), monthName, AllowPrint, category, $('#chkScholarship').prop('checked')];
    var result = all ? Academics_monthlyattendance.ShowAllAttendance.apply(null, args) : Academics_monthlyattendance.ShowMonthlyAttendance.apply(null, args);
    $('#divReport').html(result.error != null ? "<span class='style24'>" + result.error + "</span>" : result.value);
}
</script>
        <table class="tblYearSmall" border="0" cellspacing="0" align="center">
        </tr>
        <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" />
            <tr>
                <td align="right">
                    Year:</td>
                <td align="left">
                    <asp:DropDownList ID="ddlYear" runat="server">
                    </asp:DropDownList>
                </td>
            </tr>
            <tr>
                <td align="right">Month:</td>
                <td align="left"><select id="ddlMonth"><option value="0">-Month-</option><option value="01">Jan</option><option value="02">Feb</option><option value="03">Mar</option>
                    <option value="04">Apr</option><option value="05">May</option><option value="06">Jun</option><option value="07">Jul</option><option value="08">Aug</option>
                    <option value="09">Sep</option><option value="10">Oct</option><option value="11">Nov</option><option value="12">Dec</option></select></td>
            </tr>
            <tr>
                <td align="right">
                    Category</td>
                <td align="left">
                    <asp:DropDownList ID="ddlCategory" runat="server">
                    </asp:DropDownList>
                </td>
            </tr>
                  
               
            <tr>
                <td align="right"><input type="checkbox" id="chkScholarship" /></td>
                <td align="left">Scholarship holders only
                    <input type="button" class="buttonStyle" value="Month" onclick="_refreshReport(false)" />
                    <input type="button" class="buttonStyle" value="All Students" onclick="_refreshReport(true)" /></td>
            </tr>
                     </table>
        <div id="divCourse"></div>
        <center><div id="divReport"></div></center>
</asp:Content>
