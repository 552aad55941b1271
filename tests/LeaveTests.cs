/*
 * Exercises staff leave across four roles. A teacher applies for leave, with or without
 * substitutes, and cancels it. A substitute accepts requests. An admin reads the substitute report
 * and cancels approved leaves. TeacherWithLeaves seeds the department, the teacher, leave type 1
 * and an eligibility of 12, and every leave call names that type as 1. Dates go to the pages as
 * dd/MM/yyyy strings, and each test opens its own sessions after seeding rows through SQL.
 */
namespace AcademicsTests;

public class LeaveTests
{
    /// <summary>
    /// These are the page names handed to AjaxText: the leave request, request acceptance, leave
    /// cancellation and the substitute report.
    /// </summary>
    const string Leave = "Academics_LeaveRequest", Accept = "Academics_AcceptRequest", Cancel = "Academics_CancelLeave", Report = "Academics_SubstituteRequestReport";

    static (int Dept, (int Id, string Code) Teacher) TeacherWithLeaves()
    {
        Site.Sql("DELETE FROM departments WHERE DepartmentId = @d", ("@d", Site.Department("Old")));   // ids not in list order
        // The ampersand in the name makes the pages' HTML encoding visible as &amp; in later
        // assertions.
        int dept = Site.Department("CSE (AI&ML)");
        var teacher = Site.Employee(dept, name: "Asha");
        // INSERT IGNORE lets every test call this helper: once leave type 1 exists, the row is
        // skipped instead of raising a duplicate-key error.
        Site.Sql("INSERT IGNORE INTO leavetypes VALUES (1, 'Casual Leave', '12 per year')");
        // The teacher becomes eligible for 12 days of leave type 1. Without this row, showLeaves
        // answers as in StaffWithoutLeaveSettingsAreToldSo.
        Site.Sql("INSERT INTO leaveeligibility VALUES (@e, 1, 12)", ("@e", teacher.Id));
        return (dept, teacher);
    }

    [Fact]
    public async Task ALeaveWithASubstituteReachesTheSubstituteAndTheReport()
    {
        var (dept, teacher) = TeacherWithLeaves();
        var substitute = Site.Employee(dept, name: "Bala");
        var admin = Site.Employee(dept, levelId: 1);
        var c = Site.NewClass(dept);
        // Period returns the timetable row id that the leave calls refer to. 14/12/2026 is a
        // Monday and 15/12/2026 a Tuesday.
        int period = Site.Period(c, 1, 2, c.Subject1, teacher.Id);   // Monday, period 2
        var site = new Site();
        await site.Login(teacher.Code, "pw");
        Assert.Contains("<td >Casual Leave</td>", await site.AjaxText(Leave, "showLeaves"));

        // Over 14–15 December only the Monday holds this period. It is listed as row 1, with its
        // period id in the row's name attribute.
        string classes = await site.AjaxText(Leave, "ShowFacultyClasses", "14/12/2026", "15/12/2026", "F");
        Assert.Contains($"<tr name='{period}'><td align='center'>1</td><td align='center'>14/12/2026</td>", classes);
        // The substitute choices offered include the other employee of the department.
        Assert.Contains($"<option value='{substitute.Id}'>Bala</option>", classes);
        // The arrays are parallel, one entry per class: period ids, period numbers, substitute ids
        // and class dates. The leave itself spans 14 to 15 December with "F", a reason and an
        // empty last field.
        Assert.Equal("Leave request sent successfully", await site.AjaxText(Leave, "SubstituteFacultySave",
            1, new[] { period }, new[] { 2 }, new[] { substitute.Id }, new[] { "14/12/2026" }, "14/12/2026", "15/12/2026", "F", "Family function", ""));
        // Two "F" days, 14 and 15 December, make the pending count 2.
        Assert.Contains("showLeaveDetails(1,'p','Casual Leave pending leaves')\">2</div>", await site.AjaxText(Leave, "showLeaves"));

        var substituteSite = new Site();
        await substituteSite.Login(substitute.Code, "pw");
        string requests = await substituteSite.AjaxText(Accept, "showRequests");
        // The request shows the requester, the department, the class label and the period number
        // 2.
        Assert.Contains("<td>Asha</td><td>CSE (AI&amp;ML)</td><td>B.Tech_CSE_I Sem- A</td><td>2</td>", requests);
        // The request id is read back from the substitutes table through PEID, the substitute's
        // employee id.
        int requestId = Convert.ToInt32(Site.Scalar("SELECT ID FROM substitutes WHERE PEID = @p", ("@p", substitute.Id)));
        // The teacher's own session cannot accept the request. Only the named substitute can.
        Assert.Equal("Sorry. This request was not sent to you.", await site.AjaxText(Accept, "acceptRequest", requestId, c.Subject2));
        // The subject given here appears on the substitute's row in the report below.
        Assert.Equal("Request accepted", await substituteSite.AjaxText(Accept, "acceptRequest", requestId, c.Subject2));
        Assert.Contains("<td>Accepted</td>", await substituteSite.AjaxText(Accept, "showRequests"));

        var adminSite = new Site();
        await adminSite.Login(admin.Code, "pw");
        // The department chosen as fillstaff() does: by its value.
        string chosen = await adminSite.AjaxText(Report, "showReport", "01/12/2026", "31/12/2026", dept, -1);
        // The department passed by id is marked selected in the rebuilt filter.
        Assert.Contains($"<option selected=\"selected\" value=\"{dept}\">CSE (AI&amp;ML)</option>", chosen);
        // With -1 for staff, the staff list selects its "All" entry, value 0.
        Assert.Contains("<option selected=\"selected\" value=\"0\">All</option>", chosen);
        // Naming the teacher's id selects her instead.
        Assert.Contains($"<option selected=\"selected\" value=\"{teacher.Id}\">Asha</option>", await adminSite.AjaxText(Report, "showReport", "01/12/2026", "31/12/2026", dept, teacher.Id));
        // The details table has one row for the absent teacher with the leave date, and one for
        // the substitute with the subject taken.
        string report = await adminSite.AjaxText(Report, "showReportDetails", "01/12/2026", "31/12/2026", dept, teacher.Id);
        Assert.Contains("<td class = 'cellBorder'>Asha</td><td class = 'cellBorder'>CSE (AI&amp;ML)</td><td class = 'cellBorder'>14/12/2026</td>", report);
        Assert.Contains("<td class = 'cellBorder'>Bala</td><td class = 'cellBorder'>CSE (AI&amp;ML)</td><td class = 'cellBorder'>Maths</td>", report);
        // The admin session sees the request.
        Assert.Contains("<td class = 'cellBorder'>Asha</td>", await adminSite.AjaxText(Report, "getReport", admin.Id, "01/12/2026", "31/12/2026", dept, -1));
        // getReport shows what the logged-in user may see, whatever id the caller names
        Assert.Contains("No Substitutes requests", await substituteSite.AjaxText(Report, "getReport", admin.Id, "01/12/2026", "31/12/2026", -1, -1));
        // A range that ends before 14 December finds nothing.
        Assert.Contains("No Substitutes requests", await site.AjaxText(Report, "showReport", "01/01/2026", "30/11/2026", -1, -1));
    }

