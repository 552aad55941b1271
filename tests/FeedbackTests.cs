/*
 * Drives the student feedback flow end to end. An admin session saves term settings per branch and
 * semester through the settings page, each with an open date and a close date. A student session
 * then sees the open terms, loads the subjects and questions for one term, and submits grades. The
 * test queries the database directly to check what was stored. Within a test the order matters: a
 * term is offered only after its setting is saved, and it is refused once its feedback has been
 * given.
 */
namespace AcademicsTests;

public class FeedbackTests
{
    /// <summary>
    /// These are the page names passed as the first argument of every AjaxText call: the admin's
    /// term configuration and the student's form.
    /// </summary>
    const string Settings = "Academics_feedbacksettings", Feedback = "Academics_stdfeedback";

    [Fact]
    public async Task ATermOpenedForTheClassIsGivenFeedbackOnceByItsStudent()
    {
        int dept = Site.Department("MBA");
        var teacher = Site.Employee(dept, name: "Teacher One");
        var c = Site.NewClass(dept);
        Site.Period(c, 1, 1, c.Subject1, teacher.Id);
        var student = Site.Student(c: c);
        var admin = new Site();
        // The admin is an employee created with levelId 1, and that session saves and lists
        // settings below.
        await admin.Login(Site.Employee(dept, levelId: 1).Code, "pw");

        // The arrays run in parallel, one entry per setting: branch, semester, term number, from
        // date, to date. The single entry opens term 1 from Day(-1) to Day(1), so the current day
        // falls inside it.
        Assert.Equal("Settings saved successfully", await admin.AjaxText(Settings, "InsertFeedbackSettings", new[] { c.Branch }, new[] { c.Semester }, new[] { 1 }, new[] { Site.Day(-1) }, new[] { Site.Day(1) }));
        string settings = await admin.AjaxText(Settings, "ShowFeedbackSettings", c.Course, true, true);
        // Each listing row carries the semester and branch ids in name attributes, beside their
        // display names from the NewClass fixture.
        Assert.Contains($"<td align='left' name='{c.Semester}'>I Sem</td><td align='left' name='{c.Branch}'>CSE</td><td align='left'>1</td>", settings);
        Assert.Contains($"value='{Site.Day(-1)}'", settings);

        var site = new Site();
        await site.Login(student.RollNo, "pw");
        // Term 1 shows up as an option because its window contains the current day.
        Assert.Contains("<option value=\"1\">1</option>", await site.Get("/Academics/stdfeedback.aspx"));
        string form = await site.AjaxText(Feedback, "ShowSubjectsAndQuestions", 1);
        // Each subject cell holds the subject id, the teacher's name as title and the teacher id
        // in the span. These are the values InsertFeedback sends back.
        Assert.Contains($"<td id='{c.Subject1}' title='Teacher One'><span name='{teacher.Id}'>CS101</span></td>", form);
        Assert.Contains("<td align='left' title='1'>Comes prepared for the class</td>", form);

        // The second question left blank for the first subject: its grade stays with the second.
        Assert.Equal("", await site.AjaxText(Feedback, "InsertFeedback", new[] { c.Subject1, c.Subject2 }, new[] { teacher.Id, teacher.Id }, new[] { 1, 2 }, new[] { "4,4", ",5" }, new[] { "4,4", ",5" }, 1, new[] { 1 }, new[] { 3 }));
        // The grade strings read as one comma-separated list per question, in subject order.
        // Subject2 takes 4 from "4,4" and 5 from ",5", so its sum is 4 + 5 = 9.
        Assert.Equal(9, Convert.ToInt32(Site.Scalar("SELECT SUM(d.GradePoints) FROM studentfeedback f JOIN studentfeedbackdetails d ON d.SerialNo = f.SerialNo WHERE f.StudentId = @s AND f.SubjectId = @sub", ("@s", student.Id), ("@sub", c.Subject2))));
        // One submission closes the term for this student.
        Assert.Contains("You have already given the feedback of this term", await site.AjaxText(Feedback, "ShowSubjectsAndQuestions", 1));

        // In the next semester its term 1 is offered again.
        int semester2 = Site.Id("INSERT INTO semesters (CourseId, SemesterName, Batch) VALUES (@c, 'II Sem', 2026)", ("@c", c.Course));
        int subject = Site.Id("INSERT INTO subjects (SubjectCode, SubjectName, CourseId, BranchId, SemesterId) VALUES ('CS201', 'Data Structures', @c, @b, @s)", ("@c", c.Course), ("@b", c.Branch), ("@s", semester2));
        // c is copied with only its Semester replaced, so the new period belongs to semester2.
        Site.Period(c with { Semester = semester2 }, 1, 1, subject, teacher.Id);
        Site.Sql("UPDATE students SET SemesterId = @s WHERE StudentId = @id", ("@s", semester2), ("@id", student.Id));
        // After the student moves semester, term 1 lists the new subject again, so the given-once
        // check does not rest on the term number alone.
        Assert.Contains($"<td id='{subject}' title='Teacher One'><span name='{teacher.Id}'>CS201</span></td>", await site.AjaxText(Feedback, "ShowSubjectsAndQuestions", 1));
    }

