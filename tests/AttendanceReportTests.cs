/*
 * Fills two Mondays of attendance through the online entry page and then checks the counts that
 * each report page computes from those stored marks. The reports cover a student's month, date
 * range and subjects, a class month filtered by category and scholarship, and one day's marks per
 * student. ClassWithTwoMondays is the shared fixture, also used by ClassAttendanceTests. It
 * returns the teacher's logged-in Site, so the reports run in the same session that entered the
 * marks.
 */
namespace AcademicsTests;

public class AttendanceReportTests
{
    /// <summary>
    /// A Monday class (periods 1 and 3 Subject1 "CS101", period 2 Subject2 "MA101") whose attendance of
    /// 07/12 and 14/12/2026 is entered through the online attendance page: Anil A,P,P then P,A,P; Bina all present.
    /// </summary>
    internal static async Task<(Class C, Site Site, string Anil, string Bina)> ClassWithTwoMondays()
    {
        var (c, teacher, anil, bina) = AttendanceEntryTests.MondayClass();
        var site = new Site();
        await site.Login(teacher.Code, "pw");
        string register = $"ATT_{c.Course}_{c.Branch}_{c.Semester}_1";
        // One save per date, marks grouped per student and closed by ~: Anil A,P,P then P,A,P,
        // Bina P in all six; each save must answer with an empty string, meaning success.
        foreach (var (date, marks) in new[] { ("07/12/2026", "A,P,P,~P,P,P,~"), ("14/12/2026", "P,A,P,~P,P,P,~") })
            Assert.Equal("", await site.AjaxText("AttendanceOnline", "SaveAttendance", register, "CS101,MA101,CS101,", $"{anil},{bina},", marks, date, c.Course, c.Semester, c.Branch, 1));
        return (c, site, anil, bina);
    }

    [Fact]
    public async Task AStudentsAttendanceIsCountedFromTheStoredMarks()
    {
        var (c, site, anil, _) = await ClassWithTwoMondays();
        // The student report page must emit its StudentAttendance script object before its methods
        // are called.
        Assert.Contains("var StudentAttendance = {", await site.Get("/Academics/StudentAttendance.aspx"));

        // The month goes as MMyyyy. CS101 is held twice a day, 4 in all; Anil attends period 3 on
        // 07/12 and periods 1 and 3 on 14/12, 3 of 4 = 75.00. MA101 is held 2 and attended 1 =
        // 50.00, and together 4 of 6 = 66.67.
        string month = await site.AjaxText("StudentAttendance", "ShowMonthlyAttendance", anil, "122026", true);
        Assert.Contains("<td>Held</td><td>4</td><td>2</td><td>6</td>", month);
        Assert.Contains("<td>Attend</td><td>3</td><td>1</td><td>4</td>", month);
        Assert.Contains("<td>75.00</td><td>50.00</td><td>66.67</td>", month);
        // The 14/12 row gives his marks in period order, then held 3 and attended 2 for that day.
        Assert.Contains("<td>14-12-2026</td><td style='color:Green'><b>P</b></td><td style='color:Red'><b>A</b></td><td style='color:Green'><b>P</b></td><td>3</td><td>2</td>", month);
        // Days without periods are listed too; the Sunday spans all three period columns.
        Assert.Contains("<td>13-12-2026</td><td style='color:Maroon' colspan='3'><b>Sunday</b></td>", month);

        // 01/12 to 10/12 covers only 07/12: held 2+1 = 3, attended 1 (period 3) + 1 (MA101) = 2.
        string period = await site.AjaxText("StudentAttendance", "ShowPeriodAttendance", anil, "01/12/2026", "10/12/2026", true);
        Assert.Contains("<td class='reportHeading2' >Held</td><td>2</td><td>1</td><td>3</td>", period);
        Assert.Contains("<td class='reportHeading2'>Attend</td><td>1</td><td>1</td><td>2</td>", period);

        // The same full-month counts, grouped by subject with a total row.
        string subjects = await site.AjaxText("StudentAttendance", "ShowAttendance", anil, "01/12/2026", "31/12/2026", false);
        Assert.Contains("<td class='cellBorder' align='left'>CS101</td><td class='cellBorder'>4</td><td class='cellBorder'>3</td><td class='cellBorder'>75.00</td>", subjects);
        Assert.Contains("<td class='cellBorder' align='left'>Total</td><td class='cellBorder'>6</td><td class='cellBorder'>4</td><td class='cellBorder'>66.67</td>", subjects);
    }

    [Fact]
    public async Task AStudentSeesOnlyTheirOwnAttendance()
    {
        var (c, _, anil, bina) = await ClassWithTwoMondays();
        var student = new Site();
        await student.Login(bina, "pw");
        // Bina asks for Anil's roll number, yet the report is headed with hers and shows her 6 of
        // 6.
        string subjects = await student.AjaxText("StudentAttendance", "ShowAttendance", anil, "01/12/2026", "31/12/2026", false);
        Assert.Contains("ATTENDANCE OF " + bina, subjects);
        Assert.Contains("<td class='cellBorder'>6</td><td class='cellBorder'>6</td><td class='cellBorder'>100.00</td>", subjects);
    }

