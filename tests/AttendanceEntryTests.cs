/*
 * Drives the three attendance-entry pages through their Ajax methods and checks two things: the
 * HTML or message each one returns, and the rows it leaves in the attendance table. MondayClass
 * builds the shared fixture, a class with three Monday periods under one teacher and two students,
 * and returns the roll numbers that the tests pass back into each call. Each test opens its own
 * Site and logs in before calling page methods. A fresh Site with no login checks the session
 * answers. Dates go to the pages as dd/MM/yyyy, while Status queries the stored date as
 * yyyy-MM-dd.
 */
namespace AcademicsTests;

public class AttendanceEntryTests
{
    /// <summary>
    /// Ajax class names passed to AjaxText for the online page, the whole-day page and the faculty
    /// page.
    /// </summary>
    const string Online = "AttendanceOnline", Day = "Academics_onlinedayattendance", Faculty = "Academics_facultyattendance";

    /// <summary>A class with a Monday timetable (period 1 Subject1, period 2 Subject2, period 3 Subject1, by the teacher) and two students.</summary>
    internal static (Class C, (int Id, string Code) Teacher, string Roll1, string Roll2) MondayClass()
    {
        // The tests that use this fixture log in as this teacher, the one named on all three
        // periods.
        int dept = Site.Department("ECE");
        var teacher = Site.Employee(dept);
        var c = Site.NewClass(dept);
        Site.Period(c, 1, 1, c.Subject1, teacher.Id);
        Site.Period(c, 1, 2, c.Subject2, teacher.Id);
        Site.Period(c, 1, 3, c.Subject1, teacher.Id);
        // Only the roll numbers are returned; the names Anil and Bina appear later in the expected
        // HTML rows.
        return (c, teacher, Site.Student("Anil", c).RollNo, Site.Student("Bina", c).RollNo);
    }

    /// <summary>
    /// Gives the stored mark of one student, day and period, or null when no row matches, since ?.
    /// turns a missing scalar into null; the date must be written yyyy-MM-dd here, unlike the
    /// dd/MM/yyyy the pages take.
    /// </summary>
    static string Status(string roll, string date, int period) =>
        Site.Scalar("SELECT Status FROM attendance WHERE RollNo = @r AND DOAttendance = @d AND Period = @p", ("@r", roll), ("@d", date), ("@p", period))?.ToString();

