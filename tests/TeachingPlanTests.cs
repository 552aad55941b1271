/*
 * Tests the teaching plan pages: PlannedClass seeds one teacher's timetable, two planned units and
 * two covered-unit rows, and each test then logs in and checks what the remarks, plan report,
 * syllabus coverage and day class work methods make of them. Dates are stored as yyyy-MM-dd and
 * exchanged with the pages as dd/MM/yyyy. Units are kept as text, so '1' and 'II' sit in the same
 * plan.
 */
namespace AcademicsTests;

public class TeachingPlanTests
{
    /// <summary>
    /// A teacher's class (Monday period 1 and Tuesday period 3: Subject1 "Programming") with a plan of
    /// units 1 and II and units covered on 14/12 (unit 1, period 1) and 15/12 (unit II, period 3).
    /// </summary>
    static (Class C, (int Id, string Code) Teacher, int Dept, int Unit1, int Unit2) PlannedClass()
    {
        int dept = Site.Department("ECE");
        var teacher = Site.Employee(dept, name: "Teacher T");
        var c = Site.NewClass(dept);
        // Day 1 period 1 and day 2 period 3, both Subject1 in section 1; these are the two weekly
        // periods the coverage sheet counts over its date range.
        Site.Period(c, 1, 1, c.Subject1, teacher.Id);
        Site.Period(c, 2, 3, c.Subject1, teacher.Id);
        // Both plan rows go in one insert; their dates 01/12 and 20/12 are later set beside the
        // covered dates 14/12 and 15/12 in the plan report.
        Site.Sql("INSERT INTO teachingplan (EmployeeId, SubjectId, SectionId, UnitId, PlanDate, Remarks) VALUES (@e, @s, 1, '1', '2026-12-01', 'Intro'), (@e, @s, 1, 'II', '2026-12-20', 'Transforms')",
            ("@e", teacher.Id), ("@s", c.Subject1));
        // Site.Id returns the covered row's SerialNo, which the remarks page uses as the checkbox
        // title and UpdateRemarks uses to find the row.
        int unit1 = Site.Id("INSERT INTO tblUnitsCovered (EmployeeId, SubjectId, SectionId, DateOfTeach, Unit, NoOfPeriods, Periods, Topics) VALUES (@e, @s, 1, '2026-12-14', '1', 1, '1', 'Basics')",
            ("@e", teacher.Id), ("@s", c.Subject1));
        int unit2 = Site.Id("INSERT INTO tblUnitsCovered (EmployeeId, SubjectId, SectionId, DateOfTeach, Unit, NoOfPeriods, Periods, Topics) VALUES (@e, @s, 1, '2026-12-15', 'II', 1, '3', 'Loops')",
            ("@e", teacher.Id), ("@s", c.Subject1));
        return (c, teacher, dept, unit1, unit2);
    }

