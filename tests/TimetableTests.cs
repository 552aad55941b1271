/*
 * Tests the class timetable report and the elective timetable pages on one seeded class with batch
 * 2025. ClassWithTimetable adds period times, two Monday periods by one teacher and a room from
 * 01/12/2026. The elective test builds on that class: it adds elective areas, saves one for the
 * batch, then saves and reads back a timetable keyed to that elective.
 */
namespace AcademicsTests;

public class TimetableTests
{
    /// <summary>A class with a 3-period day, a Monday timetable by Teacher T (periods 1 and 2), room 101 from 01/12/2026.</summary>
    static (Class C, int Dept) ClassWithTimetable()
    {
        int dept = Site.Department("MBA");
        var teacher = Site.Employee(dept, name: "Teacher T");
        var c = Site.NewClass(dept, 2025);
        // Period times are stored per course, not per branch or semester.
        Site.Sql("INSERT INTO periodtimes VALUES (@c, 1, '9:00 AM', '9:50 AM'), (@c, 2, '9:50 AM', '10:40 AM'), (@c, 3, '11:00 AM', '11:50 AM')", ("@c", c.Course));
        Site.Period(c, 1, 1, c.Subject1, teacher.Id);
        Site.Period(c, 1, 2, c.Subject2, teacher.Id);
        // This row supplies the start date and room that the report prints, 01/12/2026 and 101.
        Site.Sql("INSERT INTO timetableselection (CourseId, BranchId, SemesterId, SectionId, WEF, RoomNo) VALUES (@c, @b, @s, 1, '2026-12-01', '101')",
            ("@c", c.Course), ("@b", c.Branch), ("@s", c.Semester));
        return (c, dept);
    }

    [Fact]
    public async Task AClassTimetableShowsItsSubjectsFacultyAndRoom()
    {
        const string Page = "Academics_timetable_report";
        var (c, dept) = ClassWithTimetable();
        var site = new Site();
        await site.Login(Site.Employee(dept).Code, "pw");
        // The page defines a script object named after its class, the same name the Ajax calls
        // pass as type.
        Assert.Contains("var Academics_timetable_report = {", await site.Get("/Academics/timetable_report.aspx"));

        // The grid shows subject codes in spans, and each subject also gets a legend row with
        // code, name and faculty.
        string timetable = await site.AjaxText(Page, "ShowTimeTable", c.Course, c.Branch, c.Semester, 1, "B.Tech", "CSE", "I Sem", true);
        Assert.Contains(">CS101</span>", timetable);
        Assert.Contains(">MA101</span>", timetable);
        Assert.Contains("01/12/2026", timetable);
        Assert.Contains("101", timetable);
        Assert.Contains("<td align='left' class='cellBorder'>CS101</td><td align='left' class='cellBorder'>Programming</td><td align='left' class='cellBorder'>Teacher T</td>", timetable);
        Assert.Contains($"<option value='{c.Branch}'>CSE</option>", await site.AjaxText(Page, "FillBranches", c.Course));
        Assert.Contains(">CS101</span>", await site.AjaxText(Page, "ShowCourseTimeTables", c.Course, "B.Tech", -1));
    }

    [Fact]
    public async Task ElectivesSavedForABatchAreTheOnesItsTimetableOffersAndItsTimetableIsSaved()
    {
        var (c, dept) = ClassWithTimetable();
        // Two elective areas, but only Finance gets a subject (FM1) in this class and only Finance
        // is saved for the batch.
        int finance = Site.Id("INSERT INTO electiveareas (ElectiveArea) VALUES ('Finance')"), marketing = Site.Id("INSERT INTO electiveareas (ElectiveArea) VALUES ('Marketing')");
        int fm = Site.Id("INSERT INTO subjects (SubjectCode, SubjectName, ElectiveId, CourseId, BranchId, SemesterId) VALUES ('FM1', 'Finance', @e, @c, @b, @s)",
            ("@e", finance), ("@c", c.Course), ("@b", c.Branch), ("@s", c.Semester));
        var site = new Site();
        await site.Login(Site.Employee(dept).Code, "pw");
        Assert.Contains("<select id='ddlBatch'", (await site.Ajax("Academics_mbabatchelectives", "FillBatches", c.Course))[0].GetString());
        Assert.Contains($"<input type='checkbox' value='{finance}'>", await site.AjaxText("Academics_mbabatchelectives", "FillElectives"));
        // Arguments are course, batch, semester, the chosen elective ids and branch.
        Assert.Equal("Electives saved successfully", await site.AjaxText("Academics_mbabatchelectives", "SaveElectives", c.Course, 2025, c.Semester, new[] { finance }, c.Branch));
        Assert.Equal(finance, (await site.Ajax("Academics_mbabatchelectives", "GetElectives", c.Course, 2025, c.Semester, c.Branch))[0].GetInt32());

        // FillBatchElectives offers only the areas saved for that batch, so Marketing is absent.
        string electives = await site.AjaxText("Academics_mbaspetimetable", "FillBatchElectives", c.Course, c.Semester, 2025, c.Branch);
        Assert.Contains($"<option value='{finance}'>Finance</option>", electives);
        Assert.DoesNotContain("Marketing", electives);
        Assert.Contains($"title='2025'", (await site.Ajax("Academics_mbaspetimetable", "FillSemesters", c.Course))[0].GetString());

        // Rows end with "|" and cells with "~"; the first row, two "-Common-" cells and the FM1
        // subject id, comes back as the Mon row Common, Common, FM1.
        Assert.Equal("Timetable saved successfully", await site.AjaxText("Academics_mbaspetimetable", "SaveTimeTable", 0, c.Course, c.Branch, c.Semester,
            $"-Common-~-Common-~{fm}~|-Select-~-Select-~-Select-~|", finance, 1));
        string timetable = await site.AjaxText("Academics_mbaspetimetable", "ShowTimeTable", c.Course, c.Branch, c.Semester, 1, finance, true, true);
        Assert.Contains("<tr><td>Mon</td><td>Common</td><td>Common</td><td>FM1</td></tr>", timetable);
        // Once a timetable exists for the elective, the view offers Update.
        Assert.Contains("value='Update'", timetable);
        // Saving Marketing replaces the batch's electives instead of adding to them, so Finance
        // drops out of the list.
        Assert.Equal("Electives saved successfully", await site.AjaxText("Academics_mbabatchelectives", "SaveElectives", c.Course, 2025, c.Semester, new[] { marketing }, c.Branch));
        Assert.DoesNotContain("Finance", await site.AjaxText("Academics_mbaspetimetable", "FillBatchElectives", c.Course, c.Semester, 2025, c.Branch));
    }
}
