/*
 * Serves the industrial tour page's Ajax calls, each scoped to the department id kept in session.
 * When no positive department id is there, every method returns the marker "SE" in place of its
 * normal result. FillBranchesAndSemesters returns the markup for the branch, semester and staff
 * dropdowns. FillTours renders the department's tour list, with edit and delete icons whose
 * handlers call back into SaveIndustrailTour and DeleteITour through client script. All data
 * access goes through a new CAPAdminDAL per call, so no state is shared between requests.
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
using NsCAPDAL;
using System.Text;

public partial class Academics_industrailtour : System.Web.UI.Page
{
    /// <summary>
    /// Registration makes the AjaxMethod members below callable from the page's client script; it
    /// runs on every load, postbacks included.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {       
        Utility.RegisterTypeForAjax(typeof(Academics_industrailtour));
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string[] FillBranchesAndSemesters()
    {
        // Three slots in a fixed order: branch select, semester select and staff dropdown. Any
        // slot not built stays "-".
        string[] lists = new string[3] { "-", "-", "-" };
       
        int DeptId = 0;
        if (Session["DepartmentId"] != null)
            DeptId = Convert.ToInt16(Session["DepartmentId"]);
        if (DeptId > 0)
        {
            CAPAdminDAL objAdmin = new CAPAdminDAL();
            DataSet _ds = objAdmin.GetBranchesByDepartment(DeptId);
            StringBuilder sb = new StringBuilder();
            if (_ds != null)
            {
                // Branches are read from table 0 and semesters from table 1. With fewer than two
                // tables both selects stay "-", but the staff dropdown is still built.
                if (_ds.Tables.Count >= 2)
                {
                    DataTable dtBranches = _ds.Tables[0];
                    DataTable dtSemesters = _ds.Tables[1];

                    // Distinct courseid/coursename pairs taken from the branch rows. For example,
                    // branch rows (A,X), (A,Y) and (B,Z) give two courses, A and B, which drive
                    // the grouped semester list.
                    DataTable courses = dtBranches.DefaultView.ToTable(true, new string[] { "courseid", "coursename" });

                    sb.Append("<select id='ddlbranch'>");
                    sb.Append("<option value='0'>-Select-</option>");
                    foreach (DataRow row in dtBranches.Rows)
                    {
                        // The option title carries the branch's course name, so a branch shared
                        // across courses can still be told apart.
                        sb.Append("<option value='" + row["branchid"].ToString() +
                            "' title='" + row["coursename"].ToString() + "'>" + row["branchname"].ToString() + "</option>");
                    }
                    sb.Append("</select>");
                    lists[0] = sb.ToString();

                    sb = new StringBuilder();
                    sb.Append("<select id='ddlsemester'>");
                    // The placeholder value here is "-", unlike the branch list's "0".
                    sb.Append("<option value='-'>-Select-</option>");
                    foreach (DataRow row in courses.Rows)
                    {
                        // The course label is emitted as an empty optgroup, and that course's
                        // semester options are appended after it.
                        sb.Append("<optgroup label='" + row["coursename"].ToString() + "'></optgroup>");
                        // A DataTable filter expression comparing courseid to the course's value;
                        // a course with no semesters adds only its label.
                        DataRow[] rows = dtSemesters.Select("courseid=" + row["courseid"].ToString());
                        foreach (DataRow sem in rows)
                        {
                            sb.Append("<option value='" + sem["semesterid"].ToString() +
                                    "'>" + sem["semestername"].ToString() + "</option>");
                        }

                    }
                    sb.Append("</select>");
                    lists[1] = sb.ToString();
                }
            }
            // Built whenever the department is known, whether or not the branch and semester
            // tables came back.
            lists[2] = General.LoadStaffDropDown(DeptId);
        }
        else
        {
            // Only the first slot carries "SE"; the other two remain "-".
            lists[0] = "SE";
        }
        return lists;       
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string FillTours(bool allownew,bool allowedit,bool allowdelete)
    {
        StringBuilder sb = new StringBuilder();
        int DeptId = 0;
        if (Session["DepartmentId"] != null)
            DeptId = Convert.ToInt16(Session["DepartmentId"]);
        if (DeptId > 0)
        {
            CAPAdminDAL objAdmin = new CAPAdminDAL();
            DataTable dtTours = objAdmin.GetIndustrailTours(DeptId);
            if (dtTours != null)
            {
                // Shown whenever the query succeeded, even with no rows, so a department without
                // tours can still add one. The dialog is opened with serial 0 and no row element.
                if (allownew)
                    sb.Append("<table><tr><td align='center'><input type='button' value='Add New' class='newbuttonStyle' onclick='onTourDialogClick(0,null)'/></td></tr></table>");
                // With zero rows only the optional Add New button is returned.
                if (dtTours.Rows.Count > 0)
                {
                    sb.Append("<table width='90%' cellpadding='2' cellspacing='0' class='popupTable' id='tbltours'>");
                    sb.Append("<tr class='gvHeaderStyle'>");
                    sb.Append("<td>Sl.No</td>");
                    sb.Append("<td align='left'>Program</td>");
                    sb.Append("<td align='left'>Industry</td>");
                    sb.Append("<td align='left'>Place</td>");
                    sb.Append("<td align='center'>Start</br>Date</td>");
                    sb.Append("<td align='center'>No of</br>Days</td>");
                    sb.Append("<td align='center'></td>");
                    sb.Append("<td align='center'></td>");
                    sb.Append("</tr>");
                    int slno = 1;
                    foreach (DataRow row in dtTours.Rows)
                    {                     
                        sb.Append("<tr>");
                        sb.Append("<td>" + slno + "</td>");
                        // Joins course, semester and branch into one cell, adding the branch only
                        // when present. For example "B.Tech", "Sem 3" and "" give "B.Tech, Sem 3".
                        sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["coursename"].ToString() + ", " + row["semestername"].ToString() +
                                    (row["branch"].ToString() != string.Empty ? ", " + row["branch"].ToString() : string.Empty)) +
                                    "</td>");
                        sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["industryname"].ToString()) + "</td>");
                        sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["placename"].ToString()) + "</td>");
                        sb.Append("<td align='center'>" + row["sdate"].ToString() + "</td>");
                        sb.Append("<td align='center'>" + row["noofdays"].ToString() + "</td>");
                        sb.Append("<td align='center'>");
                        // The edit handler receives the row's serial number, the clicked element
                        // and the ids of semester, branch and organizer.
                        if (allowedit)
                            sb.Append("<div class='editimage' onclick='onTourDialogClick(" + row["serialno"].ToString() +
                                ",this," + row["semesterid"].ToString() + "," + row["branchid"].ToString() +
                                "," + row["organizer"].ToString() + ")'></div>");
                        sb.Append("</td>");
                        sb.Append("<td align='center'>");
                        if (allowdelete)
                            sb.Append("<div class='deleteimage' onclick='onTourDeleteClick(" + row["serialno"].ToString() + ")'></div>");
                        sb.Append("</td>");
                        sb.Append("</tr>");
                        slno++;
                    }
                    sb.Append("</table>");
                }
            }
            else sb.Append("<span class='style24'>Error while getting details</span>");
        }         
        else sb.Append("SE");
        return sb.ToString();
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string SaveIndustrailTour(int serialno,string industryname, string place, int semesterid, int branchid,
                        string startdate, int noofdays, int organizer)
    {
        string result = string.Empty;
        int DeptId = 0;
        if (Session["DepartmentId"] != null)
            DeptId = Convert.ToInt16(Session["DepartmentId"]);        
        if (DeptId > 0)
        {
            CAPAdminDAL objAdmin = new CAPAdminDAL();
            // The client's date text is converted by General.DateConversion before it is stored.
            startdate = General.DateConversion(startdate);
            // The department comes from the session, not from the caller. All other values are
            // passed unchanged, and the data layer's string result is returned as is.
            result = objAdmin.InsertUpdateIndustrailTour(serialno, DeptId, industryname, place, semesterid, branchid, startdate, noofdays,organizer);             
        }
        else {
            result = "SE";
        }
        return result;
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string DeleteITour(int serialno)
    {        
        int DeptId = 0;
        if (Session["DepartmentId"] != null)
            DeptId = Convert.ToInt16(Session["DepartmentId"]);
        // Returns before any data access when the session holds no positive department id.
        if (DeptId <= 0)
            return "SE";
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        return objAdmin.DeleteIndustrailTour(serialno, DeptId);
    }
}
