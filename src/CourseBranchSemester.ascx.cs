using System;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using NsCAPDAL;

/// <summary>
/// Course / branch / semester / section picker (rows of a table). Choosing a course posts back and
/// fills the other lists; the page's script reads them through _ctlcourse, _ctlbranch, _ctlsemester
/// and _ctlsection (set by GetCourseBranchControls) and is run when a list changes (XxxMethods).
/// </summary>
public partial class CourseBranchSemester : System.Web.UI.UserControl
{
    protected DropDownList ddlCourse, ddlBranch, ddlSemester, ddlSection;
    protected HtmlTableRow trSection;

    public string CourseMethods { get { return (string)ViewState["CourseMethods"]; } set { ViewState["CourseMethods"] = value; } }
    public string BranchMethods { get { return (string)ViewState["BranchMethods"]; } set { ViewState["BranchMethods"] = value; } }
    public string SemesterMethods { get { return (string)ViewState["SemesterMethods"]; } set { ViewState["SemesterMethods"] = value; } }
    public string SectionMethods { get { return (string)ViewState["SectionMethods"]; } set { ViewState["SectionMethods"] = value; } }
    public bool IsShowSection { get { return ViewState["IsShowSection"] != null && (bool)ViewState["IsShowSection"]; } set { ViewState["IsShowSection"] = value; } }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            ddlCourse.DataSource = new CAPAdminDAL().GetCourses(false)[0];
            ddlCourse.DataTextField = "CourseName";
            ddlCourse.DataValueField = "CourseID";
            ddlCourse.DataBind();
            ddlCourse.Items.Insert(0, new ListItem("-Select-", "0"));
            FillLists();
        }
    }

    protected void ddlCourse_SelectedIndexChanged(object sender, EventArgs e)
    {
        FillLists();
    }

    void FillLists()
    {
        ddlBranch.Items.Clear();
        ddlSemester.Items.Clear();
        ddlSection.Items.Clear();
        int courseId = Convert.ToInt32(ddlCourse.SelectedValue);
        if (courseId > 0)
        {
            DataSet ds = new CAPAdminDAL().GetBranchesAndSemestersByCourseId(courseId, true);
            foreach (DataRow dr in ds.Tables[0].Rows)
                ddlBranch.Items.Add(new ListItem(dr["BranchName"].ToString(), dr["BranchId"].ToString()));
            foreach (DataRow dr in ds.Tables[1].Rows)
                ddlSemester.Items.Add(new ListItem(dr["SemesterName"].ToString(), dr["SemesterId"].ToString()));
            int sections = 1;
            foreach (DataRow dr in ds.Tables[3].Rows)
                sections = Math.Max(sections, Convert.ToInt32(dr["NoOfSections"]));
            for (int s = 1; s <= sections; s++)
                ddlSection.Items.Add(new ListItem(General.GetSectionName(s), s.ToString()));
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        ddlCourse.Attributes["onchange"] = CourseMethods;
        ddlBranch.Attributes["onchange"] = BranchMethods;
        ddlSemester.Attributes["onchange"] = SemesterMethods;
        ddlSection.Attributes["onchange"] = SectionMethods;
        if (!IsShowSection)
            trSection.Style["display"] = "none";
    }
}