    [Fact]
    public async Task ATermIsOfferedOnlyInsideItsDates()
    {
        int dept = Site.Department("MBA");
        var c = Site.NewClass(dept);
        var student = Site.Student(c: c);
        var admin = new Site();
        await admin.Login(Site.Employee(dept, levelId: 1).Code, "pw");
        // This window closed at Day(-2), so the current day is outside it.
        await admin.AjaxText(Settings, "InsertFeedbackSettings", new[] { c.Branch }, new[] { c.Semester }, new[] { 2 }, new[] { Site.Day(-10) }, new[] { Site.Day(-2) });
        var site = new Site();
        await site.Login(student.RollNo, "pw");
        Assert.DoesNotContain("<option value=\"2\">", await site.Get("/Academics/stdfeedback.aspx"));

        // Moving the end to Day(0) makes term 2 appear, so a window ending on the current day
        // still counts as open.
        Assert.Equal("Setting updated successfully", await admin.AjaxText(Settings, "UpdateSetting", c.Branch, c.Semester, 2, Site.Day(-10), Site.Day(0)));
        Assert.Contains("<option value=\"2\">2</option>", await site.Get("/Academics/stdfeedback.aspx"));

        // Removal is keyed by branch, semester and term number, like the update above.
        Assert.Equal("Setting removed successfully", await admin.AjaxText(Settings, "RemoveSetting", c.Branch, c.Semester, 2));
        Assert.DoesNotContain("<option value=\"2\">", await site.Get("/Academics/stdfeedback.aspx"));
        // With no setting left, the listing has no table at all.
        Assert.DoesNotContain("tblsettings", await admin.AjaxText(Settings, "ShowFeedbackSettings", c.Course, true, true));
    }

    [Fact]
    public async Task OnlyALoggedInStudentMayGiveFeedback()
    {
        var nobody = new Site();
        // Without a login, the form answers with a message instead of subjects.
        Assert.Contains("Sorry, session expires", await nobody.AjaxText(Feedback, "ShowSubjectsAndQuestions", 1));
        // InsertFeedback answers with the short code "SE" rather than a sentence.
        Assert.Equal("SE", await nobody.AjaxText(Feedback, "InsertFeedback", new[] { 1 }, new[] { 1 }, new[] { 1 }, new[] { "4" }, new[] { "4" }, 1, new int[0], new int[0]));
        var staff = new Site();
        await staff.Login(Site.Employee(Site.Department("MBA")).Code, "pw");
        // An employee session gets the same "SE", so only a student session may submit.
        Assert.Equal("SE", await staff.AjaxText(Feedback, "InsertFeedback", new[] { 1 }, new[] { 1 }, new[] { 1 }, new[] { "4" }, new[] { "4" }, 1, new int[0], new int[0]));
    }
}
