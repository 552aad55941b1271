/*
 * Backs the student achievements page's Ajax calls: saving an achievement, listing a student's
 * achievements as an HTML table, and deleting one by serial number. Page_Load hooks the master
 * page's body onload to _onBodyLoad on the first request. Each call creates its own CAPAdminDAL
 * and returns that layer's result or generated markup.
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
using System.Text;
using NsCAPDAL;
using Ajax;

public partial class Academics_student_achievements : System.Web.UI.Page
{
    CAPAdminDAL admDal;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_student_achievements));
        if (!IsPostBack)
        {
            // Found through the master page; when no MasterBody control exists, the onload hook is
            // skipped.
            HtmlGenericControl MasterBody = (HtmlGenericControl)(Master.FindControl("MasterBody"));
            if (MasterBody != null)
            {
                MasterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }

    [AjaxMethod()]
    public string SaveUpdateAchievement(string AchieveId, string RollNo, string AchieveDate, string Remarks)
    {        
        // The date must have at least three slash-separated parts, or indexing below throws. The
        // first two parts are swapped, so "a/b/c" is stored as "b/a/c".
        string[] dateParts = AchieveDate.Split('/');
        admDal = new CAPAdminDAL();
        // AchieveId must parse as an int, or int.Parse throws before the save.
        return admDal.InsertUpdateStudentAchievement(int.Parse(AchieveId), RollNo, dateParts[1] + "/" + dateParts[0] + "/" + dateParts[2], Remarks);

    }

    [AjaxMethod()]
    public string getAchievements(string RollNo,bool AllowEdit,bool AllowDelete)
    {
        string msg = "";
        admDal = new CAPAdminDAL();
        StringBuilder sb = new StringBuilder();
        // The data layer reports errors through msg; any non-empty message replaces the table with
        // red text.
        DataTable dt=admDal.getStudentAchievements(RollNo,ref msg);
        if (msg == "")
        {
            if (dt.Rows.Count > 0)
            {
                sb.Append("<table width='95%' id='tblData' cellspacing='0' cellpadding='2' class='popupTable' >");
                sb.Append("<tr class='gvHeaderStyle'><td align='left' colspan='5'>Achievements</td></tr>");
                sb.Append("<tr>");
                sb.Append("<td>Sl.No</td>");
                sb.Append("<td align='left'>Date</td>");
                sb.Append("<td align='left'>Remarks</td>");
                sb.Append("<td></td><td></td>");
                sb.Append("</tr>");
                int slno = 1;
                foreach (DataRow dr in dt.Rows)
                {
                    // The row's name attribute holds its SerialNo, next to the serial passed to
                    // the edit and delete handlers.
                    sb.Append("<tr name='" + dr["SerialNo"].ToString() + "'>");
                    sb.Append("<td>" + slno + "</td>");
                    sb.Append("<td align='left'>" + dr["DOA"].ToString() + "</td>");
                    sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td>");
                    // Edit and Delete are always emitted, but when not permitted they are hidden
                    // with display:none.
                    sb.Append("<td><span class='spanLink' onclick=\"OnEditClk('" + dr["SerialNo"].ToString() + "',this)\" style='display:" 
                                            + (AllowEdit?"block":"none") +"'>Edit</span></td>");
                    sb.Append("<td><span class='spanLink' onclick=\"OnDelClk(" + dr["SerialNo"].ToString() + 
                                    ")\" style='display:" + (AllowDelete?"block":"none")+ "'>Delete</span></td>");
                    sb.Append("</tr>");

                    slno++;
                }
                sb.Append("</table>");
            }
            else
            {
                // An empty result shows a green notice, not an empty table.
                sb.Append("<b style='color:green'>No achievements </b>");
            }

        }
        else
        {
            sb.Append("<b style='color:red'>" + msg + "</b>");
        }
        return sb.ToString();
    }

    [AjaxMethod()]
    public string deleteAchievement(string AchieveId)
    {
        admDal = new CAPAdminDAL();
        // The id arrives as text and must parse as an int; the data layer's string result is
        // returned unchanged.
        return admDal.deleteStudentAchievement(int.Parse(AchieveId));
    }
}