    [Fact]
    public async Task OnlineAttendanceIsSavedAndTheDayIsThenEntered()
    {
        var (c, teacher, roll1, roll2) = MondayClass();
        var site = new Site();
        await site.Login(teacher.Code, "pw");
        // Loading the page checks that it emits the client script object named AttendanceOnline,
        // the class whose methods AjaxText calls below.
        Assert.Contains("var AttendanceOnline = {", await site.Get("/Academics/AttendanceOnline.aspx"));

        // An apostrophe in Bina's name checks that the student list encodes it as &#39; instead of
        // breaking the markup.
        Site.Sql("UPDATE students SET StudentName = 'Bina D''Cruz' WHERE RollNo = @r", ("@r", roll2));
        // Arguments are course, branch, semester, section 1, the date and a flag; 14/12/2026 is a
        // Monday, so the three timetable periods make up the header.
        string form = await site.AjaxText(Online, "getStudentsForAttendance", c.Course, c.Branch, c.Semester, 1, "14/12/2026", true);
        Assert.Contains($"<tr><td align='left'>{roll1}</td><td align='left'>Anil</td>", form);
        Assert.Contains("<td align='left'>Bina D&#39;Cruz</td>", form);
        // Header cells follow period order: periods 1 and 3 show CS101 (Subject1), period 2 shows
        // MA101 (Subject2).
        Assert.Contains("<td>CS101</td><td>MA101</td><td>CS101</td></tr>", form);
        // The register name is ATT_ followed by course, branch, semester and section joined by
        // underscores; the form hides it in spnTable, and SaveAttendance takes it back as its
        // first argument.
        string register = $"ATT_{c.Course}_{c.Branch}_{c.Semester}_1";
        Assert.Contains($"<span id='spnTable' style='display:none'>{register}</span>", form);

        // Subject codes and roll numbers go as comma-terminated lists, and marks as one group per
        // student closed by ~, one mark per period: Anil P,A,N and Bina P,P,N. The class keys
        // follow in the order course, semester, branch. 31/11/2026 is not a real date, so any
        // non-empty reply counts as a refusal.
        Assert.NotEqual("", await site.AjaxText(Online, "SaveAttendance", register, "CS101,MA101,Not Held,", $"{roll1},{roll2},", "P,A,N,~P,P,N,~", "31/11/2026", c.Course, c.Semester, c.Branch, 1));   // no such day
        // A new Site carries no login, so the same save is refused with the session message.
        Assert.Equal("Session expired. Please login again.", await new Site().AjaxText(Online, "SaveAttendance", register, "CS101,MA101,Not Held,", $"{roll1},{roll2},", "P,A,N,~P,P,N,~", "14/12/2026", c.Course, c.Semester, c.Branch, 1));
        // An empty reply means the save succeeded.
        Assert.Equal("", await site.AjaxText(Online, "SaveAttendance", register, "CS101,MA101,Not Held,", $"{roll1},{roll2},", "P,A,N,~P,P,N,~", "14/12/2026", c.Course, c.Semester, c.Branch, 1));
        Assert.Equal("A", Status(roll1, "2026-12-14", 2));
        Assert.Equal("P", Status(roll2, "2026-12-14", 2));
        // Period 3 was sent as Not Held with N marks, and no attendance row exists for it.
        Assert.Null(Status(roll1, "2026-12-14", 3));
        // Asking for the same date again reports the day as already entered instead of returning
        // the form.
        Assert.Contains("Attendance already entered on 14/12/2026", await site.AjaxText(Online, "getStudentsForAttendance", c.Course, c.Branch, c.Semester, 1, "14/12/2026", true));
        // A register built from zeros does not name this class, so the save is refused even with a
        // valid date and login.
        Assert.Equal("Invalid attendance register", await site.AjaxText(Online, "SaveAttendance", "ATT_0_0_0_0", "CS101,", $"{roll1},", "P,~", "15/12/2026", c.Course, c.Semester, c.Branch, 1));
    }

    [Fact]
    public async Task OnlineAttendanceRefusesSundaysEmptyClassesClassesWithoutATimetableAndBadUploads()
    {
        int dept = Site.Department("ECE");
        // This class gets a period but no students, which separates the "No students" reply from
        // the timetable reply below.
        var empty = Site.NewClass(dept);
        Site.Period(empty, 1, 1, empty.Subject1, Site.Employee(dept).Id);
        var site = new Site();
        // The login is a second employee of the department, not the one named on the period.
        await site.Login(Site.Employee(dept).Code, "pw");

        // 13/12/2026 is a Sunday, and the Sunday reply comes even though the class has no
        // students.
        Assert.Contains("Selected day is Sunday...", await site.AjaxText(Online, "getStudentsForAttendance", empty.Course, empty.Branch, empty.Semester, 1, "13/12/2026", true));
        // On the Monday the same class passes the day check and then fails for having no students.
        Assert.Contains("No students...", await site.AjaxText(Online, "getStudentsForAttendance", empty.Course, empty.Branch, empty.Semester, 1, "14/12/2026", true));
        var noTimetable = Site.NewClass(dept);
        // A class with no periods at all gets the timetable message for the same Monday.
        Assert.Contains("Timetable is not set for this class", await site.AjaxText(Online, "getStudentsForAttendance", noTimetable.Course, noTimetable.Branch, noTimetable.Semester, 1, "14/12/2026", true));

        // btnUpldClick checks the file path in steps: an empty path asks for a file, a .csv name
        // fails the Excel extension test, and an .xls path passes that test but cannot be read as
        // the expected sheet.
        Assert.Equal("Upload Excel file", await site.AjaxText(Online, "btnUpldClick", "ATT", "", "14/12/2026", "14/12/2026", 1, 1, 1, 1));
        Assert.Equal("The Posted File is not an Excel File", await site.AjaxText(Online, "btnUpldClick", "ATT", "marks.csv", "14/12/2026", "14/12/2026", 1, 1, 1, 1));
        Assert.Equal("This Excel File is not in correct format or Excel file path is wrong", await site.AjaxText(Online, "btnUpldClick", "ATT", "/tmp/marks.xls", "14/12/2026", "14/12/2026", 1, 1, 1, 1));
    }

