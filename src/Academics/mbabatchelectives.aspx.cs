/*
 * Lets a user pick a course, batch and branch and then view or replace the elective areas assigned
 * to that combination. Page_Load fills the course list on first load and attaches client handlers.
 * The Ajax methods give the client script its HTML fragments and data: FillBatches builds the
 * batch and branch selects, FillElectives builds the checkbox table, GetElectives returns the
 * elective ids already stored, and SaveElectives stores the checked ids. Each Ajax method creates
 * its own CAPAdminDAL before use, so no state carries over between calls.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Text;

public partial class Academics_mbabatchelectives : System.Web.UI.Page
{
    /// <summary>
    /// Data access object; Page_Load assigns it only on a non-postback load, so each Ajax method
    /// assigns it again before use.
    /// </summary>
    CAPAdminDAL objAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page type so client script can call the members marked [Ajax.AjaxMethod].
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_mbabatchelectives));
        if (!IsPostBack)
        {
            // The body element comes from the master page; when it is found, its onload is set to
            // run the client function _onBodyLoad.
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }

             objAdmin = new CAPAdminDAL();
            // Only the first table of the DataSet returned by GetCourses(false) is bound.
            DataTable dtcourses = objAdmin.GetCourses(false)[0];
            ddlCourse.DataTextField = "CourseName";
            ddlCourse.DataValueField = "CourseId";
            ddlCourse.DataSource = dtcourses;
            ddlCourse.DataBind();
            ddlCourse.SelectedIndex = 0;
            // Changing the course runs the client function _fillBatches.
            ddlCourse.Attributes.Add("onchange", "_fillBatches()");
        }
    }

    /// <summary>
    /// Returns a two-column table with the id tblelectives, with one checkbox row per elective
    /// area; the checkbox value is the ElectiveId. A null table gives just the table and its header
    /// row.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string FillElectives()
    {
        objAdmin = new CAPAdminDAL();
        DataTable dt = objAdmin.GetMBAElectiveAreas();
        StringBuilder sb = new StringBuilder();
        sb.Append("<table class='popupTable' cellpadding='2' cellspacing='0' id='tblelectives'>");
        sb.Append("<tr class='gvHeaderStyle'><td colspan='2'>Electives</td></tr>");
        if (dt != null)
        {
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr>");
                sb.Append("<td align='left'><input type='checkbox' value='" + dr["ElectiveId"].ToString() + "'></td>");
                sb.Append("<td align='left' align='left'>" + dr["ElectiveArea"].ToString() + "</td>");
                sb.Append("</tr>");
            }
        }
        sb.Append("</table>");
        return sb.ToString();
    }


    /// <summary>
    /// Expects the branch rows in table 0 and the semester rows in table 1 of the DataSet. Each
    /// batch option has the value "Batch-SemesterId" (batch 2020 and semester 3 give "2020-3") and
    /// the semester name as its title. Semester rows with a null Batch are skipped.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string[] FillBatches(int courseId)
    {
        objAdmin = new CAPAdminDAL();
        StringBuilder sbBranch = new StringBuilder();
        StringBuilder sbBatch = new StringBuilder();


        DataSet ds = objAdmin.GetBranches(courseId);

        DataTable dtBranches = ds.Tables[0];
        DataTable dtSemesters = ds.Tables[1];

        // Build Batches
        sbBatch.Append("<select id='ddlBatch' onchange='_setElectives()'>");
        sbBatch.Append("<option value='-1'>-Select-</option>");
        foreach (DataRow dr in dtSemesters.Rows)
        {
            if (dr["Batch"] != DBNull.Value)
            {
                sbBatch.Append("<option value='" + dr["Batch"].ToString() + "-" + dr["SemesterId"].ToString() + "' title='"+dr["SemesterName"].ToString()+"'>" + dr["Batch"].ToString() + "</option>");
            }
        }
        sbBatch.Append("</select>");


        // Build Branches
        if (dtBranches.Rows.Count > 0)
        {
            sbBranch.Append("<select id='ddlBranch' onchange='_setElectives()'><option value='-1'>-Select Branch-</option>");
            foreach (DataRow dr in dtBranches.Rows)
            {
                sbBranch.Append("<option value='" + dr["BranchId"].ToString() + "'>" + dr["BranchName"].ToString() + "</option>");
            }
            sbBranch.Append("</select>");
        }
        // The client receives the batch HTML at index 0 and the branch HTML at index 1.
        string[] output = { sbBatch.ToString(), sbBranch.ToString() };

        return output;

    }

    /// <summary>
    /// Returns the ElectiveId of each stored row for the given course, batch, semester and branch,
    /// in row order. A null table gives an empty array.
    /// </summary>
    [Ajax.AjaxMethod()]
    public int[] GetElectives(int courseId, int batch, int semesterId, int branchId)
    {
        objAdmin = new CAPAdminDAL();
        int rcount = 0;
        DataTable dt = objAdmin.GetBatchElectives(courseId, batch, semesterId, branchId);
        if (dt != null)
        {
            rcount = dt.Rows.Count;
        }
        int[] output = new int[rcount];
        if (dt != null)
        {
            int index = 0;
            foreach (DataRow dr in dt.Rows)
            {
                output[index] = Convert.ToInt16(dr["ElectiveId"]);
                index++;
            }
        }
        return output;
    }

    [Ajax.AjaxMethod()]
    public string SaveElectives(int courseId,int batch,int semesterId,int[] arrId,int branchId)
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("CourseId", typeof(byte));
        dt.Columns.Add("Batch", typeof(short));
        dt.Columns.Add("SemesterId", typeof(byte));
        dt.Columns.Add("ElectiveId", typeof(byte));
        dt.Columns.Add("BranchId", typeof(short));

        // Only ids greater than zero become rows. Every row repeats the same course, batch,
        // semester and branch values.
        for (int i = 0; i < arrId.Length; i++)
        {
            if (arrId[i] > 0)
            {
                DataRow dr = dt.NewRow();
                dr["CourseId"] = courseId;
                dr["Batch"] = batch;
                dr["SemesterId"] = semesterId;
                dr["ElectiveId"] = arrId[i];
                dr["BranchId"] = branchId;
                dt.Rows.Add(dr);
            }
        }

        // Both the delete statement, which covers this course, batch, semester and branch, and the
        // new rows go to SaveBatchElectives. The string it returns is passed straight back to the
        // client.
        string query = "Delete From tblMBABatchElectives Where CourseId=" + courseId + " And Batch=" + batch +" And SemesterId="+semesterId+" And BranchId="+branchId;
        objAdmin = new CAPAdminDAL();
        return objAdmin.SaveBatchElectives(query,dt);
    }
}
