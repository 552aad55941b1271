/*
 * Exercises the Academics record pages end to end against the running site: each test seeds its
 * own department, staff and students straight into the database through Site's static helpers,
 * logs in over HTTP, then calls the pages' Ajax methods and checks the HTML or messages they
 * return. Employee codes and roll numbers are unique per call, so tests can share one database.
 * Assertions match fragments with Contains, so other rows in the same output do not disturb them.
 * A levelId 1 login acts as administrator, and a fresh Site with no login stands for an expired
 * session.
 */
namespace AcademicsTests;

public class RecordsTests
{
    /// <summary>
    /// Returns a Site whose cookie jar holds a logged-in session for the given code; this works
    /// because Site.Employee gives every seeded employee the password "pw".
    /// </summary>
    static async Task<Site> LoggedIn(string code)
    {
        var site = new Site();
        await site.Login(code, "pw");
        return site;
    }

    [Fact]
    public async Task ProjectReviewReportShowsADepartmentsProjectsWithTheirReviews()
    {
        int dept = Site.Department("Mechanical");
        var guide = Site.Employee(dept, name: "Guide D'Souza");
        var student = Site.Student("Ravi");
        // The ampersand here and the apostrophe in the guide's name check that the report encodes
        // its output: & comes back as &amp; and D'Souza as D&#39;Souza.
        int project = Site.Id("INSERT INTO projects (ProjectName, GuideId) VALUES ('Heat & Mass Transfer', @g)", ("@g", guide.Id));
        Site.Sql("INSERT INTO projectmembers VALUES (@p, @s)", ("@p", project), ("@s", student.Id));
        Site.Sql("INSERT INTO projectreviews (ProjectId, EmployeeId, DOR, PercentageCompletion, Remarks) VALUES (@p, @g, '2026-10-01', 30, 'On track')", ("@p", project), ("@g", guide.Id));
        // A project guided from another department, which FillProjects for this department has to
        // leave out.
        Site.Id("INSERT INTO projects (ProjectName, GuideId) VALUES ('Elsewhere', @g)", ("@g", Site.Employee(Site.Department("Other")).Id));
        // Logs in as a level 1 employee of the same department as the guide.
        var site = await LoggedIn(Site.Employee(dept, levelId: 1).Code);

        Assert.Contains($"<option value=\"{dept}\">Mechanical</option>", await site.Get("/Academics/projreviewreport.aspx"));
        Assert.Contains($"<option value='{guide.Id}'>Guide D&#39;Souza</option>", await site.AjaxText("Academics_projreviewreport", "FillFaculties", dept));
        string projects = await site.AjaxText("Academics_projreviewreport", "FillProjects", dept);
        Assert.Contains("<td align='left'>Heat &amp; Mass Transfer</td><td align='left'>Ravi</td>", projects);
        Assert.Contains("Guide D&#39;Souza</td><td align='left'><a href='#' class='spanLink' onclick='viewReview(", projects);
        // The review date stored as 2026-10-01 is shown as dd/MM/yyyy, 01/10/2026.
        Assert.Contains("<td align='left'>01/10/2026</td><td align='left' style='height:20px'>On track</td>", projects);
        Assert.DoesNotContain("Elsewhere", projects);

        // The option's path is built from the project id, the guide id and the stored
        // FileExtension under ProjectReviews, so the test sets the extension and writes a file at
        // exactly that path.
        Site.Sql("UPDATE projects SET FileExtension = '.pdf' WHERE ProjectId = @p", ("@p", project));
        Directory.CreateDirectory(Path.Combine(DocumentTests.SiteDir, "ProjectReviews"));
        File.WriteAllText(Path.Combine(DocumentTests.SiteDir, "ProjectReviews", $"Project_{project}_{guide.Id}.pdf"), "pdf");
        Assert.Contains($"<option value='../ProjectReviews/Project_{project}_{guide.Id}.pdf'>Heat &amp; Mass Transfer</option>", await site.AjaxText("Academics_projreviewreport", "FillGuideProjects", guide.Id));
    }