    [Fact]
    public async Task DayAttendanceIsSavedShownAgainAndUpdated()
    {
        var (c, teacher, roll1, roll2) = MondayClass();
        var site = new Site();
        await site.Login(teacher.Code, "pw");
        // The whole-day page must load with its _onBodyLoad hook in the body tag.
        Assert.Contains("onload=\"_onBodyLoad()\"", await site.Get("/Academics/onlinedayattendance.aspx"));
        // Args prefixes each call with the register, the period names, the subject held in each
        // (-Not Held- for period 3) and the roll numbers; the marks, class keys, date and the lab
        // and elective arrays follow in rest.
        object[] Args(string date, params object[] rest) => new object[] { $"ATT_{c.Course}_{c.Branch}_{c.Semester}_1", new[] { "Period1", "Period2", "Period3" },
            new[] { "CS101", "MA101", "-Not Held-" }, new[] { roll1, roll2 } }.Concat(rest).ToArray();

        Site.Sql("UPDATE students SET StudentName = 'Bina D''Cruz' WHERE RollNo = @r", ("@r", roll2));
        string day = await site.AjaxText(Day, "ShowTimeTableAndStudents", c.Course, c.Branch, c.Semester, 1, "14/12/2026", true, true, "A");
        Assert.Contains("<td>Bina D&#39;Cruz</td>", day);
        Assert.Contains("<td title='CS101'>", day);
        Assert.Contains("<td title='MA101'>", day);
        Assert.Contains("value='Save'", day);
        // One string per student with one mark per period joined by |: Anil A,P,N and Bina P,P,N.
        var marks = new[] { "A|P|N", "P|P|N" };
        // The empty arrays send no lab subjects by batch, and {"0"} with {""} stand in for the
        // elective period and subject lists when no period is elective.
        Assert.Equal("Attendance saved successfully", await site.AjaxText(Day, "InsertOnlineAttendance", Args("14/12/2026", marks, c.Course, c.Branch, c.Semester, 1, "14/12/2026",
            new int[0], new int[0], new int[0], new int[0], new string[0], new string[0], new[] { "0" }, new[] { "" })));
        // Anil's period 1 mark is stored as A.
        Assert.Equal("A", Status(roll1, "2026-12-14", 1));

        // Reopening the day shows each stored mark as a checked box titled with its letter, and
        // the button changes from Save to Update.
        day = await site.AjaxText(Day, "ShowTimeTableAndStudents", c.Course, c.Branch, c.Semester, 1, "14/12/2026", true, true, "A");
        Assert.Contains("<input type='checkbox' checked='checked' title='A'/>", day);
        Assert.Contains("value='Update'", day);
        // Update takes three empty int arrays and no empty string arrays before the elective
        // placeholders, unlike insert. The new marks turn Anil's period 1 to P and Bina's period 2
        // to A.
        Assert.Equal("Attendance updated successfully", await site.AjaxText(Day, "UpdateOnlineAttendance", Args("14/12/2026", new[] { "P|P|N", "P|A|N" }, c.Course, c.Branch, c.Semester, 1, "14/12/2026",
            new int[0], new int[0], new int[0], new[] { "0" }, new[] { "" })));
        Assert.Equal("P", Status(roll1, "2026-12-14", 1));
        Assert.Equal("A", Status(roll2, "2026-12-14", 2));
        // The whole-day page refuses the Sunday before the Monday as well.
        Assert.Contains("Selected day is Sunday", await site.AjaxText(Day, "ShowTimeTableAndStudents", c.Course, c.Branch, c.Semester, 1, "13/12/2026", true, true, "A"));
    }