    [Fact]
    public async Task RemarksAreSavedOnTheUnitsCovered()
    {
        const string Page = "Academics_teachingplanremarks";
        var (c, teacher, dept, unit1, unit2) = PlannedClass();
        var admin = new Site();
        await admin.Login(Site.Employee(dept, levelId: 1).Code, "pw");
        // A level 1 login gets the page with its controls enabled, while a staff login and a
        // visitor with no session get them disabled.
        Assert.DoesNotContain("disabled=\"disabled\"", await admin.Get("/Academics/teachingplanremarks.aspx"));
        var staff = new Site();
        await staff.Login(teacher.Code, "pw");
        Assert.Contains("disabled=\"disabled\"", await staff.Get("/Academics/teachingplanremarks.aspx"));
        Assert.Contains("disabled=\"disabled\"", await new Site().Get("/Academics/teachingplanremarks.aspx"));   // no session: no level

        Assert.Contains($"<option value='{teacher.Id}'>Teacher T</option>", await admin.AjaxText(Page, "FillStaff", dept));
        Assert.Contains($"<option value='{c.Subject1}' title='1'>Programming (B.Tech, I Sem, A)</option>", await admin.AjaxText(Page, "ShowSubjects", teacher.Id));
        // The last argument filters by date: an empty string lists every covered row for the
        // subject and section, and 14/12/2026 leaves out the 15/12 Loops row.
        string units = await admin.AjaxText(Page, "ShowUnitsDataToSave", teacher.Id, c.Subject1, 1, "");
        Assert.Contains($"<input type='checkbox' title='{unit1}' onclick=\"_onCheckboxClick(this,1)\"/></td><td>14/12/2026</td><td align='center'>1</td>", units);
        Assert.Contains("Loops", units);
        Assert.DoesNotContain("Loops", await admin.AjaxText(Page, "ShowUnitsDataToSave", teacher.Id, c.Subject1, 1, "14/12/2026"));
        // Subject2 has no covered rows, so the page answers with its no-data message.
        Assert.Contains("No data found !", await admin.AjaxText(Page, "ShowUnitsDataToSave", teacher.Id, c.Subject2, 1, ""));

        // Remarks pair with ids by position; "~" stores NULL, while the apostrophe and backslash
        // are stored exactly as sent, as the two queries below confirm.
        Assert.Equal("Remarks saved successfully", await admin.AjaxText(Page, "UpdateRemarks", new[] { unit1, unit2 }, new[] { "It's slow \\ behind", "~" }));
        Assert.Equal("It's slow \\ behind", Site.Scalar("SELECT Remarks FROM tblUnitsCovered WHERE SerialNo = @s", ("@s", unit1)));
        Assert.Equal(DBNull.Value, Site.Scalar("SELECT Remarks FROM tblUnitsCovered WHERE SerialNo = @s", ("@s", unit2)));
    }

    [Fact]
    public async Task ThePlanIsReportedAgainstTheUnitsCovered()
    {
        const string Page = "Academics_teachingplanreport";
        var (c, teacher, dept, _, _) = PlannedClass();
        var site = new Site();
        await site.Login(teacher.Code, "pw");

        string subjects = await site.AjaxText(Page, "FillSubjects", c.Course, c.Branch, c.Semester, 1);
        Assert.Contains($"<option value='{c.Subject1}|5'>Programming</option>", subjects);
        Assert.Contains($"<option value='{teacher.Id}'>Teacher T ( ECE )</option>", subjects);
        // Asked for 3 rows, the report pairs plan rows 1 and 2 with the covered dates and shows
        // row 3, which has no plan row behind it, as "-"; asked for 0, it gives the not-entered
        // message instead.
        string report = await site.AjaxText(Page, "ShowReport", teacher.Id, 1, c.Subject1, "Teacher T", "Programming", 3, true);
        Assert.Contains("<td class='cellBorder' align='center'>1</td><td class='cellBorder' align='center'>01/12/2026</td><td class='cellBorder' align='center'>14/12/2026</td><td align='left' class='cellBorder'>Intro</td>", report);
        Assert.Contains("<td class='cellBorder' align='center'>2</td><td class='cellBorder' align='center'>20/12/2026</td><td class='cellBorder' align='center'>15/12/2026</td>", report);
        Assert.Contains("<tr><td class='cellBorder'>3</td><td class='cellBorder'>-</td>", report);
        Assert.Contains("Teaching plan not entered to this subject !", await site.AjaxText(Page, "ShowReport", teacher.Id, 1, c.Subject1, "Teacher T", "Programming", 0, true));

        // For 15/12 the day report shows the unit II row with its topic, named by teacher,
        // department and semester.
        string day = await site.AjaxText(Page, "ShowDayReport", "15/12/2026");
        Assert.Contains("<td>Teacher T</td><td>ECE</td><td>I Sem</td><td>1</td><td>Programming</td><td>II</td><td>1</td><td>Loops</td>", day);
    }