    [Fact]
    public async Task StaffKeepTheirAchievementsAndAnAdministratorThoseOfOthers()
    {
        const string Page = "Academics_facultyachievements";
        int dept = Site.Department("Civil");
        var teacher = Site.Employee(dept, name: "Teacher T");
        var site = await LoggedIn(teacher.Code);
        // Serial 0 asks for a new row; with a staff login and employee argument 0 the row is
        // stored under the caller, which the next query relies on.
        Assert.Equal("Achievement saved successfully", await site.AjaxText(Page, "SaveAchievement", 0, "Best paper", 0, "02/11/2026"));
        int serial = Convert.ToInt32(Site.Scalar("SELECT SerialNo FROM facultyachievements WHERE EmployeeId = @e", ("@e", teacher.Id)));
        // Saving with an existing serial updates that row; the unpadded date 3/11/2026 is accepted
        // and shown as 03/11/2026, and <IEEE> comes back as &lt;IEEE&gt;.
        Assert.Equal("Achievement updated successfully", await site.AjaxText(Page, "SaveAchievement", serial, "Best paper award <IEEE>", 0, "3/11/2026"));
        Assert.Contains("<td align='left'>Best paper award &lt;IEEE&gt;</td><td align='left'>03/11/2026</td>", await site.AjaxText(Page, "FillAchievements", true, true, 0));

        // Another teacher neither changes, deletes nor adds to them.
        var colleague = await LoggedIn(Site.Employee(dept).Code);
        Assert.Equal("Sorry, the achievement could not be updated", await colleague.AjaxText(Page, "SaveAchievement", serial, "Changed", teacher.Id, "3/11/2026"));
        Assert.Equal("Sorry, the achievement could not be deleted", await colleague.AjaxText(Page, "DeleteAchievement", serial));
        // The colleague passes the teacher's id, yet the new row shows only in the colleague's own
        // list, so for a staff login the employee argument does not choose the owner.
        await colleague.AjaxText(Page, "SaveAchievement", 0, "His own", teacher.Id, "3/11/2026");
        Assert.DoesNotContain("His own", await site.AjaxText(Page, "FillAchievements", true, true, 0));
        Assert.Contains("His own", await colleague.AjaxText(Page, "FillAchievements", true, true, 0));

        // A level 1 login of the same department can list its staff and can save and delete
        // achievements for them.
        var admin = await LoggedIn(Site.Employee(dept, levelId: 1).Code);
        Assert.Contains($"<option value='{teacher.Id}'>Teacher T</option>", await admin.AjaxText(Page, "LoadEmployees", dept, "ddlEmployee"));
        await admin.AjaxText(Page, "SaveAchievement", 0, "Patent", teacher.Id, "04/11/2026");
        Assert.Contains("Patent", await site.AjaxText(Page, "FillAchievements", true, true, 0));
        Assert.Equal("Achievement deleted successfully", await admin.AjaxText(Page, "DeleteAchievement", serial));
        // Passing teacher.Id as the last argument lets the administrator list another employee's
        // achievements; 0 lists the caller's own.
        Assert.DoesNotContain("Best paper", await admin.AjaxText(Page, "FillAchievements", true, true, teacher.Id));

        // With no session, saving, listing and deleting all answer with the session message.
        Assert.Equal("Sorry, your session has expired", await new Site().AjaxText(Page, "SaveAchievement", 0, "x", 0, "02/11/2026"));
        Assert.Contains("Sorry, your session has expired", await new Site().AjaxText(Page, "FillAchievements", true, true, 0));
        Assert.Equal("Sorry, your session has expired", await new Site().AjaxText(Page, "DeleteAchievement", serial));
    }

