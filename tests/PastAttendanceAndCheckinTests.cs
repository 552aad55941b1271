/*
 * Reuses the class from AttendanceReportTests.ClassWithTwoMondays, which returns a logged-in site
 * and the roll numbers of Anil and Bina. On that class it checks the batch attendance report and a
 * student's performance pages, current and old, against marks, achievements and papers seeded
 * through SQL. The check-in test builds its own class and raw check-in rows. It then checks that
 * each day shows the first and last time per student.
 */
namespace AcademicsTests;

/// <summary>Over the class of AttendanceReportTests: Anil attended CS101 3 of 4, MA101 1 of 2; Bina all 6.</summary>
public class PastAttendanceAndCheckinTests
{
    [Fact]
    public async Task ABatchsPastAttendanceIsCountedPerSubject()
    {
        var (c, site, anil, bina) = await AttendanceReportTests.ClassWithTwoMondays();
        const string Page = "Academics_rptpastattendance";
        // The arguments are course, branch, semester, batch year 2026, its label and 0. Anil's row
        // shows attended\held per subject: 3\4 and 1\2, totalling 4\6, so 4 / 6 = 66.67 percent.
        string report = await site.AjaxText(Page, "ShowBatchAttendance", c.Course, c.Branch, c.Semester, 2026, "BATCH 2026", 0);
        Assert.Contains($"<td class='cellBorder' align='left'>{anil}</td><td class='cellBorder' align='left'>Anil</td><td class='cellBorder'>3\\4</td><td class='cellBorder'>1\\2</td><td class='cellBorder'>4\\6</td><td class='cellBorder'>66.67</td>", report);
        Assert.Contains(bina, report);
        // With 2 as the last argument, Anil's row is left out.
        Assert.DoesNotContain(anil, await site.AjaxText(Page, "ShowBatchAttendance", c.Course, c.Branch, c.Semester, 2026, "BATCH 2026", 2));
        // A batch year with no students gives a message.
        Assert.Contains("No students of this batch", await site.AjaxText(Page, "ShowBatchAttendance", c.Course, c.Branch, c.Semester, 1990, "BATCH 1990", 0));
    }

    [Fact]
    public async Task AStudentsPresentPerformanceShowsAttendanceAchievementsMarksAndPapers()
    {
        var (c, site, anil, _) = await AttendanceReportTests.ClassWithTwoMondays();
        const string Page = "Academics_performance_present";
        // The angle brackets in the remark check that it is HTML-encoded on both pages.
        Site.Sql("INSERT INTO studentachievements (StudentId, DOA, Remarks) SELECT StudentId, '2026-11-04', 'Won quiz <inter-college>' FROM students WHERE RollNo = @r", ("@r", anil));
        // Six hex characters of a new Guid keep each run's exam name distinct.
        string exam = "Mid " + Guid.NewGuid().ToString("N")[..6];
        int examId = Site.Id("INSERT INTO exams (ExamName) VALUES (@n)", ("@n", exam));
        // Anil gets 18 in Subject1 and 250 in Subject2 for the new exam, plus one paper
        // presentation.
        Site.Sql("INSERT INTO exammarks SELECT StudentId, @e, @s1, 18 FROM students WHERE RollNo = @r; INSERT INTO exammarks SELECT StudentId, @e, @s2, 250 FROM students WHERE RollNo = @r;"
            + " INSERT INTO paperpresentations (StudentId, PresentationDate, Remarks) SELECT StudentId, '2026-11-20', 'Solar cells' FROM students WHERE RollNo = @r",
            ("@e", examId), ("@s1", c.Subject1), ("@s2", c.Subject2), ("@r", anil));

        string performance = await site.AjaxText(Page, "ShowPerformance", anil);
        // CS101 reads held 4, attended 3 and 3 / 4 = 75.00 percent.
        Assert.Contains("<td class='cellBorder' align='left'>CS101</td><td class='cellBorder'>4</td><td class='cellBorder'>3</td><td class='cellBorder'>75.00</td>", performance);
        Assert.Contains("<td align='left'>04/11/2026</td><td align='left'>Won quiz &lt;inter-college&gt;</td>", performance);
        // The exam row pairs the mark 18 with the grade A.
        Assert.Contains($"<tr><td class='cellBorder' align='left'>{exam}</td><td class='cellBorder'>18</td><td class='cellBorder'>A</td></tr>", performance);
        Assert.Contains("<td align='left'>20/11/2026</td><td align='left'>Solar cells</td>", performance);
        string old = await site.AjaxText(Page, "ShowPerformance_Old", anil);
        // The old page gives a Held row of 4 for CS101, 2 for MA101 and 6 in total.
        Assert.Contains("<td>Held</td><td>4</td><td>2</td><td>6</td>", old);
        // The doubled quote in the class attribute is part of the expected markup.
        Assert.Contains($"<tr><td class='reportHeading2'>{exam}</td><td  class='reportData2''>18</td><td  class='reportData2'>A</td></tr>", old);
        Assert.Contains("<td align='left'>20/11/2026</td><td align='left'>Solar cells</td>", old);
        Assert.Contains("<td align='left'>04/11/2026</td><td align='left'>Won quiz &lt;inter-college&gt;</td>", old);
        // Bina has no exam marks, so that section shows "No marks...".
        Assert.Contains("No marks...", await site.AjaxText(Page, "ShowPerformance", Site.Student("Bina", c).RollNo));
        Assert.Contains("Invalid roll number", await site.AjaxText(Page, "ShowPerformance", "NOSUCHROLL"));
        // The two pages answer an unknown roll number differently: "Invalid roll number" on the
        // current page, a database error on the old one.
        Assert.Contains("Sorry, database error", await site.AjaxText(Page, "ShowPerformance_Old", "NOSUCHROLL"));
    }

