/*
 * Manages feedback date windows per branch, semester and term for a course, called from the page's
 * script through the Ajax methods registered in Page_Load. ShowFeedbackSettings renders the saved
 * windows as an HTML table, with edit and delete buttons drawn by caller flags and a link for
 * adding new ones. InsertFeedbackSettings converts the entered dates and expands the branch,
 * semester and term selections into rows. It passes those rows, together with a delete query over
 * the selected branches and semesters, to the data layer. RemoveSetting and UpdateSetting act on
 * one branch, semester and term, and every method creates a fresh CAPAdminDAL in the shared objdal
 * field before using it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Ajax;
using System.Text;
using NsCAPDAL;
using System.Data;

public partial class Academics_feedbacksettings : System.Web.UI.Page
{
    CAPAdminDAL objdal;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_feedbacksettings));        
    }
    [AjaxMethodAttribute]
    public string ShowFeedbackSettings(int courseid,bool allowedit,bool allowdelete)
    {
        StringBuilder sb = new StringBuilder();
        objdal = new CAPAdminDAL();
        DataTable objDT = objdal.GetFeedbackSettings(courseid);      
        if (objDT != null && objDT.Rows.Count > 0)
        {
            sb.Append("<table id='tblsettings' class='popupTable' cellpadding='2' cellspacing='0' width='90%'>");
            sb.Append("<tr class='gvHeaderStyle'>");
            sb.Append("<td>Sl.No</td>");
            sb.Append("<td align='left'>Semester</td>");
            sb.Append("<td align='left'>Branch</td>");
            sb.Append("<td align='left'>Phase</td>");
            sb.Append("<td align='center'>From Date</td>");
            sb.Append("<td align='center'>To Date</td>");
            sb.Append("<td></td>");
            sb.Append("<td></td>");
            sb.Append("</tr>");
            int slno = 1;
            foreach (DataRow dr in objDT.Rows)
            {
                sb.Append("<tr>");
                sb.Append("<td>" + slno + "</td>");
                // The semester and branch ids ride in the cells' name attributes so the edit and
                // delete handlers, which receive the clicked element, can read them from the row.
                sb.Append("<td align='left' name='" + dr["semesterid"] + "'>" + dr["semestername"] + "</td>");
                sb.Append("<td align='left' name='" + dr["branchid"] + "'>" + dr["branch"] + "</td>");
                sb.Append("<td align='left'>" + dr["term"] + "</td>");
                // The date inputs start disabled and keep their stored date in the name attribute,
                // so the script can enable them for editing and still see the first value.
                sb.Append("<td align='left'><input type='text' value='" + dr["fdate"] + "' name='" + dr["fdate"] + "' disabled='disabled' style='width:100px'/></td>");
                sb.Append("<td align='left'><input type='text' value='" + dr["tdate"] + "' name='" + dr["tdate"] + "' disabled='disabled' style='width:100px'/></td>");
                sb.Append("<td nowrap='nowrap'>");
                if (allowedit)
                {
                    sb.Append("<div class='editimage' title='edit' onclick='onEditSettingClick(this)'></div>");
                }
                sb.Append("</td>");
                sb.Append("<td>");
                if (allowdelete)
                {
                    sb.Append("<div class='deleteimage' onclick='onDeleteSettingClick(this)' title='delete'></div>");
                }
                sb.Append("</td>");
                sb.Append("</tr>");
                slno = slno + 1;
            }
            sb.Append("</table><br/>");
        }
        // The new-setting link is appended whether or not any settings exist.
        sb.Append("Click&nbsp;<span class='spanLink' onclick='onNewSettingClick()'>here</span>&nbsp;to set new setting");
        return sb.ToString();
    }
    [AjaxMethodAttribute]
    public string InsertFeedbackSettings(int[] arrbranchid,int[] arrsemid, int[] arrterm,string[] arrfdate,string[] arrtdate)
    {
        // Only arrfdate's length drives this loop, so arrtdate must have at least as many entries.
        for (int i = 0; i < arrfdate.Length; i++)
        {
            arrfdate[i] = General.DateConversion(arrfdate[i]);
            arrtdate[i] = General.DateConversion(arrtdate[i]);
        }
        DataTable dtsettings = new DataTable();
        // Column types bound the input: semester and term must fit 0 to 255 and branch ids must
        // fit a short, or assigning the row value throws.
        dtsettings.Columns.Add("BranchId", typeof(short));
        dtsettings.Columns.Add("SemesterId", typeof(byte));
        dtsettings.Columns.Add("SectionId", typeof(byte));
        dtsettings.Columns.Add("Term", typeof(byte));
        dtsettings.Columns.Add("FromDate", typeof(DateTime));
        dtsettings.Columns.Add("ToDate", typeof(DateTime));
        // One row is built for every combination; for example 2 branches, 3 semesters and 2 terms
        // give 12 rows.
        for (int i = 0; i < arrbranchid.Length; i++)
        {
            for (int j = 0; j < arrsemid.Length; j++)
            {
                for (int k = 0; k < arrterm.Length; k++)
                {
                    DataRow dr = dtsettings.NewRow();
                    dr["BranchId"] = arrbranchid[i];
                    dr["SemesterId"] = arrsemid[j];
                    dr["SectionId"] = 0;
                    dr["Term"] = arrterm[k];
                    // Dates are picked by the term index k, so the date arrays run parallel to
                    // arrterm and must be at least as long as it.
                    dr["FromDate"] = arrfdate[k];
                    // Appending 11:59 PM makes the window cover the whole last day when the text
                    // is stored in the DateTime column.
                    dr["ToDate"] = arrtdate[k] + " 11:59 PM";
                    dtsettings.Rows.Add(dr);
                }
            }
        }
        StringBuilder sbdelqry = new StringBuilder();
        // The id list opens with a fixed value, so each id can be appended with a leading comma
        // and the list is never empty.
        sbdelqry.Append("delete from tblfeedbacksettings where branchid in(-1");
        for (int i = 0; i < arrbranchid.Length; i++)
        {
            sbdelqry.Append("," + arrbranchid[i]);
        }
        sbdelqry.Append(")");
        // The query matches every stored setting whose branch is any given branch and whose
        // semester is any given semester, across all terms.
        sbdelqry.Append(" and semesterid in(250");
        string semids = "";
        for (int j = 0; j < arrsemid.Length; j++)
        {
            sbdelqry.Append("," + arrsemid[j]);
            // semids ends with a trailing comma; for example semester ids 3 and 5 give "3,5,".
            semids += arrsemid[j] + ",";
        }
        sbdelqry.Append(")");
        objdal = new CAPAdminDAL();
        return objdal.SaveFeedbackSettings(sbdelqry.ToString(), dtsettings,semids);
    }
    [AjaxMethodAttribute]
    public string RemoveSetting(int branchid,int semesterid,int term)
    {
        objdal = new CAPAdminDAL();
        return objdal.DeleteFeedbackSetting(branchid, semesterid, term);
    }
    [AjaxMethodAttribute]
    public string UpdateSetting(int branchid, int semesterid,int term, string fromdate, string todate)
    {
        fromdate = General.DateConversion(fromdate);
        // As in InsertFeedbackSettings, the end date gets 11:59 PM so that whole day is included.
        todate = General.DateConversion(todate) + " 11:59 PM";
        objdal = new CAPAdminDAL();
        return objdal.UpdateFeedbackSetting(branchid, semesterid, term, fromdate, todate);
    }
}
