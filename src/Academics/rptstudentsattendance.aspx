<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Title="Untitled Page"
    CodeBehind="rptstudentsattendance.aspx.cs" Inherits="Academics_rptstudentsattendance" %>

<%@ Register Src="~/CourseBranchSemester.ascx" TagName="coursebranchsemester" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
// Dates are typed as dd/mm/yyyy: digits and '/' only.
function isNumberKey(e)
{
    var c = String.fromCharCode(e.which || e.keyCode);
    return /[0-9\/]/.test(c);
}
function isFormNumberKey(e)
{
    var c = String.fromCharCode(e.which || e.keyCode);
    return /[0-9A-Za-z]/.test(c);
}
var _classesPerDay = 7;
function SetClasses(value) { _classesPerDay = value; }
function GetAttendance()
{
    GetCourseBranchControls();
    $('#trDates').show();
}
function _showAttendance(result)
{
    $('#divAttendance').html(result.error != null ? "<span class='style24'>" + result.error + "</span>" : result.value);
}
function ShowAllAttendance()
{
    GetCourseBranchControls();
    var f = $('#txtFromDate').val(), t = $('#txtToDate').val();
    if (_ctlcourse.selectedIndex <= 0) { alert('Please select the class'); return; }
    if (!_checkDate(f) || !_checkDate(t)) { alert('Please enter the dates as dd/mm/yyyy'); $('#trDates').show(); return; }
    _showAttendance(Academics_rptstudentsattendance.ShowAllAttendance(parseInt(_ctlcourse.value), parseInt(_ctlbranch.value), parseInt(_ctlsemester.value), parseInt(_ctlsection.value), f, t,
        _ctlcourse.options[_ctlcourse.selectedIndex].text, $(_ctlbranch).find('option:selected').text(), $(_ctlsemester).find('option:selected').text(), '',
        $('#chkjntuFormat').prop('checked'), $('#checkHostelOnly').prop('checked'), $('#excludeothersubjects').prop('checked')));
}
function getAtt()
{
    var f = $('#txtFromDate1').val(), t = $('#txtToDate1').val();
    if ($('#txtRollNo').val() == '' || !_checkDate(f) || !_checkDate(t)) { alert('Please enter the roll number and the dates as dd/mm/yyyy'); return; }
    _showAttendance(Academics_rptstudentsattendance.ShowAttendanceOfStudent($('#txtRollNo').val(), f, t, $('#excludeothersubjects').prop('checked')));
}
function _onCancelClick() { $('#divAttendance').html(''); }
</script>
    <table cellpadding="0" cellspacing="0" border="0" width="100%">
        <tr>
            <td colspan="4">
            &nbsp;
            </td>
        </tr>
        <tr>
            <td colspan="4" align="center">
                <span class="reportMainHeading">Class Wise Attendance</span></td>
        </tr>
        <tr>
            <td colspan="4">
            &nbsp;
            </td>
        </tr>
        <tr>
            <td colspan="4" align="center">
                <table class="tableBorder_NoTheme" align="center">
                    <tr>
                        <td class="tdTitle" colspan="9">Only Summary
                            <input id="chkonlysummary" type="checkbox" />
                            &nbsp;&nbsp;Without Barcode Lines
                            <input id="chkwithbarcode" type="checkbox" checked="checked" />
                             &nbsp;&nbsp;Only Hosteler attendance
                            <input id="checkHostelOnly" type="checkbox"  />
                             &nbsp;&nbsp;Exclude Other subjects
                            <input id="excludeothersubjects" type="checkbox"  />
                         &nbsp;&nbsp;JNTU Format
                            <input id="chkjntuFormat" type="checkbox" checked="checked" /> 

                      
                            </td>

                    </tr>
                     <tr>
                        <td class="tdTitle" colspan="9">Date Range
                        </td>
                    </tr>
                  
                    <tr style="display:none" id="trDates">
                        <td class="tdTitle">
                            From
                        </td>
                        <td style="width: 3px" class="tdTitle">
                            :
                        </td>
                        <td class="tdStyle">
                            <input type="text" maxlength="10" id="txtFromDate" onkeypress="javascript:return isNumberKey(event)" class="textbox"
                                style="width: 70px" />
                           <img id="DateImage" alt="Click to show calendar" />
                        </td>
                        <td class="tdTitle">
                            To
                        </td>
                        <td style="width: 3px" class="tdTitle">
                            :
                        </td>
                        <td class="tdStyle">
                            <input type="text" maxlength="10" id="txtToDate" onkeypress="javascript:return isNumberKey(event)" class="textbox" style="width: 70px" />
                           <img id="DateImage0" alt="Click to show calendar" />
                        </td>
                      
                      <td class="tdTitle">Select session year</td>
                           <td style="width: 3px" class="tdTitle">
                            :
                        </td>
                        <td class="tdStyle">
                    <div>
     <asp:DropDownList ID="ddlYear" runat="server"></asp:DropDownList>
                    </div>
            </td>
            
            
            
        </tr>
        <tr><td colspan="4">&nbsp;</td></tr>
        <tr id="trClass">
            
            <td colspan="4" align="left">
                <uc1:coursebranchsemester ID="CourseBranchSemester1" runat="server" IsShowSection="true" />
                        </td>
                        <td colspan="3">
                            <input type="button" id="btnGetAttendance" value="Get Attendance" onclick="GetAttendance()" />
                            <div style="display: none;">
                                <table>

