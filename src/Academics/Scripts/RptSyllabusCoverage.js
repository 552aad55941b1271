// The syllabus coverage page: shows the coverage sheet of the chosen class between two dates.
function ShowSyllabusCoverage()
{
    GetCourseBranchControls();
    var f = $('#txtFromDate').val(), t = $('#txtToDate').val();
    if (_ctlcourse.selectedIndex <= 0 || !_checkDate(f) || !_checkDate(t)) { alert('Please choose the class and enter the dates as dd/mm/yyyy'); return; }
    var section = $('#chkAllSections').prop('checked') ? 0 : parseInt(_ctlsection.value);
    var result = rptsyllabuscoverage.ShowSyllabusCoverage(parseInt(_ctlcourse.value), parseInt(_ctlbranch.value), parseInt(_ctlsemester.value), section, f, t);
    $('#divreport').html(result.error != null ? "<span class='style24'>" + result.error + "</span>" : (result.value == '' ? "<span class='style24'>No data found</span>" : result.value));
}
