/*
 * Builds an HTML syllabus coverage report on an Ajax call, from one data-layer query for a course,
 * branch, semester, section and date range. Rows are grouped by distinct branch, semester, section
 * and department. Each group becomes its own table with a page break after it: a heading, a theory
 * table with one line per data row, a lab table with one line per lab subject whose cells stack
 * one line per batch, and a signature block. The report is returned as one string, and nothing is
 * kept between calls.
 */
using System;
using System.Web;
using System.Data;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Text;
using NsCAPDAL;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;

    public partial class rptsyllabuscoverage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registers the page class so its AjaxMethod methods can be called from client script.
            // The report itself is built only on those calls, not on page load.
            Ajax.Utility.RegisterTypeForAjax(typeof(rptsyllabuscoverage));
        }
        [Ajax.AjaxMethod()]
        public string ShowSyllabusCoverage(int Courseid, int Branchid, int Semesterid, Int32 Sectionid, string Fromdate, string Todate)
        {
            CAPAdminDAL objcapadmin = new CAPAdminDAL();

            // Serial counter for report lines. It is reset per group and before the theory lines,
            // but not before the lab lines.
            int i = 1;
            StringBuilder strSyllabusCoverage = new StringBuilder();
            // Fromdate is used only in this query; the report heading shows Todate alone.
            DataSet ds = objcapadmin.Getsyllabuscoverage(Courseid, Branchid, Semesterid, Sectionid, Fromdate, Todate);
            // A null data set, or one with no tables, makes the method return an empty string. A
            // table with no rows returns the No data found message instead.
            if (ds != null && ds.Tables.Count > 0)
            {
                DataTable dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    // Both the grouping and the lab list read the whole first table through its
                    // DefaultView. Distinct rows keep the order in which they first appear.
                    DataView dv = ds.Tables[0].DefaultView;
                    // Each distinct combination of branch, semester, section and department gives
                    // one report page. For example, two sections of one branch and semester give
                    // two pages.
                    DataTable dtFilter = dv.ToTable(true, new string[] { "branchname", "semestername", "section", "deptname" });

                    strSyllabusCoverage.Append("<div id='tblReport' style='background-color:White;width:1000px;overflow-x:scroll'>");
                    foreach (DataRow dr in dtFilter.Rows)
                    {
                        // Section numbers become letters by adding 64, the character code just
                        // before 'A': 1 gives 'A' and 2 gives 'B'.
                        char secname = (char)(Convert.ToInt16(dr["section"]) + 64);
                        i = 1;
                        // page-break-after makes each group print on a new page when the report is
                        // printed.
                        strSyllabusCoverage.Append("<table cellpadding='2' width='95%' cellspacing='0' class='reportTable' style='page-break-after:always'>");
                        strSyllabusCoverage.Append("<tr><td align='center' colspan='3'>");
                        strSyllabusCoverage.Append(General.ReportHead("SYLLABUS COVERAGE SHEET"));
                        // Todate comes straight from the caller, so it is encoded before being
                        // written into the heading.
                        strSyllabusCoverage.Append("<tr><td align='center' colspan='3' class='reportHeading1'>Upto&nbsp;&nbsp;" + HttpUtility.HtmlEncode(Todate) + "</td></tr>");
                        strSyllabusCoverage.Append("</td></tr>");
                        strSyllabusCoverage.Append("<tr><td valign='top' colspan='3' align='center'>");
                        strSyllabusCoverage.Append("<table cellpadding='2' cellspacing='0' width='100%'>");
                        strSyllabusCoverage.Append("<tr class='reportHeading2'>");
                        strSyllabusCoverage.Append("<td align='left' style='width:10%'>Dept</td><td style='width:1%'>:</td><td align='left' style='width:25%'>" + HttpUtility.HtmlEncode(dr["deptname"].ToString()) + "</td>");
                        // The branch cell pairs the branch name with the section letter as passed
                        // through General.GetSectionName.
                        strSyllabusCoverage.Append("<td align='left' style='width:15%'>Branch & Sec</td><td style='width:1%'>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["branchname"].ToString()) + ", " + General.GetSectionName(secname) + "</td>");
                        strSyllabusCoverage.Append("</tr>");

                        strSyllabusCoverage.Append("<tr class='reportHeading2'>");
                        strSyllabusCoverage.Append("<td align='left'>Semester</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["semestername"].ToString()) + "</td>");
                        strSyllabusCoverage.Append("</tr>");
                        strSyllabusCoverage.Append("</table>");
                        strSyllabusCoverage.Append("</td></tr>");

                        strSyllabusCoverage.Append("<tr><td colspan='3'>&nbsp;</td></tr>");
                        // Theory rows are all rows of this group whose subjecttype is not 'L'.
                        // Each becomes its own line, in table order, with no merging by subject.
                        DataRow[] drTheory = ds.Tables[0].Select("branchname='" + dr["branchname"].ToString() + "' and semestername='" + dr["semestername"].ToString() + "' and section=" + dr["section"].ToString() + " and subjecttype<>'L'");
                        // A group with no theory rows skips the theory table entirely, header
                        // included; the lab table below follows the same rule.
                        if (drTheory.Length > 0)//Theory subjects
                        {
                            strSyllabusCoverage.Append("<tr><td colspan='3' valign='top'>");
                            strSyllabusCoverage.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                            strSyllabusCoverage.Append("<tr class='reportHeading2WithBackground'>");
                            strSyllabusCoverage.Append("<td class='cellBorder'>Sl.No</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='left'>Subject</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='left'>Name of the Teacher</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'>Alloted Date</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'>No.of Periods alloted as per Class time table per week</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'>Cumulative No.of periods alloted as on date (X)</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'>No.of periods engaged so far (Y)</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'>No. of Units to be Covered as per</br>Lecture schedule</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'> No.of units of syllabus covered</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'>% of syllabus covered</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='left'>Reasons for not engaging full no.of periods alloted( Y < X )</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='left'>Remarks of HOD</td>");
                            strSyllabusCoverage.Append("</tr>");
                            i = 1;
                            foreach (DataRow drr1 in drTheory)
                            {
                                strSyllabusCoverage.Append("<tr >");
                                strSyllabusCoverage.Append("<td class='cellBorder'>" + i + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(drr1["subjectname"].ToString()) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(drr1["empname"].ToString()) + "</td>");
                                // Each empty value is written as &nbsp;, so every bordered cell
                                // has content.
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (drr1["uptodate"].ToString() == string.Empty ? "&nbsp;" : HttpUtility.HtmlEncode(drr1["uptodate"].ToString())) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (drr1["nopaspertt"].ToString() == string.Empty ? "&nbsp;" : HttpUtility.HtmlEncode(drr1["nopaspertt"].ToString())) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (drr1["cnopasondate"].ToString() == string.Empty ? "&nbsp;" : HttpUtility.HtmlEncode(drr1["cnopasondate"].ToString())) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (drr1["nopengaged"].ToString() == string.Empty ? "&nbsp;" : HttpUtility.HtmlEncode(drr1["nopengaged"].ToString())) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (drr1["noutobecovered"].ToString() == string.Empty ? "&nbsp;" : HttpUtility.HtmlEncode(drr1["noutobecovered"].ToString())) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (drr1["noucovered"].ToString() == string.Empty ? "&nbsp;" : HttpUtility.HtmlEncode(drr1["noucovered"].ToString())) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (drr1["ucoveredpercent"].ToString() == string.Empty ? "&nbsp;" : HttpUtility.HtmlEncode(drr1["ucoveredpercent"].ToString())) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='left'>" + (drr1["facultyremarks"].ToString() == string.Empty ? "&nbsp;" : HttpUtility.HtmlEncode(drr1["facultyremarks"].ToString())) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='left'>" + (drr1["hodremarks"].ToString() == string.Empty ? "&nbsp;" : HttpUtility.HtmlEncode(drr1["hodremarks"].ToString())) + "</td>");
                                strSyllabusCoverage.Append("</tr>");
                                i += 1;
                            }
                            strSyllabusCoverage.Append("</table>");
                            strSyllabusCoverage.Append("</td></tr>");
                        }
                        // The lab list is rebuilt from the full table for every group. It is made
                        // distinct on branch, semester, section, subject id, name and type, so a
                        // lab with several batch rows gives a single line.
                        DataView dvLab = ds.Tables[0].DefaultView;
                        DataTable dtLab = dvLab.ToTable(true, new string[] { "branchname", "semestername", "section", "subjectid", "subjectname", "subjecttype" });
                        DataTable dtLabFilter = dtLab;
                        // drTheory is reused here to hold this group's lab subjects, those with
                        // subjecttype 'L'.
                        drTheory = dtLabFilter.Select("branchname='" + dr["branchname"].ToString() + "' and semestername='" + dr["semestername"].ToString() + "' and section=" + dr["section"].ToString() + " and subjecttype='L'");
                        if (drTheory.Length > 0)//Lab subjects
                        {
                            strSyllabusCoverage.Append("<tr><td colspan='3' valign='top'>");
                            strSyllabusCoverage.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                            strSyllabusCoverage.Append("<tr class='reportHeading2WithBackground'>");
                            strSyllabusCoverage.Append("<td class='cellBorder'>Sl.No</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='left'>Lab</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='left'>Name of the Teacher</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'>Alloted Date</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'>No.of Periods alloted per week</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'>Cumulative No.of periods alloted as on date (X)</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'>No.of periods engaged so far (Y)</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'>No. of Experiments to be Covered as per Lecture schedule</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'> No.of Experiments completed</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='center'>% of experiments covered</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='left'>Reasons for not engaging full no.of periods alloted  ( Y < X )</td>");
                            strSyllabusCoverage.Append("<td class='cellBorder' align='left'>Remarks of HOD</td>");
                            strSyllabusCoverage.Append("</tr>");
                            // i is not reset before this loop, so lab numbering carries on after
                            // the theory lines. For example, three theory lines make the first lab
                            // number 4; with no theory lines it starts at 1.
                            foreach (DataRow drr1 in drTheory)
                            {
                                strSyllabusCoverage.Append("<tr >");
                                strSyllabusCoverage.Append("<td class='cellBorder'>" + i + "</td>");
                                // Batches are matched on subject id, section, branch and semester.
                                DataRow[] drLabBatches = ds.Tables[0].Select("subjectid=" + drr1["subjectid"].ToString() + " and section=" + drr1["section"].ToString() + " and branchname='" + drr1["branchname"].ToString() + "' and semestername='" + drr1["semestername"].ToString() + "'");
                                // Each accumulator gathers one labelled line per batch row. For
                                // example, batches 1 and 2 with 10 and 12 periods engaged give
                                // "Batch-1: 10" and "Batch-2: 12" on separate lines of that cell.
                                string nopaspertt = string.Empty;
                                string cnopasondate = string.Empty;
                                string nopengaged = string.Empty;
                                string noutobecovered = string.Empty;
                                string noucovered = string.Empty;
                                string ucoveredpercent = string.Empty;
                                string ltidname = string.Empty;
                                string facultyremarks = string.Empty;
                                string hodremarks = string.Empty;
                                string labuptodate = string.Empty;
                                // Batch rows are taken in table order, and each line is labelled
                                // with the row's batch id rather than a counter.
                                foreach (DataRow drrb in drLabBatches)
                                {
                                    // The label and every value are encoded before joining; the
                                    // line breaks are added afterwards so they stay markup.
                                    string batchLabel = "Batch-" + HttpUtility.HtmlEncode(drrb["batchid"].ToString()) + ": ";
                                    nopaspertt = nopaspertt + batchLabel + HttpUtility.HtmlEncode(drrb["nopaspertt"].ToString()) + "<br/>";
                                    cnopasondate = cnopasondate + batchLabel + HttpUtility.HtmlEncode(drrb["cnopasondate"].ToString()) + "</br>";
                                    nopengaged = nopengaged + batchLabel + HttpUtility.HtmlEncode(drrb["nopengaged"].ToString()) + "</br>";
                                    noutobecovered = noutobecovered + batchLabel + HttpUtility.HtmlEncode(drrb["noutobecovered"].ToString()) + "</br>";
                                    noucovered = noucovered + batchLabel + HttpUtility.HtmlEncode(drrb["noucovered"].ToString()) + "</br>";
                                    ucoveredpercent = ucoveredpercent + batchLabel + HttpUtility.HtmlEncode(drrb["ucoveredpercent"].ToString()) + "</br>";
                                    // Teacher, remarks and date are listed the same way, a line per batch.
                                    ltidname = ltidname + batchLabel + HttpUtility.HtmlEncode(drrb["empname"].ToString()) + "<br/>";
                                    facultyremarks = facultyremarks + batchLabel + HttpUtility.HtmlEncode(drrb["facultyremarks"].ToString()) + "<br/>";
                                    hodremarks = hodremarks + batchLabel + HttpUtility.HtmlEncode(drrb["hodremarks"].ToString()) + "<br/>";
                                    labuptodate = labuptodate + batchLabel + HttpUtility.HtmlEncode(drrb["uptodate"].ToString()) + "<br/>";
                                }
                                // The subject name comes from the distinct lab row. The other
                                // cells use the stacked batch text, or &nbsp; when it is empty.
                                strSyllabusCoverage.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(drr1["subjectname"].ToString()) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='left'>" + (ltidname == string.Empty ? "&nbsp;" : ltidname) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (labuptodate == string.Empty ? "&nbsp;" : labuptodate) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (nopaspertt == string.Empty ? "&nbsp;" : nopaspertt) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (cnopasondate == string.Empty ? "&nbsp;" : cnopasondate) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (nopengaged == string.Empty ? "&nbsp;" : nopengaged) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (noutobecovered == string.Empty ? "&nbsp;" : noutobecovered) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (noucovered == string.Empty ? "&nbsp;" : noucovered) + "</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='center'>" + (ucoveredpercent == string.Empty ? "&nbsp;" : ucoveredpercent) + "</td>");
                                // Remark cells always end with an extra &nbsp;, even when they
                                // hold text.
                                strSyllabusCoverage.Append("<td class='cellBorder' align='left'>" + (facultyremarks == string.Empty ? "&nbsp;" : facultyremarks) + "&nbsp;</td>");
                                strSyllabusCoverage.Append("<td class='cellBorder' align='left'>" + (hodremarks == string.Empty ? "&nbsp;" : hodremarks) + "&nbsp;</td>");
                                strSyllabusCoverage.Append("</tr>");
                                // The same counter continues into the next lab line; it is reset
                                // only at the start of the next group.
                                i += 1;
                            } strSyllabusCoverage.Append("</table>");
                            strSyllabusCoverage.Append("</td></tr>");
                        }
                        // Each group closes with blank space for the DAA or principal's remarks
                        // and a signature row. Its three cells match the three-column layout that
                        // every colspan in the group table uses.
                        strSyllabusCoverage.Append("<tr><td style='height:50px' colspan='3'>&nbsp;</td></tr>");
                        strSyllabusCoverage.Append("<tr><td colspan='3' align='center' class='reportHeading1'>Remarks of DAA / PRINCIPAL</td></tr>");
                        strSyllabusCoverage.Append("<tr><td style='height:50px' colspan='3'>&nbsp;</td></tr>");
                        strSyllabusCoverage.Append("<tr>");
                        strSyllabusCoverage.Append("<td align='center' class='reportHeading2' style='width:33%'>Dept. Academic Co-ordinator</td>");
                        strSyllabusCoverage.Append("<td align='center' class='reportHeading2' style='width:33%'>HOD</td>");
                        strSyllabusCoverage.Append("<td align='center' class='reportHeading2'>Dean Academic Affairs</td>");
                        strSyllabusCoverage.Append("</tr>");
                        strSyllabusCoverage.Append("</table>");
                    }
                    // The outer scrolling div wraps all groups, and the utility buttons are
                    // appended once, after it.
                    strSyllabusCoverage.Append("</div>");
                    // The script handed to AppendUtilityButtons empties the element with id
                    // divreport and then calls ResizeIFrame.
                    strSyllabusCoverage.Append("<br/>"+General.AppendUtilityButtons(true, "$('#divreport').html('');ResizeIFrame();"));
                }
                else
                {
                    strSyllabusCoverage.Append("<span class='style24'>No data found !</span>");
                }
            }
            return strSyllabusCoverage.ToString();
        }

    }
