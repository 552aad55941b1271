/*
 * Checks the page that login returns. Staff see the circulars of their own department, and
 * students see circulars whose StaffCode is their roll number. A wrong password shows a message
 * and opens no session. An attachment link appears only when the file exists in the site's
 * Circulars folder. Circulars are inserted straight into the table before login.
 */
namespace AcademicsTests;

public class LoginAndCircularsTests
{
    [Fact]
    public async Task StaffLoginLandsOnTheCircularsOfTheirDepartment()
    {
        int dept = Site.Department("Mechanical"), other = Site.Department("Civil");
        var staff = Site.Employee(dept);
        // One circular belongs to the staff member's department and one to another. The apostrophe
        // is doubled for the SQL literal.
        Site.Sql("INSERT INTO circulars (CDate, Circular_Subject, Circular_Description, CFrom, DepartmentId) VALUES ('2026-03-05', 'Exam schedule', 'It''s out', 'Principal', @d), ('2026-03-06', 'Other dept', '', 'HOD', @o)",
            ("@d", dept), ("@o", other));

        string page = await new Site().Login(staff.Code, "pw");

        Assert.Contains("id='tblCirculars'", page);
        // The date is shown as dd/MM/yyyy.
        Assert.Contains("<td align='left'>05/03/2026</td>", page);
        // The description becomes the subject cell's title, with the apostrophe encoded as &#39;.
        Assert.Contains("title='It&#39;s out'>Exam schedule</td>", page);
        Assert.Contains("<td align='left'>Principal</td>", page);
        Assert.DoesNotContain("Other dept", page);
    }

    [Fact]
    public async Task StudentLoginUsesTheStaffCodePath()
    {
        var student = Site.Student();
        // The circular is addressed through StaffCode set to the student's roll number.
        Site.Sql("INSERT INTO circulars (CDate, Circular_Subject, CFrom, StaffCode) VALUES ('2026-04-01', 'Fee reminder', 'Office', @c)", ("@c", student.RollNo));

        string page = await new Site().Login(student.RollNo, "pw");

        Assert.Contains("Fee reminder", page);
    }

    [Fact]
    public async Task WrongPasswordShowsAMessageAndOpensNoSession()
    {
        var staff = Site.Employee(Site.Department("Physics"));
        var site = new Site();

        string page = await site.Login(staff.Code, "wrong");

        Assert.Contains("Invalid code or password", page);
        // The test expects Get on the circulars page to throw HttpRequestException, so the failed
        // login left no usable session.
        await Assert.ThrowsAsync<HttpRequestException>(() => site.Get("/Academics/rptcircular.aspx"));
    }

    [Fact]
    public async Task NoCircularsForADepartmentWithoutAny()
    {
        var staff = Site.Employee(Site.Department("Chemistry"));

        string page = await new Site().Login(staff.Code, "pw");

        Assert.Contains("No circulars", page);
    }

    [Fact]
    public async Task DownloadLinkOnlyWhenTheAttachmentFileExists()
    {
        int dept = Site.Department("EEE");
        var staff = Site.Employee(dept);
        // LAST_INSERT_ID returns the new circular's id, and the expected file name is built from
        // it.
        int withFile = Convert.ToInt32(Site.Scalar("INSERT INTO circulars (CDate, Circular_Subject, CFrom, FileExtension, DepartmentId) VALUES ('2026-05-01', 'With file', 'Office', '.pdf', @d); SELECT LAST_INSERT_ID();", ("@d", dept)));
        int noFile = Convert.ToInt32(Site.Scalar("INSERT INTO circulars (CDate, Circular_Subject, CFrom, FileExtension, DepartmentId) VALUES ('2026-05-02', 'Missing file', 'Office', '.pdf', @d); SELECT LAST_INSERT_ID();", ("@d", dept)));
        // The folder comes from ACADEMICS_SITE_DIR, or the fixed default path when that variable
        // is unset.
        string folder = Path.Combine(Environment.GetEnvironmentVariable("ACADEMICS_SITE_DIR") ?? "/var/www/academics", "Circulars");
        Directory.CreateDirectory(folder);
        // The file is named CR, then the circular id, then its FileExtension. Only the first
        // circular gets a file on disk.
        File.WriteAllText(Path.Combine(folder, $"CR{withFile}.pdf"), "pdf");

        string page = await new Site().Login(staff.Code, "pw");

        // The link uses a backslash between Circulars and the file name.
        Assert.Contains($"Circulars\\CR{withFile}.pdf", page);
        Assert.DoesNotContain($"CR{noFile}.pdf", page);
    }
}
