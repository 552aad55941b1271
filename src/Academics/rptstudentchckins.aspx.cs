/*
 * Builds an HTML report of student check-in and check-out times for a date range.
 * ShowStudentsCheckIn converts both dates, fetches a student table and a check-in table, and keeps
 * only the days in the range that have at least one check-in. It writes two header rows with an In
 * and Out pair per kept day. For each branch and semester pair, and each section, it then adds a
 * heading row followed by one row per student. Each of those rows shows the first and last check
 * time per day.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Ajax;

public partial class Academics_rptstudentchckins : System.Web.UI.Page
{
    

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Registered on first load only, not on postbacks.
            Ajax.Utility.RegisterTypeForAjax(typeof(Academics_rptstudentchckins));
            Ajax.Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        }
    }

    [AjaxMethod]
    public string ShowStudentsCheckIn(int courseid, int[] arrbranchid, int[] arrsemid, int[] arrbatch, string[] arrbranchname,
                                        string[] arrsemstername, int sectionid,string fromdate,string todate, int branchid,int semesterid)
    {
        StringBuilder sbData = new StringBuilder();
        // currentSection keeps the caller's section because sectionid is overwritten and
        // incremented inside the loops below.
        int noSections = 0;
        int currentSection = sectionid;
  
        fromdate = General.DateConversion(fromdate);
        todate = General.DateConversion(todate);
        NsCAPDAL.CAPAdminDAL objAdmin = new NsCAPDAL.CAPAdminDAL();
        // Data is fetched for the single branchid, semesterid and sectionid passed; the loops then
        // filter these rows by the array values, so a pair with no matching rows produces no
        // group.
        DataSet dsData = objAdmin.GetStudentsCheckins(courseid, branchid, semesterid, sectionid, fromdate, todate);

        // Table 0 holds students and table 1 check-ins; a null result or fewer than two tables
        // gives the error span.
        if (dsData != null&& dsData.Tables.Count>=2)
        {
            DataTable dtStudents = dsData.Tables[0];
            DataTable dtCheckIns = dsData.Tables[1];
            DataTable dtDates = new DataTable();
            dtDates.Columns.Add("checkdate", typeof(string));

            DateTime _fromDate, _toDate;
            // Walks each day from fromdate to todate inclusive; a range of the 1st to 3rd with
            // check-ins on the 1st and 3rd keeps two date columns, and a reversed range keeps
            // none.
            for (_fromDate = Convert.ToDateTime(fromdate), _toDate = Convert.ToDateTime(todate);
                _fromDate <= _toDate; _fromDate = _fromDate.AddDays(1))
            {
                // The dd/MM/yyyy format must match the checkdate text in the check-in table for
                // the filter to find rows.
                DataRow[] _check = dtCheckIns.Select("checkdate='" + _fromDate.ToString("dd/MM/yyyy") + "'");
                if (_check.Length > 0)
                {
                    DataRow drNew = dtDates.NewRow();
                    drNew["checkdate"] = _fromDate.ToString("dd/MM/yyyy");
                    dtDates.Rows.Add(drNew);
                }
            }
            int sno = 1;
            // Four fixed columns plus two per kept date, so three dates give 10; used as the
            // colspan of each group heading.
            int numCols = 4 + (dtDates.Rows.Count * 2);
            sbData.Append("<div id='tblReport' style='background-color:White;width:1000px;overflow-x:scroll'>");
            sbData.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
            sbData.Append("<tr class='reportHeading2WithBackground'>");
            sbData.Append("<td class='headcellBorder'>Sl.No</td>");
            sbData.Append("<td class='headcellBorder' align='left'>Roll.No</td>");
            sbData.Append("<td class='headcellBorder' align='left'>Device.ID</td>");
            sbData.Append("<td class='headcellBorder' align='left'>Student Name</td>");

            foreach (DataRow dr in dtDates.Rows)
            {
                sbData.Append("<td class='headcellBorder' colspan='2' align='center'>" + dr["checkdate"].ToString() + "</td>");
            }
            sbData.Append("</tr>");

            sbData.Append("<tr class='reportHeading2WithBackground'>");
            sbData.Append("<td class='headcellBorder' colspan='4'>&nbsp;</td>");
            foreach (DataRow dr in dtDates.Rows)
            {
                sbData.Append("<td class='headcellBorder' align='center'>In</td><td class='headcellBorder' align='center'>Out</td>");
            }
            sbData.Append("</tr>");
            // arrbranchname is indexed like arrbranchid, and arrsemstername and arrbatch like
            // arrsemid, so those arrays must be at least as long.
            for (int i = 0; i < arrbranchid.Length; i++)
            {
                for (int j = 0; j < arrsemid.Length; j++)
                {
                    noSections = 1;
                        // A section below 1 means all sections: the count comes from
                        // GetBranchSections, defaults to 1 when missing or zero, and counting
                        // starts at section 1.
                        if (currentSection < 1)
                        {
                            DataTable dtSectionNames = objAdmin.GetBranchSections(courseid, arrbranchid[i], arrbatch[j]);
                            if (dtSectionNames != null)
                            {
                                if (dtSectionNames.Rows.Count > 0)
                                {
                                    noSections = Convert.ToInt16(dtSectionNames.Rows[0]["noofsections"]);
                                }
                            }
                            noSections = noSections == 0 ? 1 : noSections;
                            sectionid = 1;
                        }
                        else
                        {
                            sectionid = currentSection;
                        }
                    // sectionid advances after each pass, so a count of 3 visits sections 1, 2 and
                    // 3; a fixed section makes one pass.
                    for (int k = 1; k <= noSections; k++)
                    {
                        // Students in each group are ordered by rollno.
                        DataRow[] drRolls = dtStudents.Select("branchid=" + arrbranchid[i] + " and semesterid=" + arrsemid[j] + " and sectionid=" + sectionid, "rollno");
                        if (drRolls.Length > 0)
                        {
                            // Adding 64 turns section 1 into 'A' and 2 into 'B'.
                            char sech = (char)(sectionid + 64);
                            sbData.Append("<tr><td align='left' colspan='" + numCols + "' class='cellBorder'><b>" + arrbranchname[i] + ", "
                                                + arrsemstername[j] + "- " + sech + "</b></td></tr>");
                            foreach (DataRow dRow in drRolls)
                            {
                                sbData.Append("<tr>");
                                // The serial number runs across all groups and does not restart
                                // per section.
                                sbData.Append("<td class='cellBorder'>" + sno + "</td>");
                                sbData.Append("<td class='cellBorder'>" + dRow["rollno"].ToString() + "</td>");
                                sbData.Append("<td class='cellBorder'>" + dRow["deviceid"].ToString() + "</td>");
                                sbData.Append("<td class='cellBorder'>" + dRow["studentname"].ToString() + "</td>");
                                // Students without a device id get dashes for every date; the
                                // others are matched to check-ins by userid equal to deviceid.
                                if (dRow["deviceid"] != DBNull.Value)
                                {
                                    foreach (DataRow drDate in dtDates.Rows)
                                    {
                                        DataRow[] dtrCheckins = dtCheckIns.Select("userid='" + dRow["deviceid"].ToString() + "' and checkdate='"
                                                                    + drDate["checkdate"].ToString() + "'");
                                        // With two or more records the first matching row is shown
                                        // as In and the last as Out, in 12-hour form such as 02:05
                                        // PM; a single record fills In only.
                                        if (dtrCheckins.Length > 1)
                                        {
                                            sbData.Append("<td class='cellBorder' align='center'>" + Convert.ToDateTime(dtrCheckins[0]["checktime"]).ToString("hh:mm tt") + "</td>");
                                            sbData.Append("<td class='cellBorder' align='center'>" + Convert.ToDateTime(dtrCheckins[dtrCheckins.Length - 1]["checktime"]).ToString("hh:mm tt") + "</td>");
                                        }
                                        else if (dtrCheckins.Length == 1)
                                        {
                                            sbData.Append("<td class='cellBorder' align='center'>" + Convert.ToDateTime(dtrCheckins[0]["checktime"]).ToString("hh:mm tt") + "</td>");
                                            sbData.Append("<td class='cellBorder' align='center'>-</td>");
                                        }
                                        else
                                        {
                                            sbData.Append("<td class='cellBorder' align='center'>-</td>");
                                            sbData.Append("<td class='cellBorder' align='center'>-</td>");
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (DataRow drDate in dtDates.Rows)
                                    {
                                        sbData.Append("<td class='cellBorder' align='center'>-</td>");
                                        sbData.Append("<td class='cellBorder' align='center'>-</td>");
                                    }
                                }
                                sbData.Append("</tr>");
                                sno++;
                            }
                        }
                        sectionid++;
                    }
                }
            }
            sbData.Append("</table>");
            sbData.Append("</div><br/>");
            sbData.Append(General.AppendUtilityButtons(true, "doReportEmpty()"));
        }
        else
        {
            // Any failure to load both tables yields this message instead of the table and utility
            // buttons.
            sbData.Append("<span class='style24'>Error when getting data !</span>");
        }

        return sbData.ToString();
    }
}