    [Fact]
    public async Task ALabPeriodCountsForTheLabOfEachStudentsBatch()
    {
        var (c, teacher, roll1, roll2) = MondayClass();
        // Bina moves to lab batch 2; Anil stays in the batch his period 2 row below shows to be
        // batch 1.
        Site.Sql("UPDATE students SET LabBatch = 2 WHERE RollNo = @r", ("@r", roll2));
        // Site.Id returns the new subject's id; its type 'L' makes it a lab subject of this class.
        int lab2 = Site.Id("INSERT INTO subjects (SubjectCode, SubjectName, SubjectType, CourseId, BranchId, SemesterId) VALUES ('CS1L', 'Lab', 'L', @c, @b, @s)", ("@c", c.Course), ("@b", c.Branch), ("@s", c.Semester));
        var site = new Site();
        await site.Login(teacher.Code, "pw");
        // The day page lists the lab with its id, the value -Lab- and its type L as title.
        Assert.Contains($"<option id='{lab2}' value='-Lab-' title='L'>", await site.AjaxText(Day, "ShowTimeTableAndStudents", c.Course, c.Branch, c.Semester, 1, "14/12/2026", true, true, "A"));

        // Both periods are held as -Lab-. Three parallel int arrays give subject, period number
        // and lab batch, one entry per column: (Subject1,1,1), (Subject1,2,1), (lab2,1,2),
        // (lab2,2,2).
        await site.AjaxText(Day, "InsertOnlineAttendance", $"ATT_{c.Course}_{c.Branch}_{c.Semester}_1", new[] { "Period1", "Period2" }, new[] { "-Lab-", "-Lab-" }, new[] { roll1, roll2 },
            new[] { "P|P", "A|A" }, c.Course, c.Branch, c.Semester, 1, "14/12/2026", new[] { c.Subject1, c.Subject1, lab2, lab2 }, new[] { 1, 2, 1, 2 }, new[] { 1, 1, 2, 2 },
            new int[0], new string[0], new string[0], new[] { "0" }, new[] { "" });
        // Read column by column, Anil in batch 1 gets Subject1 for period 2 and Bina in batch 2
        // gets lab2; with the period and batch arrays swapped, Anil's period 2 would get lab2
        // instead.
        Assert.Equal(c.Subject1, Convert.ToInt32(Site.Scalar("SELECT SubjectId FROM attendance WHERE RollNo = @r AND Period = 2", ("@r", roll1))));
        Assert.Equal(lab2, Convert.ToInt32(Site.Scalar("SELECT SubjectId FROM attendance WHERE RollNo = @r AND Period = 2", ("@r", roll2))));
    }

    [Fact]
    public async Task ADayWithTwoElectivePeriodsIsSavedAndUpdated()
    {
        var (c, teacher, roll1, roll2) = MondayClass();
        var site = new Site();
        await site.Login(teacher.Code, "pw");
        string register = $"ATT_{c.Course}_{c.Branch}_{c.Semester}_1";
        // -SPZ- marks periods 1 and 2 as elective periods, while period 3 stays a CS101 period;
        // Anil is P in all three and Bina A,A,P.
        string[] periods = { "Period1", "Period2", "Period3" }, held = { "-SPZ-", "-SPZ-", "CS101" }, marks = { "P|P|P", "A|A|P" };
        // Args fills the fixed arguments up to three empty int arrays; each call appends what
        // differs.
        object[] Args(string date, params object[] rest) => new object[] { register, periods, held, new[] { roll1, roll2 }, marks, c.Course, c.Branch, c.Semester, 1, date,
            new int[0], new int[0], new int[0] }.Concat(rest).ToArray();
        // Insert adds one more empty int array and two empty string arrays, then the elective
        // period names and, for each of them, a comma-terminated list of the subject ids held in
        // it.
        Assert.Equal("Attendance saved successfully", await site.AjaxText(Day, "InsertOnlineAttendance",
            Args("14/12/2026", new int[0], new string[0], new string[0], new[] { "Period1", "Period2" }, new[] { $"{c.Subject1},", $"{c.Subject2}," })));
        // One tblElectiveHeld row per elective period, stored under its subject id and the day in
        // yyyy-MM-dd.
        Assert.Equal(2L, Site.Scalar("SELECT COUNT(*) FROM tblElectiveHeld WHERE SubjectId IN (@a, @b) AND HeldDate = '2026-12-14'", ("@a", c.Subject1), ("@b", c.Subject2)));
        // Period3 is held as CS101, so naming it elective refuses the whole update.
        Assert.Equal("You can't set elective in theory/lab period", await site.AjaxText(Day, "UpdateOnlineAttendance",
            Args("14/12/2026", new[] { "Period1", "Period3" }, new[] { $"{c.Subject1},", $"{c.Subject2}," })));
        // The second period's elective no longer held: its entry is the placeholder.
        Assert.Equal("Attendance updated successfully", await site.AjaxText(Day, "UpdateOnlineAttendance",
            Args("14/12/2026", new[] { "Period1", "0" }, new[] { $"{c.Subject1},", "" })));
        // Without a login, the insert is refused before anything is saved for 15/12.
        Assert.Equal("Session expired. Please login again.", await new Site().AjaxText(Day, "InsertOnlineAttendance",
            Args("15/12/2026", new int[0], new string[0], new string[0], new[] { "0" }, new[] { "" })));
    }