<tr>
<td class="tdTitle">Max attendance: </td>
<td class="tdStyle"><input type="text" onkeypress="javascript:return isNumberKey(event)" id="txtMaxAttendance" onkeyup="SetClasses(this.value)" title='max classes per day' value="7" />classes/day</td>
</tr>
<tr><td colspan="2">&nbsp;</td></tr>

<tr>
<td colspan="2"><span class="style24">Note: If all your classes in a day are completed on the middle of the day, then you need to set above maximum attenance to the total number of classes that can be taken in a day as decimal. for example: If you can take 3 classes in the morning and 2 classes in the afternoon of a day then you need to set  maximum attenance/day to 3.5.</span></td></tr>
</table></div>
                        </td>
                    </tr>
                    
                    <tr>
                        <td colspan="4" id="tdSubject">
                        </td>
                    </tr>
                    <tr>
                        <td colspan="4" align="center">
                            <input type="button" id="ShowReport" value="Show Attendance report" onclick="ShowAllAttendance();" />
                            
                              <input id="btnExportToAdobe" type="button" style="display: none;" value="Export to Adobe" />
                            <input type="button" style="display: none;" id="btnPrintAttendance" value="Print" />
                              
                            
                        </td>
                    </tr>
                    <tr>
                        <td colspan="4">
                            <div id="divAttendance" style="height: 325px; overflow: scroll">
                            </div>
                        </td>
                    </tr>
                    <tr><td colspan="4">
                    <table width="100%">
                    <tr>
                    <td width="300px"></td>
                    <td><table>
  <tr>
                        <td colspan="3" align="center">
                            &nbsp;
                        </td>
                    </tr>
                    <tr><td colspan="3" align="center"><span class="tdTitle">Get Individual Student Attendance</span></td></tr>
                     <tr>
                        <td colspan="3">
                            &nbsp;
                        </td>
                    </tr>
                    <tr>
                        <td class="tdTitle">
                            Enter RollNo
                        </td>
                        <td colspan="2" align="left">
                            <input type="text" id="txtRollNo" onkeypress="javascript:return isFormNumberKey(event)"   name="D1" />
                        </td>
                    </tr>
                    <tr>
                        <td class="tdTitle">
                            From
                        </td>
                        <td>
                            <input type="text" maxlength="10" id="txtFromDate1" onkeypress="javascript:return isNumberKey(event)" class="textbox"
                                style="width: 70px" />
                            <img id="DateImage2" 
                                src="../CalendarImages/down_arow.gif" alt="Click to show calendar" />
                        </td>
                        <td class="tdTitle">
                            To
                            <input type="text" maxlength="10" id="txtToDate1" onkeypress="javascript:return isNumberKey(event)" class="textbox" style="width: 70px" />
                            <img id="DateImage1" 
                                src="../CalendarImages/down_arow.gif" 
                                alt="Click to show calendar" />
                        </td>
                    </tr>
                    <tr>
                        <td colspan="3" align="center">
                            <input type="button" id="Button1" value="Get Attendance" onclick="getAtt()" />
                        </td>
                    </tr>
  
</table></td>
                    </tr>
                    </table>
                    
                    </td></tr>
                </table>
            </td>
        </tr>
        
    </table>
</asp:Content>