    [Fact]
    public async Task CheckInsShowTheFirstAndLastTimeOfEachDay()
    {
        int dept = Site.Department("ECE");
        var c = Site.NewClass(dept);
        var anil = Site.Student("Anil", c);
        var bina = Site.Student("Bina", c);
        // Deriving the device id from the student id keeps it distinct from other runs.
        string device = "D" + anil.Id;
        Site.Sql("UPDATE students SET DeviceId = @d WHERE StudentId = @s", ("@d", device), ("@s", anil.Id));
        // Anil checks in three times on 14 December and once on 15 December.
        Site.Sql("INSERT INTO studentcheckins VALUES (@d, '2026-12-14 08:55:00'), (@d, '2026-12-14 12:00:00'), (@d, '2026-12-14 16:10:00'), (@d, '2026-12-15 09:01:00')", ("@d", device));
        var site = new Site();
        await site.Login(Site.Employee(dept).Code, "pw");

        // The branch, semester, year, branch-name and semester-name arrays run in parallel. The
        // range runs from 14 to 16 December.
        string report = await site.AjaxText("Academics_rptstudentchckins", "ShowStudentsCheckIn", c.Course, new[] { c.Branch }, new[] { c.Semester }, new[] { 2026 },
            new[] { "CSE" }, new[] { "I Sem" }, 1, "14/12/2026", "16/12/2026", c.Branch, c.Semester);
        // Each date header spans two columns: the first and the last time.
        Assert.Contains("<td class='headcellBorder' colspan='2' align='center'>14/12/2026</td><td class='headcellBorder' colspan='2' align='center'>15/12/2026</td></tr>", report);
        // On 14 December, 08:55 and 16:10 are shown and 12:00 is dropped. On 15 December, the
        // single 09:01 check-in is the first time, and the last shows "-".
        Assert.Contains($"<td class='cellBorder'>{device}</td><td class='cellBorder'>Anil</td><td class='cellBorder' align='center'>08:55 AM</td><td class='cellBorder' align='center'>04:10 PM</td>"
            + "<td class='cellBorder' align='center'>09:01 AM</td><td class='cellBorder' align='center'>-</td>", report);
        // Bina has no device id, so her device cell is empty and her times show "-".
        Assert.Contains("<td class='cellBorder'></td><td class='cellBorder'>Bina</td><td class='cellBorder' align='center'>-</td>", report);
        // 16/12/2026 is inside the requested range yet gets no header column.
        Assert.DoesNotContain("16/12/2026</td>", report);
    }
}
