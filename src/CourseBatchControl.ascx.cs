using System;
using System.Data;
using System.Web.UI.WebControls;
using NsCAPDAL;

/// <summary>
/// Course / branch / semester / batch picker (rows of a table) for reports of past batches. Choosing a
/// course posts back and fills the other lists; the page's script reads them through _ctlcourse,
/// _ctlbranch, _ctlsemester and _ctlbatch, and BranchOnChange / SemesterOnChange run when those change.
/// </summary>
public partial class CourseBatchControl : System.Web.UI.UserControl
{
    protected DropDownList ddlCourse, ddlBranch, ddlSemester, ddlBatch;

    public string BranchOnChange { get { return (string)ViewState["BranchOnChange"]; } set { ViewState["BranchOnChange"] = value; } }
    public string SemesterOnChange { get { return (string)ViewState["SemesterOnChange"]; } set { ViewState["SemesterOnChange"] = value; } }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            ddlCourse.DataSource = new CAPAdminDAL().GetCourses(false)[0];
            ddlCourse.DataTextField = "CourseName";
            ddlCourse.DataValueField = "CourseID";
            ddlCourse.DataBind();
            ddlCourse.Items.Insert(0, new ListItem("-Select-", "0"));
        }
    }

    protected void ddlCourse_SelectedIndexChanged(object sender, EventArgs e)
    {
        ddlBranch.Items.Clear();
        ddlSemester.Items.Clear();
        ddlBatch.Items.Clear();
        int courseId = Convert.ToInt32(ddlCourse.SelectedValue);
        if (courseId > 0)
        {
            DataSet ds = new CAPAdminDAL().GetBranchesAndSemestersByCourseId(courseId);
            foreach (DataRow dr in ds.Tables[0].Rows)
                ddlBranch.Items.Add(new ListItem(dr["BranchName"].ToString(), dr["BranchId"].ToString()));
            foreach (DataRow dr in ds.Tables[1].Rows)
                ddlSemester.Items.Add(new ListItem(dr["SemesterName"].ToString(), dr["SemesterId"].ToString()));
            foreach (DataRow dr in ds.Tables[2].Rows)
                ddlBatch.Items.Add(dr["Batch"].ToString());
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        ddlBranch.Attributes["onchange"] = BranchOnChange;
        ddlSemester.Attributes["onchange"] = SemesterOnChange;
    }
}
