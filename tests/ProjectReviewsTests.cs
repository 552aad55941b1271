/*
 * A guide session lists the guide's projects and reviews, then adds, updates and deletes a review.
 * All three go through InsertUpdateDeleteReview: its first argument is the review id, 0 for an
 * insert, and its last is the action letter I, U or D. Projects and other guides' reviews are
 * inserted directly. The tests check that a guide sees only their own projects and reviews, and
 * that a date not in dd/MM/yyyy comes back as an error.
 */
namespace AcademicsTests;

public class ProjectReviewsTests
{
    const string Page = "Academics_ProjectReviews";

    [Fact]
    public async Task GuideAddsEditsAndDeletesAReview()
    {
        var guide = Site.Employee(Site.Department("CSE"));
        // GuideId ties the project to this guide, and getProjects lists it.
        int project = Convert.ToInt32(Site.Scalar("INSERT INTO projects (ProjectName, GuideId) VALUES ('Robot arm', @g); SELECT LAST_INSERT_ID();", ("@g", guide.Id)));
        var site = new Site();
        await site.Login(guide.Code, "pw");
        string page = await site.Get("/Academics/ProjectReviews.aspx");
        // Loading the page calls getReviews and getProjects, and the page script declares an
        // object named after the page class.
        Assert.Contains("onload=\"getReviews();getProjects();\"", page);
        Assert.Contains("var Academics_ProjectReviews = {", page);

        Assert.Contains($"<option value='{project}'>Robot arm</option>", await site.AjaxText(Page, "getProjects"));
        // The arguments are review id 0, the project, a dd/MM/yyyy date, the percentage as a
        // string, the remarks and "I".
        Assert.Equal("Review saved successfully", await site.AjaxText(Page, "InsertUpdateDeleteReview", 0, project, "05/03/2026", "40", "Good start", "I"));
        // The review id is read back as the highest one for the project, as only one review
        // exists.
        int review = Convert.ToInt32(Site.Scalar("SELECT MAX(ReviewId) FROM projectreviews WHERE ProjectId = @p", ("@p", project)));
        Assert.Contains("<td>05/03/2026</td><td>40</td><td align='left'>Good start</td>", await site.AjaxText(Page, "getReviews"));

        // The update replaces the date, percentage and remarks of the row named by the review id.
        Assert.Equal("Review updated successfully", await site.AjaxText(Page, "InsertUpdateDeleteReview", review, project, "20/03/2026", "75", "Nearly there", "U"));
        string reviews = await site.AjaxText(Page, "getReviews");
        Assert.Contains("<td>20/03/2026</td><td>75</td><td align='left'>Nearly there</td>", reviews);
        Assert.DoesNotContain("Good start", reviews);

        // Deleting leaves the guide with no reviews, so the listing shows the no-data message.
        Assert.Equal("Review deleted successfully", await site.AjaxText(Page, "InsertUpdateDeleteReview", review, project, "20/03/2026", "75", "", "D"));
        Assert.Contains("No data found", await site.AjaxText(Page, "getReviews"));
    }

    [Fact]
    public async Task AGuideSeesOnlyTheirOwnProjectsAndReviews()
    {
        int dept = Site.Department("ECE");
        var guide = Site.Employee(dept);
        var other = Site.Employee(dept);
        // This project and its review belong to the other guide of the same department.
        int theirs = Convert.ToInt32(Site.Scalar("INSERT INTO projects (ProjectName, GuideId) VALUES ('Other project', @g); SELECT LAST_INSERT_ID();", ("@g", other.Id)));
        Site.Sql("INSERT INTO projectreviews (ProjectId, EmployeeId, DOR, PercentageCompletion, Remarks) VALUES (@p, @e, '2026-01-10', 10, 'x')", ("@p", theirs), ("@e", other.Id));
        var site = new Site();
        await site.Login(guide.Code, "pw");

        // With no project of their own, the guide gets an empty select element and nothing else.
        Assert.Equal("<select id='ddlProject'></select>", await site.AjaxText(Page, "getProjects"));
        Assert.Equal("<b style='color:green'>No data found</b>", await site.AjaxText(Page, "getReviews"));
    }

    [Fact]
    public async Task ADateNotInDayMonthYearFormComesBackAsAnError()
    {
        var guide = Site.Employee(Site.Department("IT"));
        var site = new Site();
        await site.Login(guide.Code, "pw");

        // A yyyy-MM-dd date is not read as dd/MM/yyyy, and the response carries the DateTime parse
        // error text.
        Assert.Contains("not recognized as a valid DateTime", await site.AjaxText(Page, "InsertUpdateDeleteReview", 0, 1, "2026-03-05", "40", "", "I"));
    }
}
