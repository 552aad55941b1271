/*
 * Serves a disciplinary-complaints screen whose browser script calls the Ajax methods that
 * Page_Load registers. getComplaints looks up a student by roll number or an employee by code. It
 * returns an HTML table of that person's complaints, with edit, cancel and delete buttons chosen
 * by flags the caller passes. saveComplaint, UpdtComplaintAction and RemoveComplaint each check
 * the session user's rights through Allowed, which splits the string GetPermissions builds. If the
 * right is granted they hand the change to the data layer and return its reply text; otherwise
 * they return a refusal message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Ajax;
using System.Text;
public partial class Academics_DesciplinaryAction : System.Web.UI.Page
{
    NsCAPDAL.CAPAdminDAL AdmDal = new NsCAPDAL.CAPAdminDAL();
    // This screen's number in the users' permissions (the page's script asks GetPermissions for it too).
    const int ScreenId = 5;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every request, postbacks included, so the Ajax calls from the
        // page's script can always reach the methods below.
        Utility.RegisterTypeForAjax(typeof(Academics_DesciplinaryAction));
        if (!IsPostBack)
        {
            // Relies on the master page having a body control with the ID MasterBody; on first
            // load its onload attribute starts the page script.
            System.Web.UI.HtmlControls.HtmlGenericControl body =
                (System.Web.UI.HtmlControls.HtmlGenericControl)Master.FindControl("MasterBody");
            body.Attributes.Add("onload", "_onBodyLoad()");
        }
    }
    [AjaxMethodAttribute]
    public string getComplaints(bool isStd, string code,bool AllowEdit,bool AllowDelete)
    {
        StringBuilder sb = new StringBuilder();
        string type = "Employee";
        if (isStd) type = "Student";

        // Table 0 holds the matching person and table 1 holds that person's complaints.
        DataSet ds = AdmDal.GetDesciplainaryActions(isStd, code);
        // Exactly one matching person is needed. Zero rows, or several, fall through to the
        // wrong-code message instead of a table.
        if (ds.Tables[0].Rows.Count == 1)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[1].Rows.Count > 0)
                {
                    sb.Append("<table cellpadding='2' width='95%' cellspacing='0' class='popupTable' id='tblcomplaints'>");
                    sb.Append("<tr align='left' style='color:Blue;font-weight:bold'><td colspan='2'>Name :" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["Name"].ToString()) + "</td><td colspan='2'></td></tr>");
                    sb.Append("<tr align='left' class='gvHeaderStyle'>");
                    sb.Append("<th>Date</th>");
                    sb.Append("<th>Complainant By</th>");
                    sb.Append("<th>Description</th>");
                    sb.Append("<th >Action</th>");
                    sb.Append("<th></th>");
                    sb.Append("<th></th>");
                    sb.Append("<th></th>");
                    sb.Append("</tr>");
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        sb.Append("<tr align='left'>");
                        sb.Append("<td>" + HttpUtility.HtmlEncode(dr["ComplaintDate"].ToString()) + "</td>");
                        sb.Append("<td>" + HttpUtility.HtmlEncode(dr["Complainant"].ToString()) + "</td>");
                        sb.Append("<td>" + HttpUtility.HtmlEncode(dr["Complaint"].ToString()) + "</td>");
                        // The title attribute is wrapped in single quotes, so after attribute
                        // encoding each apostrophe is also turned into &#39; to keep it from
                        // ending the attribute early.
                        sb.Append("<td title='" + HttpUtility.HtmlAttributeEncode(dr["ActionTaken"].ToString()).Replace("'", "&#39;") + "'>" + HttpUtility.HtmlEncode(dr["ActionTaken"].ToString()) + "</td>");
                        // AllowEdit and AllowDelete come from the caller and only decide which
                        // buttons are drawn. The save, update and remove methods check rights
                        // again through Allowed.
                        if (AllowEdit)
                        {
                            sb.Append("<td>");
                            // The complaint id is written straight into the click handler, so the
                            // script gets the id along with the clicked element.
                            sb.Append("<div title='edit' onclick='OnEditCmplt(" + dr["ComplaintId"].ToString() + ",this)' class='editimage' style='float:left'></div>");
                            sb.Append("</td>");
                            sb.Append("<td>");
                            // The cancel button starts hidden, for the script to reveal when a row
                            // goes into edit mode.
                            sb.Append("<div title='cancel' class='cancelimage' onclick='onRowCancClick(this)' style='float:left;display:none'></div>");
                            sb.Append("</td>");
                        }
                        else
                        {
                            // Two empty cells keep each row at seven cells, matching the seven
                            // header columns when editing is off.
                            sb.Append("<td></td><td></td>");

                        }
                        sb.Append("<td>");
                        if (AllowDelete)
                            sb.Append("<div title='delete' class='deleteimage' onclick='onComplaintDeleteClick(" + dr["ComplaintId"].ToString() + ")'></div>");
                        sb.Append("</td>");
                        sb.Append("</tr>");
                    }
                    sb.Append("</table>");
                }
                else
                {
                    sb.Append("<span class='subMainHead'>No Complaints against this  " + type + "</span>");
                }
            }
        }
        else
        {
            // Reached when table 0 does not hold exactly one row; the span id lets the script
            // detect a wrong code.
            sb.Append("<span class='subMainHead' id='spnWrongCode'>Wrong " + (isStd?"Roll number":"Employee Code") +" entered</span>");
        }

        return sb.ToString();
    }
    [AjaxMethodAttribute(HttpSessionStateRequirement.Read)]
    public string saveComplaint(string cmplt, string cmpltDt, string CmpltBy, string code, bool isStdOrEmp)
    {
        // Right 1 is AllowNew in the string GetPermissions builds.
        if (!Allowed(1))
            return "Sorry, you are not allowed to do this";
        return AdmDal.InsertDesciplinaryAction(cmplt, General.DateConversion(cmpltDt), CmpltBy, code, isStdOrEmp);
    }
    [AjaxMethodAttribute(HttpSessionStateRequirement.Read)]
    public string UpdtComplaintAction(int cmpltId, string actionTaken)
    {
        if (!Allowed(2))
            return "Sorry, you are not allowed to do this";
        // Unlike the other write methods, any exception here is caught and its message returned as
        // the result text for the script to show.
        try
        {
            return AdmDal.UpdateDesciplinaryAction(cmpltId, actionTaken);
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }
    [AjaxMethodAttribute(HttpSessionStateRequirement.Read)]
    public string RemoveComplaint(int complaintid)
    {
        // Right 3 is AllowDelete.
        if (!Allowed(3))
            return "Sorry, you are not allowed to do this";
        return AdmDal.DeleteDesciplinaryAction(complaintid);
    }
    // Whether the logged-in user's permissions on this screen give the right (1 new, 2 edit, 3 delete) or all.
    bool Allowed(int right)
    {
        string[] allow = GetPermissions(ScreenId).Split(',');
        // Indexes follow GetPermissions: 0 read, 1 new, 2 edit, 3 delete, 4 all. For example
        // "True,False,True,False,False" allows right 2 only. An empty string splits into one
        // element, so it fails the length check and nothing is allowed.
        return allow.Length == 5 && (allow[right] == "True" || allow[4] == "True");
    }
    [AjaxMethodAttribute(HttpSessionStateRequirement.Read)]
    public string GetPermissions(int ScreenId)
    {
        string retStr = "";
        // Without a UserId in session the method returns an empty string, which Allowed treats as
        // no rights.
        if (HttpContext.Current.Session["UserId"] != null)
        {
            int userId = ((int)System.Web.HttpContext.Current.Session["UserId"]);
            DataTable dtUP = AdmDal.GetUserPermissions(userId, ScreenId);
            if (dtUP.Rows.Count > 0)
            {
                DataRow drPermissions = dtUP.Rows[0];
                // Field order here fixes the indexes Allowed reads, and the page script reads the
                // same string too.
                retStr = drPermissions["AllowRead"].ToString() + "," + drPermissions["AllowNew"].ToString()
                    + "," + drPermissions["AllowEdit"].ToString() + "," + drPermissions["AllowDelete"].ToString()
                    + "," + drPermissions["AllowAll"].ToString();
            }
        }
        return retStr;
    }
}
