/*
 * Runs the class-wide report pages over the two-Monday fixture and checks each student's counts.
 * The standard report gives held and attended per subject, while the JNTU layout gives totals
 * only. Filters for hostellers, sections and excluded 'O' subjects are checked as well, along with
 * the general report and the shortage range reports. Direct SQL changes student and subject rows
 * between calls to move Bina into or out of a filter, so the order of steps within a test matters.
 */
namespace AcademicsTests;

/// <summary>Over the class of AttendanceReportTests: Anil attended CS101 3 of 4, MA101 1 of 2 (66.67 %); Bina all 6.</summary>
public class ClassAttendanceTests
{
    /// <summary>
    /// Ajax class names passed to AjaxText for the class report and the shortage report.
    /// </summary>
    const string Report = "Academics_rptstudentsattendance", Shortage = "Academics_shortage_attendance";

    [Fact]
    public async Task TheClassReportComesInTheStandardAndJntuFormatsAndForHostellers()
    {
        var (c, site, anil, bina) = await AttendanceReportTests.ClassWithTwoMondays();
        // Only Bina becomes a hosteller.
        Site.Sql("UPDATE students SET Hosteller = 1 WHERE RollNo = @r", ("@r", bina));
        // Class keys and section, the date range, display names, an empty string, then the JNTU,
        // hostellers-only and exclude-others flags; section defaults to 1.
        object[] Args(bool jntu, bool hostellers, bool excludeOthers, int section = 1) =>
            new object[] { c.Course, c.Branch, c.Semester, section, "01/12/2026", "31/12/2026", "B.Tech", "CSE", "I Sem", "", jntu, hostellers, excludeOthers };

        string standard = await site.AjaxText(Report, "ShowAllAttendance", Args(false, false, false));
        // The standard layout writes attended/held per subject, then the total and its percentage:
        // 3/4, 1/2, 4/6, 66.67.
        Assert.Contains($"{anil}</td><td class='cellBorder' align='left'>Anil</td><td class='cellBorder'>3/4</td><td class='cellBorder'>1/2</td><td class='cellBorder'>4/6</td><td class='cellBorder'>66.67</td>", standard);
        string jntu = await site.AjaxText(Report, "ShowAllAttendance", Args(true, false, false));
        // The JNTU layout gives only the totals, held 6 and attended 4.
        Assert.Contains($"Anil</td><td class='cellBorder'>6</td><td class='cellBorder'>4</td><td class='cellBorder'>66.67</td>", jntu);
        Assert.Contains(bina, jntu);
        // Both layouts keep Bina and drop Anil when limited to hostellers.
        foreach (var hostellers in new[] { Args(false, true, false), Args(true, true, false) })
        {
            string html = await site.AjaxText(Report, "ShowAllAttendance", hostellers);
            Assert.Contains(bina, html);
            Assert.DoesNotContain(anil, html);
        }
        // After the hosteller checks, Bina moves to section 2, which the heading names Section B.
        Site.Sql("UPDATE students SET SectionId = 2 WHERE RollNo = @r", ("@r", bina));
        string sectionB = await site.AjaxText(Report, "ShowAllAttendance", Args(false, false, false, 2));
        Assert.Contains("I Sem, Section B</td>", sectionB);
        Assert.Contains($"{bina}</td><td class='cellBorder' align='left'>Bina</td>", sectionB);
        Assert.DoesNotContain(anil, sectionB);

        // Once MA101 has type 'O' and others are excluded, its 1/2 drops out and CS101's 3/4
        // becomes the total, 75.00.
        Site.Sql("UPDATE subjects SET SubjectType = 'O' WHERE SubjectId = @s", ("@s", c.Subject2));
        string withoutOthers = await site.AjaxText(Report, "ShowAllAttendance", Args(false, false, true));
        Assert.Contains("Anil</td><td class='cellBorder'>3/4</td><td class='cellBorder'>3/4</td><td class='cellBorder'>75.00</td>", withoutOthers);
        // The single-student report with its flag set still shows CS101 at 3 of 4.
        Assert.Contains("<td class='cellBorder' align='left'>CS101</td><td class='cellBorder'>4</td><td class='cellBorder'>3</td><td class='cellBorder'>75.00</td>",
            await site.AjaxText(Report, "ShowAttendanceOfStudent", anil, "01/12/2026", "31/12/2026", true));
    }

    [Fact]
    public async Task TheGeneralReportGivesEachStudentsTotal()
    {
        var (c, site, anil, _) = await AttendanceReportTests.ClassWithTwoMondays();
        // The general report gives each student only the total attended/held and its percentage.
        string report = await site.AjaxText("Academics_rptgenerralattendance", "ShowReport", c.Course, c.Branch, c.Semester, 1, "01/12/2026", "31/12/2026");
        Assert.Contains($"<td class='cellBorder' align='left'>{anil}</td><td class='cellBorder' align='left'>Anil</td><td class='cellBorder' align='center'>4/6</td><td class='cellBorder' align='center'>66.67</td>", report);
        // November has no marks, so the rows read 0/0.
        Assert.Contains("<td class='cellBorder' align='center'>0/0</td>",
            await site.AjaxText("Academics_rptgenerralattendance", "ShowReport", c.Course, c.Branch, c.Semester, 1, "01/11/2026", "30/11/2026"));
    }

    [Fact]
    public async Task TheShortageReportListsTheStudentsInThePercentageRange()
    {
        var (c, site, anil, bina) = await AttendanceReportTests.ClassWithTwoMondays();
        Assert.Contains("Academics_shortage_attendance.ShowShortageAttendanceNew(", await site.Get("/Academics/shortage_attendance.aspx"));
        // Class keys and section, the lower bound, display names, a flag, the upper bound, an
        // optional date range (empty for all dates) and a last flag.
        object[] Args(double from, double to, string fromDate, string toDate) =>
            new object[] { c.Course, c.Branch, c.Semester, 1, from, "B.Tech", "CSE", "I Sem", true, to, fromDate, toDate, false };

        // Anil's 66.67 falls in 0 to 70, and Bina's 100 does not.
        string low = await site.AjaxText(Shortage, "ShowShortageAttendanceNew", Args(0, 70, "", ""));
        Assert.Contains($"<td align='left' class='cellBorder'>{anil}</td><td align='left' class='cellBorder'>Anil</td><td class='cellBorder' align='center'>3/4</td>", low);
        Assert.DoesNotContain(bina, low);
        // 90 to 100 keeps only Bina.
        string high = await site.AjaxText(Shortage, "ShowShortageAttendanceNew", Args(90, 100, "", ""));
        Assert.Contains(bina, high);
        Assert.DoesNotContain(anil, high);
        Assert.Contains(anil, await site.AjaxText(Shortage, "ShowShortageAttendanceNew", Args(60, 70, "01/12/2026", "10/12/2026")));   // 07/12 alone: 2 of 3

        // ShowShortageAttendance takes a single threshold as a string and lists Anil under 70.
        Assert.Contains("Anil", await site.AjaxText(Shortage, "ShowShortageAttendance", c.Course, c.Branch, c.Semester, 1, "70", "B.Tech", "CSE", "I Sem", true));
        // This method separates attended and held with a backslash; the C# literal "4\\6" holds
        // one backslash.
        Assert.Contains("<td class='cellBorder' nowrap='nowrap'>4\\6</td><td class='cellBorder'>66.67</td>",
            await site.AjaxText(Shortage, "ShowShortageAttendanceNew_BeforeElectiveUpdate", c.Course, c.Branch, c.Semester, 1, 0, "B.Tech", "CSE", "I Sem", true, 70, "", ""));
    }
}