    [Fact]
    public async Task SyllabusCoverageCountsPeriodsAndUnits()
    {
        var (c, teacher, _, _, _) = PlannedClass();
        var site = new Site();
        await site.Login(teacher.Code, "pw");
        // The unpadded start date 1/12/2026 is accepted; the range ends on the last covered date.
        string sheet = await site.AjaxText("rptsyllabuscoverage", "ShowSyllabusCoverage", c.Course, c.Branch, c.Semester, 1, "1/12/2026", "15/12/2026");
        Assert.Contains("<td align='left'>CSE, A</td>", sheet);
        // Two periods a week; Mondays 7 and 14 and Tuesdays 1, 8 and 15 give 5; 2 engaged; 1 unit planned by 15/12; 2 of 5 units covered.
        Assert.Contains("<td class='cellBorder' align='left'>Programming</td><td class='cellBorder' align='left'>Teacher T</td><td class='cellBorder' align='center'>15/12/2026</td>"
            + "<td class='cellBorder' align='center'>2</td><td class='cellBorder' align='center'>5</td><td class='cellBorder' align='center'>2</td><td class='cellBorder' align='center'>1</td>"
            + "<td class='cellBorder' align='center'>2</td><td class='cellBorder' align='center'>40.00</td>", sheet);
        // A course id far from the seeded one matches no rows, so the sheet gives its no-data
        // message.
        Assert.Contains("No data found !", await site.AjaxText("rptsyllabuscoverage", "ShowSyllabusCoverage", c.Course + 1000, c.Branch, c.Semester, 1, "01/12/2026", "15/12/2026"));
    }

    [Fact]
    public async Task DayClassWorkShowsWhatWasTaughtAndWhoWasAbsent()
    {
        var (c, teacher, _, unit1, _) = PlannedClass();
        // Angle brackets in the topic check that the report encodes it as &lt;I/O&gt;.
        Site.Sql("UPDATE tblUnitsCovered SET Topics = 'Basics <I/O>' WHERE SerialNo = @u", ("@u", unit1));
        var anil = Site.Student("Anil", c);
        // A second student in the same section makes the report's total 2.
        Site.Student("Bina", c);
        var site = new Site();
        await site.Login(teacher.Code, "pw");
        Assert.DoesNotContain("ControlFreak", await site.Get("/Academics/rptdayclasswork.aspx"));
        // GROUP_CONCAT with ORDER BY RollNo gives the rolls in a known order, which the marks
        // string below has to follow.
        var rolls = Site.Scalar("SELECT GROUP_CONCAT(RollNo ORDER BY RollNo) FROM students WHERE CourseId = @c", ("@c", c.Course)).ToString();
        // Each student's marks are three values ended by "~", one per entry of the period list
        // sent with them; the order is chosen so Anil is marked A for the first period whichever
        // roll sorts first.
        string marks = rolls.StartsWith(anil.RollNo) ? "A,N,N,~P,N,N,~" : "P,N,N,~A,N,N,~";
        // Records 14/12 attendance through the online attendance page, which the day class work
        // report then reads for its absentee column.
        await site.AjaxText("AttendanceOnline", "SaveAttendance", $"ATT_{c.Course}_{c.Branch}_{c.Semester}_1", "CS101,Not Held,Not Held,", rolls + ",", marks, "14/12/2026", c.Course, c.Semester, c.Branch, 1);

        string report = await site.AjaxText("Academics_rptdayclasswork", "ShowDayClassWork", c.Course, new[] { c.Branch }, new[] { c.Semester }, new[] { 2026 }, new[] { "CSE" }, new[] { "I Sem" }, 1, "14/12/2026", "B.Tech");
        Assert.Contains("<b>Total No of Students:</b>&nbsp;2", report);
        // Period 1 shows Programming by Teacher T, unit 1, the encoded topic and Anil's roll as
        // absent; period 2, with nothing covered, shows "-".
        Assert.Contains($"<td class='cellBorder'>1</td><td class='cellBorder' align='left'>Programming</td><td class='cellBorder' align='left'>Teacher T</td><td class='cellBorder' align='left'>1</td>"
            + $"<td class='cellBorder' align='left'>Basics &lt;I/O&gt;</td><td class='cellBorder' align='center'>1</td><td class='cellBorder' align='center'>1</td><td class='cellBorder' align='left'>{anil.RollNo}&nbsp;</td>", report);
        Assert.Contains("<td class='cellBorder'>2</td><td class='cellBorder'>-</td>", report);
        // The all-courses variant takes arrays of course ids and names and still lists Anil as
        // absent.
        Assert.Contains($"<td class='cellBorder' align='left'>{anil.RollNo}&nbsp;</td>",
            await site.AjaxText("Academics_rptdayclasswork", "ShowDayClassWork_AllCourses", new[] { c.Course }, new[] { "B.Tech" }, "14/12/2026"));
    }
}