    [Fact]
    public async Task StudentAchievementsAreKeptByRollNumber()
    {
        const string Page = "Academics_student_achievements";
        var student = Site.Student();
        var site = await LoggedIn(Site.Employee(Site.Department("EEE")).Code);
        // Student achievements are looked up by roll number, not by id; an unknown roll gets
        // "Invalid roll number" from both saving and listing.
        Assert.Contains("No achievements", await site.AjaxText(Page, "getAchievements", student.RollNo, true, true));
        // The serial travels as a string here, with "0" meaning a new row.
        Assert.Equal("Achievement saved successfully", await site.AjaxText(Page, "SaveUpdateAchievement", "0", student.RollNo, "04/11/2026", "Won quiz"));
        int serial = Convert.ToInt32(Site.Scalar("SELECT SerialNo FROM studentachievements WHERE StudentId = @s", ("@s", student.Id)));
        Assert.Equal("Achievement updated successfully", await site.AjaxText(Page, "SaveUpdateAchievement", serial.ToString(), student.RollNo, "05/11/2026", "Won state quiz <first>"));
        // Each row carries its serial in the name attribute and a running number that starts at 1.
        Assert.Contains($"<tr name='{serial}'><td>1</td><td align='left'>05/11/2026</td><td align='left'>Won state quiz &lt;first&gt;</td>", await site.AjaxText(Page, "getAchievements", student.RollNo, true, true));
        Assert.Equal("Achievement deleted successfully", await site.AjaxText(Page, "deleteAchievement", serial.ToString()));
        Assert.Contains("No achievements", await site.AjaxText(Page, "getAchievements", student.RollNo, true, true));
        Assert.Equal("Invalid roll number", await site.AjaxText(Page, "SaveUpdateAchievement", "0", "NOSUCHROLL", "04/11/2026", "x"));
        Assert.Contains("Invalid roll number", await site.AjaxText(Page, "getAchievements", "NOSUCHROLL", true, true));
    }

    [Fact]
    public async Task ComplaintsAreRecordedActedOnAndRemoved()
    {
        const string Page = "Academics_DesciplinaryAction";
        var student = Site.Student("Kiran");
        var admin = Site.Employee(Site.Department("Discipline"), levelId: 1);
        // Grants the admin a permission row for the value 5 with three flags set and two clear;
        // GetPermissions 5 echoes the five flags in that order, and 6, which has no row, gives an
        // empty string.
        Site.Sql("INSERT INTO userpermissions VALUES (@u, 5, 1, 1, 1, 0, 0)", ("@u", admin.Id));
        var site = await LoggedIn(admin.Code);
        Assert.Equal("True,True,True,False,False", await site.AjaxText(Page, "GetPermissions", 5));
        Assert.Equal("", await site.AjaxText(Page, "GetPermissions", 6));

        Assert.Contains("No Complaints against this  Student", await site.AjaxText(Page, "getComplaints", true, student.RollNo, true, true));
        // saveComplaint returns the new complaint's id as text, which later calls parse.
        string id = await site.AjaxText(Page, "saveComplaint", "Late to class", "05/11/2026", "Warden", student.RollNo, true);
        Assert.Equal("Action saved successfully", await site.AjaxText(Page, "UpdtComplaintAction", int.Parse(id), "Warned"));
        string complaints = await site.AjaxText(Page, "getComplaints", true, student.RollNo, true, false);
        Assert.Contains("Name :Kiran", complaints);
        Assert.Contains("<td>05/11/2026</td><td>Warden</td><td>Late to class</td><td title='Warned'>Warned</td>", complaints);
        // With the delete flag clear, the listing shows no delete image and RemoveComplaint is
        // refused; a caller with no session cannot change the action either, so it stays Warned.
        Assert.DoesNotContain("deleteimage", complaints);
        Assert.Equal("Sorry, you are not allowed to do this", await site.AjaxText(Page, "RemoveComplaint", int.Parse(id)));
        Assert.Equal("Sorry, you are not allowed to do this", await new Site().AjaxText(Page, "UpdtComplaintAction", int.Parse(id), "Nothing"));
        Assert.Contains("Warned", await site.AjaxText(Page, "getComplaints", true, student.RollNo, true, false));
        // Setting AllowDelete on the stored row takes effect on the next call of the same session,
        // so permissions are read from the table at call time rather than fixed at login.
        Site.Sql("UPDATE userpermissions SET AllowDelete = 1 WHERE UserId = @u", ("@u", admin.Id));
        Assert.Equal("Complaint removed successfully", await site.AjaxText(Page, "RemoveComplaint", int.Parse(id)));
        Assert.Contains("No Complaints", await site.AjaxText(Page, "getComplaints", true, student.RollNo, true, true));

        // With false as the first argument the lookup goes by employee code instead of roll
        // number, so an unknown code gets the employee message.
        Assert.Contains("Wrong Employee Code entered", await site.AjaxText(Page, "getComplaints", false, "NOSUCHCODE", true, true));
        Assert.Equal("Wrong Roll number entered", await site.AjaxText(Page, "saveComplaint", "x", "05/11/2026", "y", "NOSUCHROLL", true));
    }

