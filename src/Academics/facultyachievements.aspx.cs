/*
 * Records and lists faculty achievements through methods called from browser script via the Ajax
 * library. On first load it puts AchievementsOnLoad on the master body and, for LevelId "1", binds
 * a department dropdown whose change calls FillEmployees('E'); LoadEmployees then supplies an
 * employee select for a department. SaveAchievement, FillAchievements and DeleteAchievement read
 * and write records through CAPAdminDAL, falling back to the session UserId when no usable
 * employee is given.
 */
using System;
using System.Data;
using System.Web;
using Ajax;
using NsCAPDAL;
using System.Text;
using System.Web.UI.HtmlControls;

public partial class Academics_facultyachievements : System.Web.UI.Page
{
    private CAPAdminDAL objAdmin;

    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_facultyachievements));

        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            body.Attributes.Add("onload", "AchievementsOnLoad()");
            // Only LevelId "1" gets departments; for any other level the dropdown is left unbound.
            if(Session["LevelId"] != null && Session["LevelId"].ToString()=="1")
            {
                objAdmin = new CAPAdminDAL();
                ddlDepartment.DataTextField = "DepartmentName";
                ddlDepartment.DataValueField = "DepartmentId";
                ddlDepartment.DataSource = objAdmin.GetDepartments(0);
                ddlDepartment.DataBind();
                // Inserted after DataBind, since binding replaces the item list; the -1 value
                // marks that no department is chosen.
                ddlDepartment.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Select Department", "-1"));
                ddlDepartment.Attributes.Add("onchange", "FillEmployees('E')");
            }
        }
    }

    /// <summary>
    /// EmployeeId is replaced by the session UserId when it is 0 or the caller's LevelId is not
    /// "1": a LevelId "2" user who sends 57 saves under their own UserId. The session is checked
    /// only when that replacement is needed. doa is converted by General.DateConversion before the
    /// call, and the DAL's result string is returned as is.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string SaveAchievement(int SerialNo, string Description, int EmployeeId,string doa)
    {
        if (EmployeeId == 0 || Convert.ToString(System.Web.HttpContext.Current.Session["LevelId"]) != "1")
        {
            if (System.Web.HttpContext.Current.Session["UserId"] != null)
                EmployeeId = (int)System.Web.HttpContext.Current.Session["UserId"];
            else
                return "Sorry, your session has expired";
        }
        objAdmin = new CAPAdminDAL();
        doa = General.DateConversion(doa);
        return objAdmin.InsertUpdateFacultyAchievement(SerialNo, EmployeeId, Description,doa);
    }

    /// <summary>
    /// Yields a table, an empty string when the employee has no achievements, or an expired-session
    /// span; an employeeId of 0 means the session user. AllowEdit and AllowDelete only switch the
    /// link spans between display block and none; both links are written in every row, each with
    /// its SerialNo.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string FillAchievements(bool AllowEdit, bool AllowDelete, int employeeId)
    {
        StringBuilder result = new StringBuilder();
        if (System.Web.HttpContext.Current.Session["UserId"] != null)
        {
            if (employeeId == 0)
                employeeId = (int)System.Web.HttpContext.Current.Session["UserId"];
            objAdmin = new CAPAdminDAL();
            DataTable dt = objAdmin.GetFacultyAchievements(employeeId);
            int rCount = dt.Rows.Count;
            if (rCount > 0)
            {
                result.Append("<table width='95%' class='popupTable' cellspacing='0' id='tblachievements'>");
                result.Append("<tr class='gvHeaderStyle'>");
                result.Append("<td align='center' >S.L.No</td>");
                result.Append("<td align='left'>Achievement</td>");
                result.Append("<td align='left'>Date</td>");
                result.Append("<td></td><td></td>");
                result.Append("</tr>");
                for (int i = 0; i < rCount; i++)
                {
                    DataRow dr = dt.Rows[i];
                    result.Append("<tr>");
                    // Displayed numbers come from the loop index, 1 to rCount, not from SerialNo.
                    result.Append("<td align='center'>" + Convert.ToString(i + 1) + "</td>");
                    result.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["AchievementDescription"].ToString()) + "</td>");
                    result.Append("<td align='left'>" + dr["achievedate"].ToString() + "</td>");
                    result.Append("<td><span style='display:" + ((AllowEdit) ? "block" : "none") + "' class='spanLink' onclick='OnAchievementsEditClick(this," + dr["SerialNo"].ToString() + ")'>Edit</span></td>");
                    result.Append("<td><span style='display:" + ((AllowDelete) ? "block" : "none") + "' onclick='OnAchievementDeleteClick(" + dr["SerialNo"].ToString() + ")' class='spanLink'>Delete</span></td></tr>");
                }
                result.Append("</table>");
            }
        }
        else
            result.Append("<span class='subMainHead'>Sorry, your session has expired</span>");
        return result.ToString();
    }

    /// <summary>
    /// Reads no session. controlid becomes the select's id, and the first option uses -1 like the
    /// department placeholder; 'T' is passed to GetEmployeeList as given.
    /// </summary>
    [AjaxMethod]
    public string LoadEmployees(int departmentId,string controlid)
    {
        CAPEmpDAL objEmps =new CAPEmpDAL ();
        StringBuilder result = new StringBuilder();
        DataTable dt = objEmps.GetEmployeeList(departmentId, 'T');
        result.Append("<select id='" + controlid + "'><option value='-1'>Select Employee</option>");
        foreach (DataRow dr in dt.Rows)
        {
            result.Append("<option value='" + dr["EmployeeId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</option>");
        }
        result.Append("</select>");
        return result.ToString();
    }

    /// <summary>
    /// LevelId "1" sends 0 as the second DAL argument; anyone else sends their own UserId, so
    /// UserId 57 gives DeleteFacultyAchievement(SerialNo, 57).
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string DeleteAchievement(int SerialNo)
    {
        if (Session["UserId"] == null)
            return "Sorry, your session has expired";
        objAdmin = new CAPAdminDAL();
        return objAdmin.DeleteFacultyAchievement(SerialNo, Convert.ToString(Session["LevelId"]) == "1" ? 0 : (int)Session["UserId"]);
    }
}
