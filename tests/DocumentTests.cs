/*
 * Exercises the document and file pages. Enquiry certificates and estimation letters are built
 * from a student's fee rows, resource uploads are written under the site directory, attachments
 * are handed back to the opener window, and barcode sheets come back as PDF. StudentWithFees seeds
 * a course with three years, fees for two of them and one student. The tests check the replies,
 * the rows the pages record and the files found under SiteDir, so the test host must see the
 * site's own directory.
 */
namespace AcademicsTests;

public class DocumentTests
{
    /// <summary>
    /// The site's root on disk, read from ACADEMICS_SITE_DIR with a fallback, used to look for
    /// uploaded files.
    /// </summary>
    internal static readonly string SiteDir = Environment.GetEnvironmentVariable("ACADEMICS_SITE_DIR") ?? "/var/www/academics";
    const string Certificate = "Academics_enquirycertificate";

    /// <summary>A student (father Ramesh D'Souza) in the II Year of a 4-year course whose year's fees are 35000 tuition and 5000.50 special.</summary>
    static (Class C, (int Id, string RollNo) Student, int Dept) StudentWithFees()
    {
        int dept = Site.Department("ECE");
        var c = Site.NewClass(dept, 2025);
        // Three years for the course; the semester is tied to II Year, so the fee rows of I Year
        // are expected to stay out of the certificate.
        int year1 = Site.Id("INSERT INTO courseyears (CourseId, YearName) VALUES (@c, 'I Year')", ("@c", c.Course));
        int year2 = Site.Id("INSERT INTO courseyears (CourseId, YearName) VALUES (@c, 'II Year')", ("@c", c.Course));
        Site.Id("INSERT INTO courseyears (CourseId, YearName) VALUES (@c, 'III Year')", ("@c", c.Course));
        Site.Sql("UPDATE semesters SET YearId = @y WHERE SemesterId = @s", ("@y", year2), ("@s", c.Semester));
        // II Year fees total 35000 + 5000.50 = 40000.50, and I Year's single fee serves only as
        // the row that must not appear.
        Site.Sql("INSERT INTO fees VALUES (@c, @y, 'Tuition Fee', 35000), (@c, @y, 'Special Fee', 5000.50), (@c, @y1, 'Admission Fee', 100)", ("@c", c.Course), ("@y", year2), ("@y1", year1));
        var student = Site.Student("Anil", c);
        // Gender M gives Mr. and S/o, the apostrophe tests encoding, and the Convener seat type
        // and batch 2025 show up in the estimation letter.
        Site.Sql("UPDATE students SET FatherName = 'Ramesh D''Souza', Gender = 'M', SeatType = 'Convener', Batch = 2025 WHERE StudentId = @s", ("@s", student.Id));
        return (c, student, dept);
    }