    [Fact]
    public async Task LeaveRulesOnDatesOverlapsAndHalfDays()
    {
        var (dept, teacher) = TeacherWithLeaves();
        var c = Site.NewClass(dept);
        // Period 3 and period 6 are both on day 2. Using these two lets the "M" call below split
        // the day.
        Site.Period(c, 2, 3, c.Subject1, teacher.Id);
        Site.Period(c, 2, 6, c.Subject1, teacher.Id);   // Tuesday, periods 3 and 6
        var site = new Site();
        await site.Login(teacher.Code, "pw");

        // Dates are compared as days, not as strings: 10/12 after 09/12 is refused.
        Assert.Equal("From date should not be greater than To date", await site.AjaxText(Leave, "SaveStaffLeave", 1, "10/12/2026", "09/12/2026", "F", "", ""));
        // On Tuesday 15 December, "M" lists period 3 but not period 6.
        string forenoon = await site.AjaxText(Leave, "ShowFacultyClasses", "15/12/2026", "15/12/2026", "M");
        Assert.Contains("<td align='center'>3</td>", forenoon);
        Assert.DoesNotContain("<td align='center'>6</td>", forenoon);
        // A Sunday with no classes gives an empty string, not a table.
        Assert.Equal("", await site.AjaxText(Leave, "ShowFacultyClasses", "13/12/2026", "13/12/2026", "F"));   // a Sunday

        // This "M" leave on 9 December is counted as 0.5 in the pending total below.
        Assert.Equal("Leave request sent successfully", await site.AjaxText(Leave, "SaveStaffLeave", 1, "09/12/2026", "09/12/2026", "M", "", ""));
        // 8–10 December overlaps the 9 December leave already saved, so it is refused.
        Assert.Equal("Leave already applied for these dates", await site.AjaxText(Leave, "SaveStaffLeave", 1, "08/12/2026", "10/12/2026", "F", "", ""));
        Assert.Contains("showLeaveDetails(1,'p','Casual Leave pending leaves')\">0.5</div>", await site.AjaxText(Leave, "showLeaves"));

        string details = await site.AjaxText(Leave, "ShowStaffLeaveDetails", 1, "a");
        // SlNo is the leave's key. The checkbox carries it, and CancelLeave takes it.
        int slno = Convert.ToInt32(Site.Scalar("SELECT SlNo FROM staffleaves WHERE EmployeeId = @e", ("@e", teacher.Id)));
        Assert.Contains($"<td>09/12/2026</td><td>09/12/2026</td><td>0.5</td>", details);
        Assert.Contains($"<input type='checkbox' value='{slno}' name='leaveslno'>", details);
        // HODRemarks is set straight in the table to check that it is HTML-encoded when shown.
        Site.Sql("UPDATE staffleaves SET HODRemarks = 'See <circular>' WHERE SlNo = @s", ("@s", slno));
        Assert.Contains("<td>See &lt;circular&gt;</td>", await site.AjaxText(Leave, "ShowStaffLeaveDetails", 1, "a"));
        var other = new Site();
        await other.Login(Site.Employee(dept).Code, "pw");
        // Another employee's session cancels none of this leave, reported as a count of 0.
        Assert.Equal("0 leave(s) cancelled", await other.AjaxText(Leave, "CancelLeave", new[] { slno }));   // not his leave
        Assert.Equal("1 leave(s) cancelled", await site.AjaxText(Leave, "CancelLeave", new[] { slno }));
        // A cancelled leave stays listed with the status Cancelled.
        Assert.Contains("Cancelled", await site.AjaxText(Leave, "ShowStaffLeaveDetails", 1, "a"));
    }