    [Fact]
    public async Task AClassMonthIsReportedPerStudentCategoryAndScholarship()
    {
        var (c, site, anil, bina) = await ClassWithTwoMondays();
        // A random suffix keeps the caste name unique between runs; the name is read back for the
        // matches below.
        int caste = Site.Id("INSERT INTO castes (CasteName) VALUES (@n)", ("@n", "BC" + Guid.NewGuid().ToString("N")[..6]));
        string casteName = Site.Scalar("SELECT CasteName FROM castes WHERE CasteId = @c", ("@c", caste)).ToString();
        // Only Bina gets the caste and the scholarship flag, so each filter below separates her
        // from Anil.
        Site.Sql("UPDATE students SET CasteId = @c, Scholarship = 1 WHERE RollNo = @r", ("@c", caste), ("@r", bina));
        // Class keys and section, the month as MM-yyyy, display names, a flag, then the caste
        // filter ("-" for all) and the scholarship-only flag.
        object[] Args(string month, string category, bool scholarship) =>
            new object[] { c.Course, c.Branch, c.Semester, 1, month, "B.Tech", "CSE", "I Sem", "December", true, category, scholarship };

        Assert.Contains($"<option value=\"{caste}\">{casteName}</option>", await site.Get("/Academics/monthlyattendance.aspx"));
        string month = await site.AjaxText("Academics_monthlyattendance", "ShowMonthlyAttendance", Args("12-2026", "-", false));
        // The batch row lists periods held per subject, 4 and 2, and their total 6.
        Assert.Contains("<td colspan='2'>Batch-1</td><td style='width:20%' align='left'></td><td>4</td><td>2</td><td>6</td>", month);
        // Anil attended 3+1 = 4 of 6, 66.67.
        Assert.Contains($"<td align='left'>{anil}</td><td align='left'>Anil</td><td>3</td><td>1</td><td>4</td><td>66.67</td>", month);
        Assert.Contains($"<td align='left'>{bina}</td><td align='left'>Bina</td><td>4</td><td>2</td><td>6</td><td>100.00</td>", month);

        // Filtering by Bina's caste drops Anil.
        Assert.DoesNotContain(anil, await site.AjaxText("Academics_monthlyattendance", "ShowMonthlyAttendance", Args("12-2026", casteName, false)));
        // With scholarship only, the report over all months drops him too.
        Assert.DoesNotContain(anil, await site.AjaxText("Academics_monthlyattendance", "ShowAllAttendance", Args("", "-", true)));
        // November has no marks, so the month is reported empty.
        Assert.Contains("No attendance in this month/year", await site.AjaxText("Academics_monthlyattendance", "ShowMonthlyAttendance", Args("11-2026", "-", false)));
    }

    [Fact]
    public async Task ADaysAttendanceShowsEachStudentsMarks()
    {
        var (c, site, anil, bina) = await ClassWithTwoMondays();
        string day = await site.AjaxText("Academics_dayattendance", "ShowDayAttendanceReport", c.Course, c.Branch, c.Semester, 1, "14/12/2026", "B.Tech", "CSE", "I Sem");
        Assert.Contains("<td class='cellBorder' align='center'>CS101</td><td class='cellBorder' align='center'>MA101</td><td class='cellBorder' align='center'>CS101</td>", day);
        // Anil's absence in period 2 is the only cell of his row drawn in red.
        Assert.Contains($"<td  align='left' class='cellBorder'>{anil}</td><td  align='left' class='cellBorder'>Anil</td><td class='cellBorder' align='center'>P</td><td class='cellBorder' style='color:Red' align='center'>A</td><td class='cellBorder' align='center'>P</td>", day);
        // Bina's row is cut from her roll number to the first </tr> after it, so only her own
        // cells are checked for red.
        string binaRow = day.Substring(day.IndexOf(bina));
        Assert.DoesNotContain("style='color:Red'", binaRow.Substring(0, binaRow.IndexOf("</tr>")));

        // A lab period in which the two batches study different subjects: one heading cell, as each student has one.
        Site.Sql("UPDATE students SET LabBatch = 2 WHERE RollNo = @r", ("@r", bina));
        // One -Lab- period on 21/12 with Subject1 for batch 1 and Subject2 for batch 2, given as
        // subject, period and batch arrays.
        Assert.Equal("Attendance saved successfully", await site.AjaxText("Academics_onlinedayattendance", "InsertOnlineAttendance", $"ATT_{c.Course}_{c.Branch}_{c.Semester}_1",
            new[] { "Period1" }, new[] { "-Lab-" }, new[] { anil, bina }, new[] { "P", "A" }, c.Course, c.Branch, c.Semester, 1, "21/12/2026",
            new[] { c.Subject1, c.Subject2 }, new[] { 1, 1 }, new[] { 1, 2 }, new int[0], new string[0], new string[0], new[] { "0" }, new[] { "" }));
        day = await site.AjaxText("Academics_dayattendance", "ShowDayAttendanceReport", c.Course, c.Branch, c.Semester, 1, "21/12/2026", "B.Tech", "CSE", "I Sem");
        // The order of the two codes in the heading cell is not fixed, so the pattern accepts
        // either.
        Assert.Matches("<td class='cellBorder' align='center'>(CS101/MA101|MA101/CS101)</td>", day);
    }
}