    [Fact]
    public async Task ADepartmentKeepsItsIndustrialTours()
    {
        const string Page = "Academics_industrailtour";
        int dept = Site.Department("Mech");
        var organizer = Site.Employee(dept, name: "Organizer O");
        var c = Site.NewClass(dept);
        var site = await LoggedIn(Site.Employee(dept, levelId: 1).Code);
        // FillBranchesAndSemesters returns an array of three HTML strings: branches, semesters
        // grouped under their course name, then the department's staff.
        var lists = (await site.Ajax(Page, "FillBranchesAndSemesters")).EnumerateArray().Select(e => e.GetString()).ToArray();
        Assert.Contains($"<option value='{c.Branch}' title='B.Tech'>CSE</option>", lists[0]);
        Assert.Contains($"<optgroup label='B.Tech'></optgroup><option value='{c.Semester}'>I Sem</option>", lists[1]);
        Assert.Contains($"<option value='{organizer.Id}'>Organizer O</option>", lists[2]);

        // Serial 0 adds a tour; passing the stored serial afterwards updates it in place.
        Assert.Equal("Tour saved successfully", await site.AjaxText(Page, "SaveIndustrailTour", 0, "BHEL", "Hyderabad", c.Semester, c.Branch, "06/11/2026", 2, organizer.Id));
        int serial = Convert.ToInt32(Site.Scalar("SELECT SerialNo FROM industrialtours WHERE DepartmentId = @d", ("@d", dept)));
        Assert.Equal("Tour updated successfully", await site.AjaxText(Page, "SaveIndustrailTour", serial, "L&T Unit 2", "Hyderabad", c.Semester, c.Branch, "07/11/2026", 3, organizer.Id));
        // The class column joins course, semester and branch names, and the & in the company name
        // is encoded.
        Assert.Contains("<td align='left'>B.Tech, I Sem, CSE</td><td align='left'>L&amp;T Unit 2</td><td align='left'>Hyderabad</td><td align='center'>07/11/2026</td><td align='center'>3</td>",
            await site.AjaxText(Page, "FillTours", true, true, true));
        // Without a session DeleteITour answers "SE" and leaves the tour in place, so the
        // logged-in delete that follows still finds it.
        Assert.Equal("SE", await new Site().AjaxText(Page, "DeleteITour", serial));
        Assert.Equal("Tour deleted successfully", await site.AjaxText(Page, "DeleteITour", serial));
        // Once the department has no tours, the listing has no tbltours table at all.
        Assert.DoesNotContain("tbltours", await site.AjaxText(Page, "FillTours", true, true, true));

        // FillTours and FillBranchesAndSemesters also answer "SE" without a session; the latter
        // puts it as the first element of its array.
        Assert.Equal("SE", await new Site().AjaxText(Page, "FillTours", true, true, true));
        Assert.Equal("SE", (await new Site().Ajax(Page, "FillBranchesAndSemesters"))[0].GetString());
    }
}
