/*
 * Serves the project review report page. On first load it fills the department list. Ajax calls
 * then supply the faculty list for the chosen department, a faculty member's guided projects with
 * links to their documents, and a department-wide report. In that report, each project row is
 * followed by a nested table of its reviews.
 */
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
using NsStudents;

public partial class Academics_projreviewreport : System.Web.UI.Page
{
    /// <summary>
    /// Set only during the first, non-postback load. The Ajax methods below assign their own
    /// instance before use.
    /// </summary>
    CAPAdminDAL objAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_projreviewreport));
        if (!IsPostBack)
        {
            objAdmin = new CAPAdminDAL();
            DataTable dt = objAdmin.GetDepartments(0);
            DataRow dr = dt.NewRow();
            // The blank row is inserted at the top and then filled in, so "-Select-" with value 0
            // is the default choice.
            dt.Rows.InsertAt(dr, 0);
            dr["DepartmentId"] = 0;
            dr["DepartmentName"] = "-Select-";
            ddlDept.DataTextField = "DepartmentName";
            ddlDept.DataValueField = "DepartmentId";
            ddlDept.DataSource = dt;
            ddlDept.DataBind();
            // Changing the department calls the client function _fillFaculty, which is expected to
            // call FillFaculties.
            ddlDept.Attributes.Add("onchange", "_fillFaculty(this)");
        }
    }

    [AjaxMethod()]
    public string FillFaculties(int DeptId)
    {
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL _DAL = new CAPEmpDAL();
        // Employees of the given department filtered by the 'T' argument. Each becomes an option
        // valued by EmployeeId in a five-line list box whose change calls _fillProjects.
        DataTable dt = _DAL.GetEmployeeList(DeptId, 'T');
        sb.Append("<select id='ddlFaculty' style='width:75%' size='5' onchange='_fillProjects(this)'>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option value='" + dr["EmployeeId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }

    /// <summary>The guide's projects in a list, each with its document's link when the file exists.</summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string FillGuideProjects(int FacultyId)
    {
        StringBuilder sb = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        string msg = "";

        DataTable dt = objAdmin.GetProjectsByGuideId(FacultyId, out msg);
        // Any message set by the data layer replaces the whole list with that message.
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
                    // A project with no stored file extension gets an empty option value and so
                    // has no document link.
                    if (dr["fileextension"].ToString() != string.Empty)                   
                    {
                        // The file name joins project id, faculty id and extension; project 12,
                        // faculty 7 and ".pdf" give "Project_12_7.pdf".
                        link = "Project_" + dr["projectid"].ToString() + "_" + FacultyId + dr["fileextension"].ToString();
                        // The name is mapped to a physical path relative to the current request.
                        // Every "ajax" in that path is replaced with "ProjectReviews" to give the
                        // folder where the file is checked.
                        link = HttpContext.Current.Server.MapPath(link).Replace("ajax", "ProjectReviews");
                        if (!File.Exists(link))
                            link = string.Empty;
                        else link ="../ProjectReviews/Project_" + dr["ProjectId"].ToString() + "_" 
                                                + FacultyId + dr["FileExtension"].ToString();
                    }
                    sb.Append("<option value='"+ link +"'>" + HttpUtility.HtmlEncode(dr["ProjectName"].ToString()) + "</option>");
                }
                sb.Append("</select>");
                sb.Append("</td></tr>");
                // The download anchor starts hidden; the select's onchange handler _setLinkPath
                // receives the chosen option's link.
                sb.Append("<tr><td align='left'><a href='#' id='lnkDownLoad' class='spanLink' style='display:none' >Download</a></td></tr>");
            }
            else sb.Append("<span class='style24'>No projects...</span>");
        } else
            sb.Append("<span class='style24'>" + msg + "</span>");
        return sb.ToString();
    }

    /// <summary>
    /// CAPAdminDAL object to provide all database operations
    /// </summary>
    private CAPAdminDAL objDal = new CAPAdminDAL();
    /// <summary>
    /// Method to fill project list for project review
    /// </summary>
    /// <param name="deptId">int</param>
    /// <returns>string</returns>
    [Ajax.AjaxMethod()]
    public string FillProjects(int deptId)
    {
        NsStudents.clsReport objRep = new clsReport();
        // Only the first table of the returned set is read.
        DataSet ds = objRep.GetProjectReport(deptId, false);
        StringBuilder sbHtml = new StringBuilder();
        sbHtml.Append("<table align='center' width='95%'><tr class='ListHeadStyle' height='30px'><td align='left' style='width:10%'>S.N0</td><td align='left' style='width:60%'>Title</td>");
        sbHtml.Append("<td align='left' style='width:30%'>Team</td></tr>");

        string[] Colors;
        int counter = 0;
        if (ds != null)
        {
            DataTable dt = ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                Colors = new string[] { "#DDDDDD", "white" };

                foreach (DataRow dr in dt.Rows)
                {
                    // counter++ % 2 alternates the row colour: rows 0, 2, 4 are grey and rows 1, 3
                    // are white.
                    sbHtml.Append("<tr class='subHeading' style='height:20px;background-color:" + Colors[counter++ % 2] + "'><td align='left'>");
                    sbHtml.Append(HttpUtility.HtmlEncode(dr["SNo"].ToString()) + "</td>");
                    sbHtml.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td><td align='left'>" + HttpUtility.HtmlEncode(dr["ProjectMembers"].ToString()) + "</td></tr>");
                    sbHtml.Append("<tr style='background-color:white'><td colspan='3'>");
                    // Nests the project's review table in a full-width row under the project row,
                    // by calling the Ajax method directly on the server.
                    sbHtml.Append(FillProjectFaculty(Convert.ToInt32(dr["ProjectId"]), dr["Members"].ToString()));
                    sbHtml.Append("</td></tr>");
                }
            }
        }
        sbHtml.Append("</table>");

        return sbHtml.ToString();
    }

    /// <summary>
    /// Method to fill faculty list for project review
    /// </summary>
    /// <param name="projectId">int</param>
    /// <param name="Members">string</param>
    /// <returns>string</returns>
    [Ajax.AjaxMethod()]
    public string FillProjectFaculty(int projectId, string Members)
    {
        // The reviews are taken from the third table in the result.
        DataSet ds = objDal.GetProjectReviewReport(0, projectId);
        StringBuilder sbHtml = new StringBuilder();
        sbHtml.Append("<table align='center' width='95%'><tr class='ListHeadStyle' height='30px'><td align='left' style='width:30%'>Faculty</td><td align='left' style='width:10%'>Activity</td>");
        sbHtml.Append("<td align='left' style='width:10%'>Project Link</td><td align='left' style='width:10%'>Document</td>");
        sbHtml.Append("<td align='left' style='width:20%'>Posted On</td><td align='left' style='width:20%'>Comments</td></tr>");

        string[] Colors;
        int counter = 0;
        if (ds != null)
        {
            // The read assumes the set has at least three tables whenever it is not null.
            DataTable dt = ds.Tables[2];
            if (dt.Rows.Count > 0)
            {
                // The colour counter is local, so each project's review table starts with a grey
                // row.
                Colors = new string[] { "#DDDDDD", "white" };

                foreach (DataRow dr in dt.Rows)
                {
                    sbHtml.Append("<tr style='background-color:" + Colors[counter++ % 2] + "'><td align='left'>");
                    sbHtml.Append(HttpUtility.HtmlEncode(dr["Name"].ToString()) + "</td>");
                    // viewReview receives the review id, the project id and the reviewer's
                    // employee id.
                    sbHtml.Append("<td align='left'><a href='#' class='spanLink' onclick='viewReview(" + dr["ReviewId"].ToString() + ", " + projectId.ToString() + ", " + dr["EmployeeId"].ToString() + ")'>" + HttpUtility.HtmlEncode(dr["Activity"].ToString()) + "</a></td>");
                    sbHtml.Append("<td align='left'><a href='javascript:showDocument(\"" + EncodeLinkArgument(dr["ProjectLink"].ToString()) + "\")' class='spanLink'>View</a></td>");
                    sbHtml.Append("<td align='left'><a href='javascript:showDocument(\"" + EncodeLinkArgument(dr["DocumentLink"].ToString()) + "\")' class='spanLink'>View</a></td>");
                    sbHtml.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["PostedOn"].ToString()) + "</td>");
                    sbHtml.Append("<td align='left' style='height:20px'>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td></tr>");
                }
            }
        }
        sbHtml.Append("</table>");

        return sbHtml.ToString();
    }

    /// <summary>
    /// Encodes a value as a JavaScript string literal body inside a javascript: href attribute
    /// </summary>
    /// <param name="value">string</param>
    /// <returns>string</returns>
    private static string EncodeLinkArgument(string value)
    {
        return HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025"));
    }
}
