/*
 * Code-behind for a page whose browser script fetches the session user's projects and reviews
 * through Ajax methods and sends review changes back. On load the body calls getReviews and
 * getProjects, which return HTML fragments (a review table and a project dropdown) built from
 * CAPAdminDAL results. InsertUpdateDeleteReview reorders the date parts and passes the edited row
 * to the data layer with a one-character mode. Every Ajax method creates its own CAPAdminDAL and
 * reads Session["UserId"], so no state carries between calls.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Ajax;
using System.Data.SqlClient;
using System.Text;
using NsCAPDAL;

public partial class Academics_ProjectReviews : System.Web.UI.Page
{
    /// <summary>
    /// Reassigned at the start of each Ajax method, so it holds nothing shared across requests.
    /// </summary>
    CAPAdminDAL admDal;

    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_ProjectReviews));
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
        // Both Ajax methods run only after the page has registered its type for Ajax above.
        body.Attributes.Add("onload", "getReviews();getProjects();");
    }

    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string getProjects()
    {
        admDal = new CAPAdminDAL();
        StringBuilder sb = new StringBuilder();
        string err = "";
        // Convert.ToInt32 turns a missing session value into 0, so the query runs with id 0
        // instead of failing.
        int empId = Convert.ToInt32(Session["UserId"]);
        DataTable objDt = admDal.GetProjectsByGuideId(empId, out err);
        // The DAL reports failure through err; on failure the client gets a message and no
        // ddlProject element.
        if (err == "")
        {
            sb.Append("<select id='ddlProject'>");
            foreach (DataRow dr in objDt.Rows)
            {
                sb.Append("<option value='" + HttpUtility.HtmlEncode(dr["ProjectId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["ProjectName"].ToString()) + "</option>");
            }
            sb.Append("</select>");
        }
        else
        {
            sb.Append("<span class='style24'>" + err + "</span>");
        }
        return sb.ToString();
    }

    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string getReviews()
    {
        admDal = new CAPAdminDAL();
        StringBuilder sb = new StringBuilder();
        string err = "";
        int empId = Convert.ToInt32(Session["UserId"]);
        DataTable objDt = admDal.GetProjectReviews(empId,out err);
        if (err == "")
        {
            if (objDt.Rows.Count > 0)
            {
                int sno = 1;
                // The two hidden leading columns hold ReviewId and ProjectId for OnEdit to read
                // from the row, so column order matters.
                sb.Append("<table width='90%' id='tblDets' class='gvStyle'><tr class='gvHeaderStyle'><td style='display:none'>ReviewId</td><td style='display:none'>ProjectId</td><td width='5%'>Sl.No</td><td width='25%' align='left'>Project Name</td><td width='10%' align='left'>Date</td><td width='5%'>Complete(%)</td><td width='30%' align='left'>Remarks</td><td></td></tr>");
                foreach (DataRow dr in objDt.Rows)
                {
                    // Post-increment numbers the rows from 1.
                    sb.Append("<tr><td style='display:none'>"+ HttpUtility.HtmlEncode(dr["ReviewId"].ToString()) +"</td><td style='display:none'>"+ HttpUtility.HtmlEncode(dr["ProjectId"].ToString()) +"</td><td>" + sno++ + "</td><td align='left'>" + HttpUtility.HtmlEncode(dr["ProjectName"].ToString()) + "</td><td>" + HttpUtility.HtmlEncode(dr["DOR"].ToString()) + "</td><td>" + HttpUtility.HtmlEncode(dr["PercentageCompletion"].ToString()) + "</td><td align='left'>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td><td><span class='spanLink' onclick='OnEdit(this)'>Edit</span></td></tr>");
                }
                sb.Append("</table>");
            }
            else
            {
                sb.Append("<b style='color:green'>No data found</b>");
            }
        }
        else
        {
            sb.Append("<b style='color:red'>" + err + "</b>");
        }
        return sb.ToString();
    }

    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string InsertUpdateDeleteReview(string reviewId, string ProjId, string reviewDate, string percComplete, string remarks, string mode)
    {
        int empId = Convert.ToInt32(Session["UserId"]);

        string date = reviewDate;
        string[] dateParts = date.Split('/');
        // Swaps the first two slash-separated parts, so "a/b/c" becomes "b/a/c"; any other shape
        // is passed on unchanged.
        if (dateParts.Length == 3)
            date = dateParts[1] + "/" + dateParts[0] + "/" + dateParts[2];
        admDal = new CAPAdminDAL();
        // int.Parse and char.Parse throw on non-numeric ids or percentage, or on a mode that is
        // not exactly one character.
        return admDal.InsertUpdateDeleteProjectReview(int.Parse(reviewId), int.Parse(ProjId),
             empId, date, int.Parse(percComplete), remarks, char.Parse(mode));
    }
}