    [Fact]
    public async Task AnEnquiryCertificateListsTheChosenFeesAndIsRecordedAsIssued()
    {
        var (c, student, dept) = StudentWithFees();
        var site = new Site();
        // The clerk's name is expected later in the certificate's issue record.
        await site.Login(Site.Employee(dept, name: "Clerk C").Code, "pw");
        Assert.DoesNotContain("ControlFreak", await site.Get("/Academics/enquirycertificate.aspx?rtype=EQ"));

        string fees = await site.AjaxText(Certificate, "ShowStudentFees", student.RollNo, "EQ");
        // The student table carries the gender in its title and the student id in its name;
        // ShowCertificate receives both back.
        Assert.Contains($"id='tblStudent' title='M' name='{student.Id}'>", fees);
        Assert.Contains("<td>Tuition Fee</td><td align='right'>35000.00</td>", fees);
        Assert.Contains("<td align='left'>Ramesh D&#39;Souza</td>", fees);
        Assert.DoesNotContain("Admission Fee", fees);
        // Details are name, father, year, course, branch and academic year, then the chosen fee
        // names with their amounts, the gender and the student id.
        string certificate = await site.AjaxText(Certificate, "ShowCertificate", new[] { "Anil", "Ramesh", "II Year", "B.Tech", "CSE", "2026-2027" },
            new[] { "Tuition Fee", "Special Fee" }, new[] { "35000.00", "5000.50" }, "M", new[] { student.Id });
        Assert.Contains("This is to certify that Mr. Anil S/o Ramesh is studying II Year B.Tech with CSE in our college.", certificate);
        // 35000.00 + 5000.50 = 40000.50.
        Assert.Contains("<b>TOTAL</b></td><td align='right'>40000.50</td>", certificate);
        Assert.Contains("<b>Principal, CET</b>", certificate);
        // Issuing a certificate records it, so the next lookup lists the issue date and the clerk
        // who issued it.
        Assert.Contains("Enquiry Certificate issued on following date(s)", await site.AjaxText(Certificate, "ShowStudentFees", student.RollNo, "EQ"));
        Assert.Contains("Clerk C", await site.AjaxText(Certificate, "ShowStudentFees", student.RollNo, "EQ"));

        Assert.Contains("Invalid rollnumber !", await site.AjaxText(Certificate, "ShowStudentFees", "NOSUCHROLL", "EQ"));
        // Without a login the certificate is refused with the short code SE.
        Assert.Equal("SE", await new Site().AjaxText(Certificate, "ShowCertificate", new[] { "A", "B", "C", "D", "", "E" }, new[] { "F" }, new[] { "1" }, "M", new[] { student.Id }));
    }

    [Fact]
    public async Task AnEstimationLetterTotalsTheYearsAndGivesTheTotalInWords()
    {
        var (c, student, dept) = StudentWithFees();
        var site = new Site();
        await site.Login(Site.Employee(dept).Code, "pw");
        string fees = await site.AjaxText(Certificate, "ShowStudentFees", student.RollNo, "EL");
        // Years run from the student's II Year to the last one, III Year.
        Assert.Contains("<td align='left'>II Year</td><td align='left'>III Year</td></tr>", fees);
        Assert.DoesNotContain("I Year</td><td align='left'>II Year", fees);

        // Each amount string holds one value per listed year joined by ~: tuition
        // 35000.00+35000.00 and special 5000.50+0, total 75000.50.
        string letter = await site.AjaxText(Certificate, "PrintEstimationLetter", new[] { "II Year", "III Year" }, new[] { "Tuition Fee", "Special Fee" },
            new[] { "35000.00~35000.00", "5000.50~0" }, student.RollNo, new[] { student.Id });
        // The letter uses the father's full name, encoded, with the year, course, branch and seat
        // type.
        Assert.Contains("Mr.&nbsp;Anil&nbsp;S/O&nbsp;&nbsp;Ramesh D&#39;Souza was studying in II Year&nbsp;B.Tech course  in CSE branch&nbsp;through Convener quota admission.", letter);
        Assert.Contains("course period is 2025 - 2029.", letter);
        Assert.Contains("<td align='right' class='cellBorder'><b>75000.50</td>", letter);
        // 75000.50 is spelled out as seventy-five thousand with fifty paise.
        Assert.Contains("Rupees seventy-five thousand and fifty paise only", letter);
    }

