using System;

/// <summary>
/// Course / branch / semester / batch picker (rows of a table) for reports of past batches. The lists
/// of every course come with the page; the page's script reads them through _ctlcourse, _ctlbranch,
/// _ctlsemester and _ctlbatch, and BranchOnChange / SemesterOnChange run when those change.
/// </summary>
public partial class CourseBatchControl : System.Web.UI.UserControl
{
    public string BranchOnChange { get; set; }
    public string SemesterOnChange { get; set; }

    protected string CourseOptions = "";
    protected string CourseLists = "{}";

    protected void Page_Load(object sender, EventArgs e)
    {
        CourseBranchSemester.LoadCourses(false, ds => new
        {
            Branches = CourseBranchSemester.Pairs(ds.Tables[0], "BranchId", "BranchName"),
            Semesters = CourseBranchSemester.Pairs(ds.Tables[1], "SemesterId", "SemesterName"),
            Batches = CourseBranchSemester.Pairs(ds.Tables[2], "Batch", "Batch")
        }, out CourseOptions, out CourseLists);
    }
}