    [Fact]
    public async Task ATeacherEntersThePeriodsNotYetEntered()
    {
        var (c, teacher, roll1, roll2) = MondayClass();
        var site = new Site();
        await site.Login(teacher.Code, "pw");
        string register = $"ATT_{c.Course}_{c.Branch}_{c.Semester}_1";
        // Only period 1 is entered here; periods 2 and 3 go as Not Held, leaving them open for the
        // faculty page.
        await site.AjaxText(Online, "SaveAttendance", register, "CS101,Not Held,Not Held,", $"{roll1},{roll2},", "P,N,N,~P,N,N,~", "14/12/2026", c.Course, c.Semester, c.Branch, 1);

        // ShowStudents takes the class keys, section and date; each subject option carries the
        // subject id as value and the subject type as title.
        string students = await site.AjaxText(Faculty, "ShowStudents", c.Course, c.Branch, c.Semester, 1, "14/12/2026");
        Assert.Contains($"<option value='{c.Subject1}' title='T'>CS101</option>", students);
        // Period 1 already has marks and shows a disabled select, while an open period gets a
        // select whose change handler carries its period number, here 3.
        Assert.Contains("<td><select disabled='disabled' >", students);
        Assert.Contains("<select onchange='_onSubjectChange(this,3)'>", students);
        // The faculty save takes comma-terminated lists, among them the period numbers, subject
        // codes, roll numbers, one mark per student, the subject type and the subject id; it
        // enters period 2 with Anil A and Bina P.
        Assert.Equal("Attendance saved successfully", await site.AjaxText(Faculty, "SaveAttendance", c.Course, c.Branch, c.Semester, 1, "14/12/2026", "2,", "MA101,", $"{roll1},{roll2},",
            "A,P,", "1,2,", "T,", "100,", $"{c.Subject2},", new string[0], new string[0], new string[0], new string[0], new string[0], new string[0]));
        Assert.Equal("A", Status(roll1, "2026-12-14", 2));
        // Period 1 was stored through the online page above, so entering it again is refused by
        // its period number.
        Assert.Equal("Attendance of period 1 is already entered", await site.AjaxText(Faculty, "SaveAttendance", c.Course, c.Branch, c.Semester, 1, "14/12/2026", "1,", "CS101,", $"{roll1},{roll2},",
            "A,A,", "1,2,", "T,", "100,", $"{c.Subject1},", new string[0], new string[0], new string[0], new string[0], new string[0], new string[0]));

        var other = new Site();
        // An employee of another department is offered no subjects for this class.
        await other.Login(Site.Employee(Site.Department("X")).Code, "pw");
        Assert.Contains("No subjects", await other.AjaxText(Faculty, "ShowStudents", c.Course, c.Branch, c.Semester, 1, "14/12/2026"));
        // Without a login ShowStudents answers with the short code SE, while SaveAttendance
        // answers with the full sentence.
        Assert.Equal("SE", await new Site().AjaxText(Faculty, "ShowStudents", c.Course, c.Branch, c.Semester, 1, "14/12/2026"));
        Assert.Equal("Session expired. Please login again.", await new Site().AjaxText(Faculty, "SaveAttendance", c.Course, c.Branch, c.Semester, 1, "15/12/2026", "1,", "CS101,", $"{roll1},{roll2},",
            "A,A,", "1,2,", "T,", "100,", $"{c.Subject1},", new string[0], new string[0], new string[0], new string[0], new string[0], new string[0]));
    }
}