    [Fact]
    public async Task AResourceIsUploadedUnderItsFolderAndATitleMayNotLeaveIt()
    {
        var (c, _, dept) = StudentWithFees();
        var site = new Site();
        var teacher = Site.Employee(dept);
        await site.Login(teacher.Code, "pw");
        string path = $"/Academics/uploadresources.aspx?ResourceType=3&CourseId={c.Course}&BranchId={c.Branch}&SemId={c.Semester}";
        // The title includes the course id to stay unique, since the stored file is named from it.
        string title = "Notes" + c.Course;
        var fields = new Dictionary<string, string> { ["ctl00$CapPlaceHolder$txtResTitle"] = title, ["ctl00$CapPlaceHolder$rbtResFileType"] = "rbtFile", ["ctl00$CapPlaceHolder$upload"] = "Upload" };

        // PostFile is given the freshly loaded page to post back against, with the form fields and
        // a file; a .pdf is stored under Resources as title_id.pdf.
        string done = await (await site.PostFile(path, await site.Get(path), fields, "ctl00$CapPlaceHolder$fileUploader", "unit1.pdf", "pdf")).Content.ReadAsStringAsync();
        Assert.Contains("Uploaded Successfully.", done);
        int id = Convert.ToInt32(Site.Scalar("SELECT ResourceId FROM resources WHERE Title = @t", ("@t", title)));
        Assert.True(File.Exists(Path.Combine(SiteDir, "Resources", $"{title}_{id}.pdf")));

        // As a video, the .flv is stored under db/flv by resource id, with an xml file under
        // db/xml that names it.
        fields["ctl00$CapPlaceHolder$rbtResFileType"] = "rbtVideo";
        string video = await (await site.PostFile(path, await site.Get(path), fields, "ctl00$CapPlaceHolder$fileUploader", "talk.flv", "flv")).Content.ReadAsStringAsync();
        Assert.Contains("( Note : you can upload files with extensions .flv </strong>)", video);
        // MAX picks the video row, the newer of the two with this title.
        int videoId = Convert.ToInt32(Site.Scalar("SELECT MAX(ResourceId) FROM resources WHERE Title = @t", ("@t", title)));
        Assert.True(File.Exists(Path.Combine(SiteDir, "db", "flv", $"{videoId}.flv")));
        Assert.Contains($"{videoId}.flv", File.ReadAllText(Path.Combine(SiteDir, "db", "xml", $"{videoId}.xml")));

        fields["ctl00$CapPlaceHolder$rbtResFileType"] = "rbtFile";
        // A .txt file is refused and adds no row, so the count stays 2.
        Assert.Contains("Only .doc and .pdf files (.flv for a video) can be uploaded.", await (await site.PostFile(path, await site.Get(path), fields, "ctl00$CapPlaceHolder$fileUploader", "notes.txt", "x")).Content.ReadAsStringAsync());
        Assert.Equal(2L, Site.Scalar("SELECT COUNT(*) FROM resources WHERE Title = @t", ("@t", title)));
        // A title with .. in it is refused.
        fields["ctl00$CapPlaceHolder$txtResTitle"] = "../../escape";
        Assert.Contains("Invalid resource title", await (await site.PostFile(path, await site.Get(path), fields, "ctl00$CapPlaceHolder$fileUploader", "x.pdf", "x")).Content.ReadAsStringAsync());
        // Without a login the page shows the login form instead.
        Assert.Contains("id=\"txtUserCode\"", await new Site().Get(path));

        // For a faculty course: under the file's own name in its folder, recorded with the uploader.
        string forCourse = $"/Academics/uploadresources.aspx?facultycourseid={c.Course}";
        fields["ctl00$CapPlaceHolder$txtResTitle"] = "Syllabus";
        await site.PostFile(forCourse, await site.Get(forCourse), fields, "ctl00$CapPlaceHolder$fileUploader", "syllabus.pdf", "pdf");
        // For a faculty course the file keeps its own name, under Content and the course id.
        Assert.True(File.Exists(Path.Combine(SiteDir, "Academics", "ResourceFiles", "Content", c.Course.ToString(), "syllabus.pdf")));
        // The row records the uploading teacher in ModifiedBy, with ResourceType 1.
        Assert.Equal(teacher.Id, Convert.ToInt32(Site.Scalar("SELECT ModifiedBy FROM cap_facultyresources WHERE FacultyCourseId = @c AND URL = 'syllabus.pdf' AND ResourceType = 1", ("@c", c.Course))));
        // Uploading the same name again is refused.
        Assert.Contains("File with same name already exists.", await (await site.PostFile(forCourse, await site.Get(forCourse), fields, "ctl00$CapPlaceHolder$fileUploader", "syllabus.pdf", "pdf")).Content.ReadAsStringAsync());
        string outside = "/Academics/uploadresources.aspx?facultycourseid=../../x";
        // The extension rule holds for course uploads too, and nothing is written.
        Assert.Contains("Only .doc and .pdf files (.flv for a video) can be uploaded.", await (await site.PostFile(forCourse, await site.Get(forCourse), fields, "ctl00$CapPlaceHolder$fileUploader", "syllabus.txt", "x")).Content.ReadAsStringAsync());
        Assert.False(File.Exists(Path.Combine(SiteDir, "Academics", "ResourceFiles", "Content", c.Course.ToString(), "syllabus.txt")));
        // A course id carrying path parts is refused.
        Assert.Contains("Invalid course.", await (await site.PostFile(outside, await site.Get(outside), fields, "ctl00$CapPlaceHolder$fileUploader", "x.pdf", "x")).Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task FilesAreAttachedAndHandedToTheOpener()
    {
        var site = new Site();
        await site.Login(Site.Employee(Site.Department("Office")).Code, "pw");
        string page = await site.Get("/Academics/SaveFile.aspx");
        // A GUID keeps the name unique in the shared attachment folder.
        string name = $"letter{Guid.NewGuid():N}.txt";
        // The reply is a script that passes the name to displayAttachments on the opener window,
        // and the file stays in tmpAttachments.
        string done = await (await site.PostFile("/Academics/SaveFile.aspx", page, new() { ["btnUpload"] = "Upload" }, "fileupload1", name, "text")).Content.ReadAsStringAsync();
        Assert.Contains($"window.opener.displayAttachments('{name}')", done);
        Assert.True(File.Exists(Path.Combine(SiteDir, "tmpAttachments", name)));
        // Posting Upload with no file asks for one.
        Assert.Contains("Please select any file to upload", await site.PostBack("/Academics/SaveFile.aspx", page, new() { ["btnUpload"] = "Upload" }));
        // Another user opening the page leaves the attachment waiting for its opener.
        var other = new Site();
        await other.Login(Site.Employee(Site.Department("Office")).Code, "pw");
        await other.Get("/Academics/SaveFile.aspx");
        Assert.True(File.Exists(Path.Combine(SiteDir, "tmpAttachments", name)));
        // A page of the server's own kind is not attached.
        string pageName = $"notes{Guid.NewGuid():N}.aspx";
        // A name ending in .aspx is refused and not saved.
        Assert.Contains("Files of this type cannot be attached", await (await site.PostFile("/Academics/SaveFile.aspx", page, new() { ["btnUpload"] = "Upload" }, "fileupload1", pageName, "text")).Content.ReadAsStringAsync());
        Assert.False(File.Exists(Path.Combine(SiteDir, "tmpAttachments", pageName)));
    }

    [Fact]
    public async Task BarcodesOfAClassAndOfProductsDownloadAsPdf()
    {
        var (c, student, dept) = StudentWithFees();
        var site = new Site();
        var staff = Site.Employee(dept);
        int other = Site.Department("Stores");
        await site.Login(staff.Code, "pw");
        Assert.Contains("Marks Report", await site.Get("/Academics/marks_report.aspx"));
        string page = await site.Get("/Academics/GenerateStudentBarcode.aspx");
        // rbtStd picks the student sheet for the chosen course; the department and staff fields
        // are sent with every post.
        var fields = new Dictionary<string, string> { ["ctl00$CapPlaceHolder$rbtPeople"] = "rbtStd", ["ctl00$CapPlaceHolder$drpCourse"] = c.Course.ToString(),
            ["ctl00$CapPlaceHolder$ddlDepartment"] = "0", ["ctl00$CapPlaceHolder$rbtStaff"] = "rbtAll" };
        // Posting back with __EVENTTARGET set to the course list makes the page fill the branch
        // list, and this reply is the form that the later posts use.
        var branches = await site.PostBack("/Academics/GenerateStudentBarcode.aspx", page, new(fields) { ["__EVENTTARGET"] = "ctl00$CapPlaceHolder$drpCourse" });
        Assert.Contains($"value=\"{c.Branch}\">CSE</option>", branches);
        fields["ctl00$CapPlaceHolder$drpBranch"] = c.Branch.ToString();
        fields["ctl00$CapPlaceHolder$drpSemester"] = c.Semester.ToString();

        foreach (var button in new[] { ("ctl00$CapPlaceHolder$Button1", "Barcodes"), ("ctl00$CapPlaceHolder$btnproducts", "Product codes") })
        {
            // Each button is posted as multipart with a placeholder file, and each reply must
            // begin with the PDF signature %PDF.
            var response = await site.PostFile("/Academics/GenerateStudentBarcode.aspx", branches, new(fields) { [button.Item1] = button.Item2 }, "unused", "none.txt", "");
            byte[] pdf = await response.Content.ReadAsByteArrayAsync();
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
        }
        // All staff of all departments: the sheet's barcodes carry their codes as text in the PDF's compressed streams.
        var sheet = await site.PostFile("/Academics/GenerateStudentBarcode.aspx", branches, new(fields) { ["ctl00$CapPlaceHolder$rbtPeople"] = "rbtEmp", ["ctl00$CapPlaceHolder$Button1"] = "Barcodes" }, "unused", "none.txt", "");
        byte[] staffPdf = await sheet.Content.ReadAsByteArrayAsync();
        // Latin1 maps each byte to one char, so the match indexes found in raw are byte offsets
        // into staffPdf.
        string raw = System.Text.Encoding.Latin1.GetString(staffPdf), text = "";
        // The look-behind skips the "stream" inside "endstream"; each stream's data runs from
        // after its line break up to the next endstream, and streams that are not zlib data throw
        // InvalidDataException and are skipped.
        foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(raw, "(?<!end)stream\r?\n"))
            try { text += new StreamReader(new System.IO.Compression.ZLibStream(new MemoryStream(staffPdf, m.Index + m.Length, raw.IndexOf("endstream", m.Index) - m.Index - m.Length), System.IO.Compression.CompressionMode.Decompress)).ReadToEnd(); }
            catch (InvalidDataException) { }
        // Text shown in a PDF content stream is written as a literal string in parentheses.
        Assert.Contains($"({staff.Code})", text);
        // A code that a barcode cannot hold (typed with a dash from a word processor): the error is shown, no PDF is sent.
        int odd = Site.Employee(other).Id;
        // U+2013 is an en dash, which the barcode cannot encode.
        Site.Sql("UPDATE employees SET EmployeeCode = @c WHERE EmployeeId = @e", ("@c", "S\u2013" + odd), ("@e", odd));
        var failed = await site.PostFile("/Academics/GenerateStudentBarcode.aspx", branches, new(fields) { ["ctl00$CapPlaceHolder$rbtPeople"] = "rbtEmp",
            ["ctl00$CapPlaceHolder$ddlDepartment"] = other.ToString(), ["ctl00$CapPlaceHolder$Button1"] = "Barcodes" }, "unused", "none.txt", "");
        // The row is deleted before the assertion, so a failing check does not leave it in place
        // to break later staff sheets.
        Site.Sql("DELETE FROM employees WHERE EmployeeId = @e", ("@e", odd));
        Assert.Contains("illegal characters", await failed.Content.ReadAsStringAsync());
        // GetAllAttendence answers with JSON null for this class.
        Assert.Equal(System.Text.Json.JsonValueKind.Null, (await site.Ajax("Academics_GenerateStudentBarcode", "GetAllAttendence", c.Course, c.Branch, c.Semester, 1, "B.Tech", "CSE")).ValueKind);
    }
}
