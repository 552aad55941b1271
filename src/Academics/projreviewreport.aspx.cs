using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Ajax;
using System.Text;
using NsCAPDAL;
using System.IO;

public partial class Academics_projreviewreport : System.Web.UI.Page
{
    CAPAdminDAL objAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_projreviewreport));
        if (!IsPostBack)
        {
            objAdmin = new CAPAdminDAL();
            DataTable dt = objAdmin.GetDepartments(0);
            DataRow dr = dt.NewRow();
            dt.Rows.InsertAt(dr, 0);
            dr["DepartmentId"] = 0;
            dr["DepartmentName"] = "-Select-";
            ddlDept.DataTextField = "DepartmentName";
            ddlDept.DataValueField = "DepartmentId";
            ddlDept.DataSource = dt;
            ddlDept.DataBind();
            ddlDept.Attributes.Add("onchange", "_fillFaculty(this)");
        }
    }

    [AjaxMethod()]
    public string FillFaculties(int DeptId)
    {
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL _DAL = new CAPEmpDAL();
        DataTable dt = _DAL.GetEmployeeList(DeptId, 'T');
        sb.Append("<select id='ddlFaculty' style='width:75%' size='5' onchange='_fillProjects(this)'>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option value='" + dr["EmployeeId"].ToString() + "'>" + dr["EmployeeName"].ToString() + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string FillProjects(int FacultyId)
    {
        StringBuilder sb = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        string msg = "";

        DataTable dt = objAdmin.GetProjectsByGuideId(FacultyId, ref msg);
        if (msg == "")
        {
            if (dt.Rows.Count > 0)
            {
                sb.Append("<table>");
                sb.Append("<tr><td align='left'>");
                sb.Append("<select id='ddlProject' onchange='_setLinkPath(this)'>" +
                                "<option value='0'>[ Select Project ]</option>");
                string link;
                foreach (DataRow dr in dt.Rows)
                {
                    link = string.Empty;
                    if (dr["fileextension"].ToString() != string.Empty)                   
                    {
                        link = "Project_" + dr["projectid"].ToString() + "_" + FacultyId + dr["fileextension"].ToString();
                        link = HttpContext.Current.Server.MapPath(link).Replace("ajax", "ProjectReviews");
                        if (!File.Exists(link))
                            link = string.Empty;
                        else link ="../ProjectReviews/Project_" + dr["ProjectId"].ToString() + "_" 
                                                + FacultyId + dr["FileExtension"].ToString();
                    }
                    sb.Append("<option value='"+ link +"'>" + dr["ProjectName"].ToString() + "</option>");
                }
                sb.Append("</select>");
                sb.Append("</td></tr>");
                sb.Append("<tr><td align='left'><a href='#' id='lnkDownLoad' class='spanLink' style='display:none' >Download</a></td></tr>");
            }
            else sb.Append("<span class='style24'>No projects...</span>");
        } else
            sb.Append("<span class='style24'>" + msg + "</span>");
        return sb.ToString();
    }
}
