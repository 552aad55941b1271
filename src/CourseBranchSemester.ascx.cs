using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using NsCAPDAL;

/// <summary>
/// Course / branch / semester / section picker (rows of a table). The lists of every course come with
/// the page, so choosing a course fills the others in the browser. The page's script reads them
/// through _ctlcourse, _ctlbranch, _ctlsemester and _ctlsection (set by GetCourseBranchControls); the
/// XxxMethods are the script run when a list changes.
/// </summary>
public partial class CourseBranchSemester : System.Web.UI.UserControl
{
    public string CourseMethods { get; set; }
    public string BranchMethods { get; set; }
    public string SemesterMethods { get; set; }
    public string SectionMethods { get; set; }
    public bool IsShowSection { get; set; }

    protected string CourseOptions = "";
    protected string CourseLists = "{}";

    protected void Page_Load(object sender, EventArgs e)
    {
        LoadCourses(true, ds =>
        {
            int sections = 1;
            foreach (DataRow dr in ds.Tables[3].Rows)
                sections = Math.Max(sections, Convert.ToInt32(dr["NoOfSections"]));
            return new { Branches = Pairs(ds.Tables[0], "BranchId", "BranchName"), Semesters = Pairs(ds.Tables[1], "SemesterId", "SemesterName", "Batch"), Sections = sections };
        }, out CourseOptions, out CourseLists);
    }

    /// <summary>The course options, and per course id as JSON what lists makes of its branches and semesters.</summary>
    internal static void LoadCourses(bool withSections, Func<DataSet, object> lists, out string courseOptions, out string courseLists)
    {
        CAPAdminDAL dal = new CAPAdminDAL();
        StringBuilder options = new StringBuilder("<option value='0'>-Select-</option>");
        Dictionary<string, object> all = new Dictionary<string, object>();
        foreach (DataRow course in dal.GetCourses(false)[0].Rows)
        {
            string courseId = course["CourseID"].ToString();
            options.Append("<option value='" + courseId + "'>" + HttpUtility.HtmlEncode(course["CourseName"].ToString()) + "</option>");
            all[courseId] = lists(dal.GetBranchesAndSemestersByCourseId(Convert.ToInt32(courseId), withSections));
        }
        courseOptions = options.ToString();
        courseLists = new JavaScriptSerializer().Serialize(all);
    }

    /// <summary>[value, text, ...] of a table's rows: the given columns.</summary>
    internal static List<object[]> Pairs(DataTable table, params string[] columns)
    {
        List<object[]> pairs = new List<object[]>();
        foreach (DataRow dr in table.Rows)
            pairs.Add(Array.ConvertAll(columns, column => dr[column]));
        return pairs;
    }
}
