/*
 * Lists substitute-teaching requests sent to the logged-in faculty member and lets them accept
 * one, through two Ajax methods that client script calls. Page_Load only registers the page for
 * Ajax and, on first load, points the master body's onload at a client function; all data work
 * happens in later Ajax calls. showRequests reads UserId from session and builds an HTML table
 * with a rendered course dropdown per request. Each row not yet accepted gets a button that calls
 * the client acceptRequest with the request ID and the row index. The server acceptRequest then
 * records the acceptance for the session user.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using NsCAPDAL;
using System.Data;
using System.IO;
using Ajax;

public partial class Academics_AcceptRequest : System.Web.UI.Page
{
    /// <summary>
    /// Shared data-access field; each Ajax method assigns a fresh instance to it before use.
    /// </summary>
    CAPAdminDAL objAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the AjaxMethod members below stay callable
        // from client script.
        Utility.RegisterTypeForAjax(typeof(Academics_AcceptRequest));
        if (!IsPostBack)
        {
            #region Function DECLARATION
            // The body is looked up on the master page by ID; the null check keeps the page
            // working when the master has no such control.
            HtmlGenericControl body = (HtmlGenericControl)this.Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
            #endregion
        }
    }

    /// <summary>
    /// Read access to session state is what lets the Ajax call see LevelId and UserId.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string showRequests()
    {
        StringBuilder sbRequests = new StringBuilder();
        sbRequests.Append("<table id='tblRequests' cellpadding='2' cellspacing='0' class='popupTableSmall' >");
        // Only UserId is used below, but a missing LevelId also produces the session-expired row.
        if ((Session["LevelId"] != null) && (Session["UserId"] != null))
        {
            int employeeID = Convert.ToInt32(Session["UserId"].ToString());
            objAdmin = new CAPAdminDAL();
            // Each row is one request addressed to this employee and must supply every column read
            // in the loop.
            DataTable dt = objAdmin.showSubstituteRequests(employeeID);
            if (dt != null && dt.Rows.Count > 0)
            {
                sbRequests.Append("<tr><td class = 'gvHeaderStyleSmall' colspan = '8' >Substitute Requests Received from other Faculty Members.</td></tr>");
                sbRequests.Append("<tr class='gvHeaderStyleSmall'>");
                sbRequests.Append("<td>Sl.No</td>");
                sbRequests.Append("<td>Faculty</td>");
                sbRequests.Append("<td>Department</td>");
                sbRequests.Append("<td>Class</td>");
                sbRequests.Append("<td>Period</td>");
                sbRequests.Append("<td>Course</td>");
                sbRequests.Append("<td>Date</td>");
                sbRequests.Append("<td>Accept</td>");
                sbRequests.Append("</tr>");
                int index = 1;
                string details = "";
                string acceptStatus = "";
                foreach (DataRow dr in dt.Rows)
                {
                    // The server control is built only to be rendered to HTML. Its ID suffix
                    // equals index, the same number the row's accept button passes to
                    // acceptRequest.
                    DropDownList ddlsubject = new DropDownList();
                    ddlsubject.ID = "ddlsubject_" + index;
                    ddlsubject.DataTextField = "SubjectName";
                    ddlsubject.DataValueField = "SubjectId";
                    ddlsubject.DataSource = objAdmin.getSubjects(Convert.ToInt16(dr["SubjectId"]));
                    ddlsubject.DataBind();
                    ddlsubject.Style.Value = "width:auto";
                    // The "Select" item with value 0 is inserted after DataBind, because binding
                    // clears existing items. When PSID is empty, this item stays selected.
                    ddlsubject.Items.Insert(0, new ListItem("Select", "0"));
                    // PSID preselects a course that was already chosen. Setting SelectedValue to a
                    // value missing from the bound list throws.
                    if (dr["PSID"].ToString() != "")
                        ddlsubject.SelectedValue = dr["PSID"].ToString();
                    StringWriter stringWriter = new StringWriter();
                    HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
                    // The markup goes into stringWriter and is read back through
                    // htmlWriter.InnerWriter when the row is written.
                    ddlsubject.RenderControl(htmlWriter);
                    // The class label depends on whether a branch is present. For example, Course
                    // "BTech", Semester "3" and no branch give "BTech_3- " plus the section name;
                    // with Branch "CSE" it becomes "BTech_CSE_3- " plus the section name.
                    if (dr["Branch"].ToString().Equals(""))
                        details = dr["Course"].ToString() + "_" + dr["Semester"].ToString() + "- " + General.GetSectionName(Convert.ToInt16(dr["SectionName"]));
                    else
                        details = dr["Course"].ToString() + "_" + dr["Branch"].ToString() + "_" + dr["Semester"].ToString() + "- " + General.GetSectionName(Convert.ToInt16(dr["SectionName"]));
                    // Only the exact text "Yes" counts as accepted; any other value, including
                    // empty, shows the accept button.
                    if (dr["AStatus"].ToString().Equals("Yes"))
                        acceptStatus = "Accepted";
                    else
                        acceptStatus = "Accept";
                    sbRequests.Append("<tr>");
                    sbRequests.Append("<td>" + index + "</td>");
                    sbRequests.Append("<td>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td>");
                    sbRequests.Append("<td>" + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()) + "</td>");
                    sbRequests.Append("<td>" + HttpUtility.HtmlEncode(details) + "</td>");
                    sbRequests.Append("<td>" + dr["Period"].ToString() + "</td>");
                    sbRequests.Append("<td>" + htmlWriter.InnerWriter.ToString() + "</td>");
                    sbRequests.Append("<td>" + dr["RDate"].ToString() + "</td>");
                    if (acceptStatus.Equals("Accepted"))
                        sbRequests.Append("<td>" + acceptStatus + "</td>");
                    else
                    {
                        sbRequests.Append("<td align='center'>");
                        // The row's request ID, its index and the clicked element are passed to
                        // the client acceptRequest handler.
                        sbRequests.Append("<div class='tickimage' onclick='acceptRequest(" + dr["ID"].ToString() + "," + index + ", this)' title='accept'></div>");
                        sbRequests.Append("</td>");
                    }
                    sbRequests.Append("</tr>");
                    index++;
                }
            }
            else
                sbRequests.Append("<tr><td colspan = '8'><span class = 'style24'>No Requests.</span></td></tr>");
        }
        else
            sbRequests.Append("<tr><td colspan = '8'><span class = 'style24'>Session expired. Please Login again.</span></td></tr>");
        sbRequests.Append("</table>");
        return sbRequests.ToString();
    }

    /// <summary>
    /// Returns the DAL's message string unchanged, with the session user as the acceptor. If UserId
    /// is missing, it returns a session-expired message without calling the DAL.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string acceptRequest(int ID, int SubjetID)
    {
        if (Session["UserId"] == null)
            return "Session expired. Please Login again.";
        objAdmin = new CAPAdminDAL();
        return objAdmin.acceptRequest(ID, SubjetID, Convert.ToInt32(Session["UserId"]));
    }
}
