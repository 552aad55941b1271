<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptdayclasswork.aspx.cs" Inherits="Academics_rptdayclasswork" Title=""%>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
    <script type="text/javascript" language="javascript">
        document.title = 'Day Class Work Report';
        function doReportEmpty() {
            $('#divReport').html('');
        }
        // The chosen class, or with "All courses" every course, on the date.
        function _showReport() {
            GetCourseBranchControls();
            var date = $('#txtDate').val(), result;
            if (!_checkDate(date)) { alert('Please enter the date as dd/mm/yyyy'); return; }
            if ($('#chkAllCourses').prop('checked')) {
                var ids = [], names = [];
                for (var i = 1; i < _ctlcourse.options.length; i++) { ids.push(parseInt(_ctlcourse.options[i].value)); names.push(_ctlcourse.options[i].text); }
                result = Academics_rptdayclasswork.ShowDayClassWork_AllCourses(ids, names, date);
            }
            else {
                if (_ctlcourse.selectedIndex <= 0) { alert('Please choose the class'); return; }
                var semester = _courseLists[_ctlcourse.value].Semesters[_ctlsemester.selectedIndex];
                result = Academics_rptdayclasswork.ShowDayClassWork(parseInt(_ctlcourse.value), [parseInt(_ctlbranch.value)], [parseInt(_ctlsemester.value)], [semester[2] || 0],
                    [$(_ctlbranch).find('option:selected').text()], [$(_ctlsemester).find('option:selected').text()], $('#chkAllSections').prop('checked') ? 0 : parseInt(_ctlsection.value),
                    date, _ctlcourse.options[_ctlcourse.selectedIndex].text);
            }
            $('#divReport').html(result.error != null ? "<span class='style24'>" + result.error + "</span>" : result.value);
        }
    </script>
    <table align="center">
        <tr><td colspan="2" align="center"><span class="reportMainHeading">Day Class Work</span></td></tr>
        <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" IsShowSection="true" />
        <tr><td align="right"><input type="checkbox" id="chkAllSections" /></td><td align="left">All sections <input type="checkbox" id="chkAllCourses" />All courses</td></tr>
        <tr><td align="right">Date (dd/mm/yyyy):</td><td align="left"><input type="text" id="txtDate" /> <input type="button" class="buttonStyle" value="Report" onclick="_showReport()" /></td></tr>
    </table>
    <div id="divReport"></div>
</asp:Content>