    [Fact]
    public async Task ApprovedLeavesAreListedByCodeAndCancelled()
    {
        var (dept, teacher) = TeacherWithLeaves();
        var admin = Site.Employee(dept, levelId: 1);
        // Both leaves are inserted as already approved, Status and HODStatus 'A', without going
        // through the request page.
        int approved = Site.Id("INSERT INTO staffleaves (EmployeeId, LeaveId, FromDate, ToDate, NoOfDays, Status, HODStatus) VALUES (@e, 1, '2026-11-02', '2026-11-03', 2, 'A', 'A')", ("@e", teacher.Id));
        int second = Site.Id("INSERT INTO staffleaves (EmployeeId, LeaveId, FromDate, ToDate, NoOfDays, Status, HODStatus) VALUES (@e, 1, '2026-11-20', '2026-11-20', 1, 'A', 'A')", ("@e", teacher.Id));
        var site = new Site();
        await site.Login(admin.Code, "pw");

        // The admin looks the teacher up by employee code, not by id.
        string leaves = await site.AjaxText(Cancel, "showApprovedLeaves", teacher.Code);
        Assert.Contains("<td colspan='4'>Asha</td>", leaves);
        // The department cell ends with ", " even when there is only one department.
        Assert.Contains("<td colspan='4'>CSE (AI&amp;ML), </td>", leaves);
        Assert.Contains($"<input type ='checkbox' value='{approved}'", leaves);
        Assert.Contains("<td align='center'>02/11/2026</td><td align='center'>03/11/2026</td><td align='center'>2</td>", leaves);
        // CancelLeave and cancelLeaves each cancel the one leave id given to them.
        Assert.Equal("1 leave(s) cancelled", await site.AjaxText(Cancel, "CancelLeave", new[] { approved }));
        Assert.Equal("1 leave(s) cancelled", await site.AjaxText(Cancel, "cancelLeaves", new[] { second }));
        Assert.Contains("No Approved Leaves...", await site.AjaxText(Cancel, "showApprovedLeaves", teacher.Code));
        // An unknown code gives a message rather than an empty list.
        Assert.Contains("Invalid employee code", await site.AjaxText(Cancel, "showApprovedLeaves", "NOSUCHCODE"));
    }

    [Fact]
    public async Task PagesAnswerSessionExpiredWithoutALogin()
    {
        var site = new Site();
        // Each endpoint has its own session-expired wording and case. The assertions match each
        // one exactly.
        Assert.Contains("Sorry. Your session is expired.", await site.AjaxText(Leave, "showLeaves"));
        // Save and cancel answer with the short code "SE".
        Assert.Equal("SE", await site.AjaxText(Leave, "SaveStaffLeave", 1, "09/12/2026", "09/12/2026", "F", "", ""));
        Assert.Equal("SE", await site.AjaxText(Cancel, "CancelLeave", new[] { 1 }));
        Assert.Contains("Session expired. Please Login again.", await site.AjaxText(Accept, "showRequests"));
        Assert.Contains("Session expired. Please login again.", await site.AjaxText(Report, "showReport", "01/12/2026", "31/12/2026", -1, -1));
        Assert.Equal("Session expired. Please Login again.", await site.AjaxText(Accept, "acceptRequest", 1, 1));
        Assert.Contains("Session expired. Please login again.", await site.AjaxText(Report, "getReport", 1, "01/12/2026", "31/12/2026", -1, -1));
    }

    [Fact]
    public async Task StaffWithoutLeaveSettingsAreToldSo()
    {
        var site = new Site();
        await site.Login(Site.Employee(Site.Department("Civil")).Code, "pw");
        // No leaveeligibility row exists for this Civil employee, so showLeaves gives the message
        // instead of a table.
        Assert.Contains("Leaves are not set for you", await site.AjaxText(Leave, "showLeaves"));
    }
}
