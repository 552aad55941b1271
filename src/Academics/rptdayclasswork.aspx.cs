/*
 * Builds the day class work report for one date as an HTML string, which client script fetches
 * through the Ajax methods registered on page load. ShowDayClassWork walks the branches, semesters
 * and sections passed in as parallel arrays for one course. ShowDayClassWork_AllCourses instead
 * loads branches, semesters and section counts for each course from the data layer. Both call
 * GetDayClassWork once per section and merge its logged work with the timetable into one row per
 * subject, period and batch. They then write a table of periods with attendance counts and absent
 * roll numbers. Each method assigns the objdal field before its first query, and the result is one
 * outer table inside a div followed by the utility buttons.
 */
using Ajax;
using NsCAPDAL;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
public partial class Academics_rptdayclasswork : System.Web.UI.Page
{
    /// <summary>
    /// Data access object used by both report methods; each method assigns a new instance at its
    /// start, so neither depends on an instance made by the other or by page load.
    /// </summary>
    CAPAdminDAL objdal;
    /// <summary>
    /// Registers this page and AjaxGeneral with the Ajax library on every load, postbacks included,
    /// so client script can call the members marked [AjaxMethod] below.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_rptdayclasswork));
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
    }

    /// <summary>
    /// Builds the report for one course from caller-supplied parallel arrays: arrbranchid goes with
    /// arrbranchname by branch index, and arrsemid goes with arrbatch and arrsemstername by
    /// semester index. A sectionid below 1 reports every section of each branch and batch; any
    /// other value reports only that section. Empty branch or semester arrays give just the heading
    /// and the buttons.
    /// </summary>
    [AjaxMethod]
    public string ShowDayClassWork(int courseid, int[] arrbranchid, int[] arrsemid, int[] arrbatch, string[] arrbranchname, string[] arrsemstername, int sectionid, string searchdate, string coursename)
    {
        StringBuilder sbreport = new StringBuilder();
        objdal = new CAPAdminDAL();
        // Keeps the requested section, because sectionid itself is reused below as a running
        // counter that is reset for each semester and incremented after each section pass.
        int _sectionid = sectionid;

        sbreport.Append("<div id='tblReport' style='background-color:White;width:1000px'>");
        sbreport.Append("<table width='95%' cellpadding='2' cellspacing='0'>");
        // The heading row spans both columns of the outer table, which later holds the two-cell
        // signature rows; searchdate is placed in the title as given.
        sbreport.Append("<tr><td align='center' colspan='2'>" + General.ReportHead("DAY CLASS WORK REPORT ON " + searchdate) + "</td></tr>");

        for (int b = 0; b < arrbranchid.Length; b++)
        {
            for (int i = 0; i < arrsemid.Length; i++)
            {
                //Get Sectons
                int noofsections = 1;
                // All-sections mode: the section count comes from the branch section data for the
                // batch at the same index as the semester, and numbering restarts at section 1 for
                // each semester; with no rows it stays at one section.
                if (_sectionid < 1)
                {
                    DataTable dtbranchsection = objdal.GetBranchSections(courseid, arrbranchid[b], arrbatch[i]);
                    if (dtbranchsection != null && dtbranchsection.Rows.Count > 0)
                    {
                        // Only the first row's noofsections is read; for example a value of 3
                        // makes the section loop run for sections 1, 2 and 3.
                        noofsections = Convert.ToInt16(dtbranchsection.Rows[0]["noofsections"]);
                    }
                    sectionid = 1;
                }
                else
                {
                    // Single-section mode: noofsections stays 1, so the loop below runs once for
                    // the requested section.
                    sectionid = _sectionid;
                }

                // z only counts passes; sectionid supplies the id for each query and header, and
                // it is incremented at the bottom of every pass.
                for (int z = 1; z <= noofsections; z++)
                {
                    // GetDayClassWork fills these out parameters; CoveredPeriods bounds the period
                    // loop and Totalstudents is the figure printed in the section header.
                    int CoveredPeriods = 0, Totalstudents = 0;

                    // The returned tables are read by position: 0 logged work summary, 1
                    // attendance rows, 2 timetable periods, 3 students, 4 elective students.
                    DataSet summaryds = objdal.GetDayClassWork(searchdate, courseid, arrbranchid[b], arrsemid[i], sectionid, out CoveredPeriods, out Totalstudents);
                    if (summaryds != null)
                    {
                        // A null data set, or one holding a single table, writes no block for this
                        // section, but sectionid still advances at the bottom of the loop.
                        if (summaryds.Tables.Count > 1)
                        {
                            DataTable dtsummary = summaryds.Tables[0];
                            DataTable dtpresentabsent = summaryds.Tables[1];
                            DataTable dtperiod = summaryds.Tables[2];
                            DataTable dtstudents = summaryds.Tables[3];
                            DataTable dtelstudents = summaryds.Tables[4];

                            // Clone copies the summary's columns without its rows; the extra
                            // batchid column lets one subject held in one period appear once per
                            // lab batch.
                            DataTable _dtsummary = dtsummary.Clone();
                            _dtsummary.Columns.Add("batchid", typeof(byte));
                            // Each timetable row adds at most one row to _dtsummary when logged
                            // work matches it, and exactly one timetable-only row when nothing
                            // matches.
                            foreach (DataRow dr in dtperiod.Rows)
                            {
                                // The LIKE filter finds summary rows for the subject whose
                                // noofperiods text contains the period number, so work logged once
                                // for several periods is split out per period; e.g. timetable
                                // period 3 for subject 7 matches a subject 7 row whose noofperiods
                                // includes 3.
                                DataRow[] adrs = dtsummary.Select("subjectid=" + dr["subjectid"].ToString() + " and noofperiods like '%" + dr["periodno"].ToString() + "%'");
                                if (adrs.Length > 0)
                                {
                                    foreach (DataRow adr in adrs)
                                    {
                                        //Check Any row exists for current lab subject 
                                        DataRow[] latestsummary = _dtsummary.Select("subjectid=" + dr["subjectid"].ToString() + " and noofperiods=" + dr["periodno"].ToString() + " and batchid=" + dr["batchid"].ToString());
                                        // Only the first matching summary row is copied for a
                                        // given subject, period and batch, because once it is
                                        // added every later match finds it here.
                                        if (latestsummary.Length == 0)
                                        {
                                            DataRow r = _dtsummary.NewRow();
                                            r["employeename"] = adr["employeename"].ToString();
                                            r["subjectname"] = adr["subjectname"].ToString();
                                            r["unit"] = adr["unit"].ToString();
                                            // The period number and batch come from the timetable
                                            // row rather than the summary, so each copy holds
                                            // exactly one period and one batch.
                                            r["noofperiods"] = dr["periodno"];
                                            r["topics"] = adr["topics"];
                                            r["subjectid"] = adr["subjectid"];
                                            r["subjecttype"] = adr["subjecttype"];
                                            r["batchid"] = dr["batchid"];
                                            _dtsummary.Rows.Add(r);
                                        }
                                    }
                                }
                                else
                                {
                                    // No logged work matches this timetable slot: the row uses the
                                    // timetable's faculty and subject with '-' for unit and
                                    // topics, so the scheduled period still appears in the report.
                                    DataRow r = _dtsummary.NewRow();
                                    r["employeename"] = dr["faculty"].ToString();
                                    r["subjectname"] = dr["subjectname"].ToString();
                                    r["unit"] = "-";
                                    r["noofperiods"] = dr["periodno"];
                                    r["topics"] = "-";
                                    r["subjectid"] = dr["subjectid"];
                                    r["batchid"] = dr["batchid"];
                                    r["subjecttype"] = dr["subjecttype"];
                                    _dtsummary.Rows.Add(r);
                                }
                            }

                            // Section header with course, branch (left out when the branch id is
                            // 0), semester, section name and the Totalstudents value from
                            // GetDayClassWork, written before the per-row counts below overwrite
                            // that variable.
                            sbreport.Append("<tr><td  class='reportData1' colspan='2'>");
                            sbreport.Append("<div style='float:left'><b>Course:</b>&nbsp;" + coursename + "</div><div style='float:left;width:15px'>&nbsp;</div>");
                            if (arrbranchid[b] != 0)
                            {
                                sbreport.Append("<div style='float:left'><b>Branch:</b>&nbsp;" + arrbranchname[b] + "</div><div style='float:left;width:15px'>&nbsp;</div>");                                
                            }
                            sbreport.Append("<div style='float:left'><b>Semester:</b>&nbsp;" + arrsemstername[i] + "</div>");
                            sbreport.Append("<div style='float:left;width:15px'>&nbsp;</div>");
                            sbreport.Append("<div style='float:left'><b>Section:</b>&nbsp;" + General.GetSectionName(sectionid) + "</div>");
                            sbreport.Append("<div style='float:left;width:15px'>&nbsp;</div>");
                            sbreport.Append("<div style='float:left'><b>Total No of Students:</b>&nbsp;" + Totalstudents + "</div>");
                            sbreport.Append("</td></tr>");
                            sbreport.Append("<tr><td valign='top' colspan='2'>");
                            sbreport.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                            // Column headings; each data row writes its count cells in this order:
                            // Present, Absent, then absent roll numbers.
                            sbreport.Append("<tr class='reportHeading2WithBackground'>");
                            sbreport.Append("<td align='center'>Period</td>");
                            sbreport.Append("<td align='left'>Subject</td>");
                            sbreport.Append("<td align='left'>Name of the staff</td>");
                            sbreport.Append("<td align='left'>Unit.No</td>");
                            sbreport.Append("<td align='left'>Topics Covered</td>");
                            sbreport.Append("<td align='center'>No.Of students</br>Present</td>");
                            sbreport.Append("<td align='center'>No.Of students</br>Absent</td>");
                            sbreport.Append("<td align='center'>Roll.No's</br>Absent Students</td>");
                            sbreport.Append("</tr>");
                            DataRow[] periodrows = null;
                            // Periods run from 1 to CoveredPeriods, and a period with no merged
                            // rows still gets a dash row, so every covered period is listed; with
                            // CoveredPeriods 0 only the headings are written.
                            for (int j = 1; j <= CoveredPeriods; j++)
                            {
                                // Several rows can share a period, as with lab batches or
                                // electives; sorting by batchid puts batch 0 first and then the
                                // batches in order.
                                periodrows = _dtsummary.Select("noofperiods=" + j, "batchid");
                                if (periodrows.Length > 0)
                                {
                                    foreach (DataRow _sum in periodrows)
                                    {
                                        sbreport.Append("<tr>");
                                        sbreport.Append("<td class='cellBorder'>" + j + "</td>");
                                        // Subjects of type L get their batch appended, e.g. batch
                                        // 2 shows as "(Batch-2)"; the text fields in this and the
                                        // next cells are HTML-encoded.
                                        sbreport.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(_sum["subjectname"].ToString()) + (_sum["subjecttype"].ToString() == "L" ? " (Batch-" + _sum["batchid"].ToString() + ")" : string.Empty) + "</td>");
                                        sbreport.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(_sum["employeename"].ToString()) + "</td>");
                                        sbreport.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(_sum["unit"].ToString()) + "</td>");
                                        sbreport.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(_sum["topics"].ToString()) + "</td>");
                                        DataRow[] activestudents;
                                        // Each of the three paths below reassigns presentcount to
                                        // the number of attendance rows selected for this period,
                                        // and those same rows supply the roll numbers listed as
                                        // absent.
                                        int presentcount = periodrows.Length;
                                        StringBuilder strabsent = new StringBuilder();
                                        // A batchid of 0 takes the class-wide path: an ordinary
                                        // subject uses every student in table 3 and every
                                        // attendance row for the period, while an elective (type
                                        // Z) limits both the total and the rows to the elective's
                                        // subject id.
                                        if (_sum["batchid"].ToString() == "0")
                                        {
                                            if (_sum["subjecttype"].ToString() != "Z")
                                            {
                                                // Replaces the header's total with the student count
                                                // for this row's group; each path sets it before the
                                                // arithmetic below.
                                                Totalstudents = dtstudents.Rows.Count;
                                                activestudents = dtpresentabsent.Select("periodno=" + j, "rollno");
                                                presentcount = activestudents.Length;
                                                foreach (DataRow dr in activestudents)
                                                {
                                                    strabsent.Append(dr["rollno"].ToString() + ", ");
                                                }
                                            }
                                            else
                                            { //Z= Electives
                                                // Elective students are matched on electiveid equal
                                                // to the row's subjectid.
                                                DataRow[] electivestudents = dtelstudents.Select("electiveid=" + _sum["subjectid"].ToString());
                                                Totalstudents = electivestudents.Length;
                                                activestudents = dtpresentabsent.Select("periodno=" + j + " and subjectid=" + _sum["subjectid"].ToString(), "rollno");
                                                presentcount = activestudents.Length;
                                                foreach (DataRow dr in activestudents)
                                                {
                                                    strabsent.Append(dr["rollno"].ToString() + ", ");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //Lab Batches
                                            activestudents = dtstudents.Select("batchid=" + _sum["batchid"].ToString());
                                            // Lab batch path: the total is the number of students
                                            // in this batch, and only attendance rows for this
                                            // period and batch are counted.
                                            Totalstudents = activestudents.Length;
                                            activestudents = dtpresentabsent.Select("periodno=" + j + " and batchid=" + _sum["batchid"].ToString(), "rollno");
                                            presentcount = activestudents.Length;
                                            foreach (DataRow dr in activestudents)
                                            {
                                                strabsent.Append(dr["rollno"].ToString() + ", ");
                                            }
                                        }
                                        // The Present cell is the total minus the counted
                                        // attendance rows, and the Absent cell is that count; e.g.
                                        // 60 students with 4 rows gives 56 and 4.
                                        sbreport.Append("<td class='cellBorder' align='center'>" + Convert.ToString(Totalstudents - presentcount) + "</td>");
                                        sbreport.Append("<td class='cellBorder' align='center'>" + presentcount + "</td>");
                                        // Roll numbers were appended as "n, "; Trim and then
                                        // TrimEnd(',') drop the trailing separator, so "12, 15, "
                                        // becomes "12, 15", and the &nbsp; keeps the cell from
                                        // being empty when no one is listed.
                                        sbreport.Append("<td class='cellBorder' align='left'>" + strabsent.ToString().Trim().TrimEnd(',') + "&nbsp;</td>");
                                        sbreport.Append("</tr>");
                                    }
                                }
                                else
                                {
                                    // No merged row exists for this period: a row of dashes keeps
                                    // the period sequence unbroken.
                                    sbreport.Append("<tr>");
                                    sbreport.Append("<td class='cellBorder'>" + j + "</td>");
                                    sbreport.Append("<td class='cellBorder'>-</td>");
                                    sbreport.Append("<td class='cellBorder'>-</td>");
                                    sbreport.Append("<td class='cellBorder'>-</td>");
                                    sbreport.Append("<td class='cellBorder'>-</td>");
                                    sbreport.Append("<td class='cellBorder'>-</td>");
                                    sbreport.Append("<td class='cellBorder'>-</td>");
                                    sbreport.Append("<td class='cellBorder'>-</td>");
                                    sbreport.Append("</tr>");
                                }
                            }
                            sbreport.Append("</table>");
                            sbreport.Append("</td></tr>");

                            // A spacer and a signature row close every section block, so each
                            // section prints with its own HOD and Principal lines.
                            sbreport.Append("<tr><td style='height:30px' colspan='2'>&nbsp;</td></tr>");
                            sbreport.Append("<tr class='reportData1'>");
                            sbreport.Append("<td style='width:40%' align='center'><b>Signature of HOD</b></td>");
                            sbreport.Append("<td  align='center'><b>Principal</b></td>");
                            sbreport.Append("</tr>");
                            sbreport.Append("<tr><td colspan='2'>&nbsp;</td></tr>");
                        }
                    }
                    //Increment the section and get details 
                    sectionid++;
                }
            }
        }
        // Closes the outer table and the wrapper div opened at the start; the utility buttons
        // follow the div, with doReportEmpty() passed to General.AppendUtilityButtons.
        sbreport.Append("</table>");
        sbreport.Append("</div>");
        sbreport.Append("<br/>" + General.AppendUtilityButtons(true, "doReportEmpty()"));
        return sbreport.ToString();

    }

    /// <summary>
    /// Builds the same report for several courses, with arrcoursename indexed like arrcourseid.
    /// Branches, semesters and section counts are loaded for each course instead of being passed
    /// in, and every section of every branch and semester is reported.
    /// </summary>
    [AjaxMethod]
    public string ShowDayClassWork_AllCourses(int[] arrcourseid, string[] arrcoursename, string searchdate)
    {
        StringBuilder sbreport = new StringBuilder();
        objdal = new CAPAdminDAL();

        sbreport.Append("<div id='tblReport' style='background-color:White;width:1000px'>");
        sbreport.Append("<table width='95%' cellpadding='2' cellspacing='0'>");
        sbreport.Append("<tr><td align='center' colspan='2'>" + General.ReportHead("DAY CLASS WORK REPORT ON " + searchdate) + "</td></tr>");
        for (int courseindex = 0; courseindex < arrcourseid.Length; courseindex++)
        {
            //Get branches and Batches (Courses
            DataSet dsbranchball = objdal.GetBranchesAndSemestersByCourseId(arrcourseid[courseindex], true);
            // A course whose lookup returns null or fewer than four tables is skipped. Table 0
            // supplies branches, table 1 rows carrying batch, semesterid and semestername, and
            // table 3 the section counts by course, branch and batch.
            if (dsbranchball != null && dsbranchball.Tables.Count >= 4)
            {
                DataTable dtbranches = dsbranchball.Tables[0];
                DataTable dtbatch = dsbranchball.Tables[1];
                DataTable dtcoursesections = dsbranchball.Tables[3];
                // Rows with a null batch are left out, since the batch value is needed in the
                // section lookup filter.
                DataRow[] dtintakeRows = dtbatch.Select("batch is not null");
                foreach (DataRow branchrow in dtbranches.Rows)
                {
                    //Semesters            
                    foreach (DataRow dr in dtintakeRows)
                    {
                        // Defaults to one section when no section row matches the course, branch
                        // and batch.
                        int noofsections = 1;
                        //Get Sectons
                        DataRow[] dtbranchsectionRow = dtcoursesections.Select("courseid=" + arrcourseid[courseindex] + " and branchid=" + branchrow["branchid"].ToString() + " and batch=" + dr["batch"].ToString());
                        if (dtbranchsectionRow.Length > 0)
                        {
                            // For example, noofsections 2 reports sections 1 and 2 for this branch
                            // and semester.
                            noofsections = Convert.ToInt16(dtbranchsectionRow[0]["noofsections"]);
                        }
                        //loop Sections
                        for (int z = 1; z <= noofsections; z++)
                        {
                            // Unlike ShowDayClassWork, the section id passed on is z itself, and
                            // branchid and semesterid are converted to Int16 from the lookup rows.
                            int CoveredPeriods = 0, Totalstudents = 0;
                            DataSet summaryds = objdal.GetDayClassWork(searchdate, arrcourseid[courseindex], Convert.ToInt16(branchrow["branchid"]), Convert.ToInt16(dr["semesterid"]), z, out CoveredPeriods, out Totalstudents);
                            if (summaryds != null)
                            {
                                // As in the single-course report, a null result or a single-table
                                // result writes no block for this section.
                                if (summaryds.Tables.Count > 1)
                                {
                                    DataTable dtsummary = summaryds.Tables[0];
                                    DataTable dtpresentabsent = summaryds.Tables[1];
                                    DataTable dtperiod = summaryds.Tables[2];
                                    DataTable dtstudents = summaryds.Tables[3];
                                    DataTable dtelstudents = summaryds.Tables[4];

                                    // Merges logged work with the timetable as ShowDayClassWork
                                    // does, giving one row per subject, period and batch; the loop
                                    // variable is dr1 because dr already names the semester row.
                                    DataTable _dtsummary = dtsummary.Clone();
                                    _dtsummary.Columns.Add("batchid", typeof(byte));
                                    foreach (DataRow dr1 in dtperiod.Rows)
                                    {
                                        // Same period-number match against noofperiods text; a
                                        // timetable slot with no match falls through to the
                                        // timetable-only row below.
                                        DataRow[] adrs = dtsummary.Select("subjectid=" + dr1["subjectid"].ToString() + " and noofperiods like '%" + dr1["periodno"].ToString() + "%'");
                                        if (adrs.Length > 0)
                                        {
                                            foreach (DataRow adr in adrs)
                                            {
                                                //Check Any row exists for current lab subject 
                                                DataRow[] latestsummary = _dtsummary.Select("subjectid=" + dr1["subjectid"].ToString() + " and noofperiods=" + dr1["periodno"].ToString() + " and batchid=" + dr1["batchid"].ToString());
                                                // A row already added for this subject, period and
                                                // batch stops any further copy.
                                                if (latestsummary.Length == 0)
                                                {
                                                    DataRow r = _dtsummary.NewRow();
                                                    r["employeename"] = adr["employeename"].ToString();
                                                    r["subjectname"] = adr["subjectname"].ToString();
                                                    r["unit"] = adr["unit"].ToString();
                                                    r["noofperiods"] = dr1["periodno"];
                                                    r["topics"] = adr["topics"];
                                                    r["subjectid"] = adr["subjectid"];
                                                    r["subjecttype"] = adr["subjecttype"];
                                                    r["batchid"] = dr1["batchid"];
                                                    _dtsummary.Rows.Add(r);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Timetable slot with no logged work, shown with the
                                            // scheduled faculty and '-' for unit and topics.
                                            DataRow r = _dtsummary.NewRow();
                                            r["employeename"] = dr1["faculty"].ToString();
                                            r["subjectname"] = dr1["subjectname"].ToString();
                                            r["unit"] = "-";
                                            r["noofperiods"] = dr1["periodno"];
                                            r["topics"] = "-";
                                            r["subjectid"] = dr1["subjectid"];
                                            r["batchid"] = dr1["batchid"];
                                            r["subjecttype"] = dr1["subjecttype"];
                                            _dtsummary.Rows.Add(r);
                                        }
                                    }

                                    // Unlike the single-course header, the branch name always
                                    // appears here, taken from the branch row, and the section
                                    // name comes from z.
                                    sbreport.Append("<tr><td  colspan='2'>");
                                    sbreport.Append("<div style='float:left' class='reportData1'><b>Course:</b>&nbsp;" + arrcoursename[courseindex] + "</div><div style='float:left;width:10px'>&nbsp;</div>");
                                    sbreport.Append("<div style='float:left' class='reportData1'><b>Branch:</b>&nbsp;" + branchrow["branchname"].ToString() + "</div><div style='float:left;width:10px'>&nbsp;</div>");
                                    sbreport.Append("<div style='float:left' class='reportData1'><b>Semester:</b>&nbsp;" + dr["semestername"].ToString() + "</div>");
                                    sbreport.Append("<div style='float:left;width:10px'>&nbsp;</div>");
                                    sbreport.Append("<div style='float:left' class='reportData1'><b>Section:</b>&nbsp;" + General.GetSectionName(z) + "</div>");
                                    sbreport.Append("<div style='float:left;width:10px'>&nbsp;</div>");
                                    sbreport.Append("<div style='float:left' class='reportData1'><b>Total No of Students:</b>&nbsp;" + Totalstudents + "</div>");
                                    sbreport.Append("</td></tr>");
                                    sbreport.Append("<tr><td valign='top' colspan='2'>");
                                    sbreport.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                                    sbreport.Append("<tr class='reportHeading2WithBackground'>");
                                    sbreport.Append("<td align='center'>Period</td>");
                                    sbreport.Append("<td align='left'>Subject</td>");
                                    sbreport.Append("<td align='left'>Name of the staff</td>");
                                    sbreport.Append("<td align='left'>Unit.No</td>");
                                    sbreport.Append("<td align='left'>Topics Covered</td>");
                                    sbreport.Append("<td align='center'>No.Of students</br>Present</td>");
                                    sbreport.Append("<td align='center'>No.Of students</br>Absent</td>");
                                    sbreport.Append("<td align='center'>Roll.No's</br>Absent Students</td>");
                                    sbreport.Append("</tr>");
                                    DataRow[] periodrows = null;
                                    // Periods 1 to CoveredPeriods, each with its merged rows
                                    // sorted by batchid, or a dash row when none exist.
                                    for (int j = 1; j <= CoveredPeriods; j++)
                                    {
                                        periodrows = _dtsummary.Select("noofperiods=" + j, "batchid");
                                        if (periodrows.Length > 0)
                                        {
                                            foreach (DataRow _sum in periodrows)
                                            {
                                                sbreport.Append("<tr>");
                                                sbreport.Append("<td class='cellBorder'>" + j + "</td>");
                                                // Type L subjects show their batch number next to
                                                // the subject name.
                                                sbreport.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(_sum["subjectname"].ToString()) + (_sum["subjecttype"].ToString() == "L" ? " (Batch-" + _sum["batchid"].ToString() + ")" : string.Empty) + "</td>");
                                                sbreport.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(_sum["employeename"].ToString()) + "</td>");
                                                sbreport.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(_sum["unit"].ToString()) + "</td>");
                                                sbreport.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(_sum["topics"].ToString()) + "</td>");
                                                DataRow[] activestudents;
                                                // Reassigned in each path below to the attendance
                                                // rows counted for this period, which are also the
                                                // roll numbers listed.
                                                int presentcount = periodrows.Length;
                                                StringBuilder strabsent = new StringBuilder();
                                                // Batch 0 rows use all students or, for type Z, the
                                                // elective's students; any other batch id uses that
                                                // batch's students and attendance rows.
                                                if (_sum["batchid"].ToString() == "0")
                                                {
                                                    if (_sum["subjecttype"].ToString() != "Z")
                                                    {
                                                        Totalstudents = dtstudents.Rows.Count;
                                                        activestudents = dtpresentabsent.Select("periodno=" + j, "rollno");
                                                        presentcount = activestudents.Length;
                                                        foreach (DataRow dr1 in activestudents)
                                                        {
                                                            strabsent.Append(dr1["rollno"].ToString() + ", ");
                                                        }
                                                    }
                                                    else
                                                    { //Z= Electives
                                                        // The elective total is the number of table 4 rows
                                                        // whose electiveid equals this subject id.
                                                        DataRow[] electivestudents = dtelstudents.Select("electiveid=" + _sum["subjectid"].ToString());
                                                        Totalstudents = electivestudents.Length;
                                                        activestudents = dtpresentabsent.Select("periodno=" + j + " and subjectid=" + _sum["subjectid"].ToString(), "rollno");
                                                        presentcount = activestudents.Length;
                                                        foreach (DataRow dr1 in activestudents)
                                                        {
                                                            strabsent.Append(dr1["rollno"].ToString() + ", ");
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    //Lab Batches
                                                    activestudents = dtstudents.Select("batchid=" + _sum["batchid"].ToString());
                                                    // Batch size is the number of table 3 rows with this
                                                    // batchid.
                                                    Totalstudents = activestudents.Length;
                                                    activestudents = dtpresentabsent.Select("periodno=" + j + " and batchid=" + _sum["batchid"].ToString(), "rollno");
                                                    presentcount = activestudents.Length;
                                                    foreach (DataRow dr1 in activestudents)
                                                    {
                                                        strabsent.Append(dr1["rollno"].ToString() + ", ");
                                                    }
                                                }
                                                // Same arithmetic as the single-course report: total
                                                // minus counted rows in the Present cell, e.g. 30
                                                // and 2 gives 28, with the count itself in the
                                                // Absent cell.
                                                sbreport.Append("<td class='cellBorder' align='center'>" + Convert.ToString(Totalstudents - presentcount) + "</td>");
                                                sbreport.Append("<td class='cellBorder' align='center'>" + presentcount + "</td>");
                                                // The trailing ", " is removed from the roll number
                                                // list.
                                                sbreport.Append("<td class='cellBorder' align='left'>" + strabsent.ToString().Trim().TrimEnd(',') + "&nbsp;</td>");
                                                sbreport.Append("</tr>");
                                            }
                                        }
                                        else
                                        {
                                            // Dash row for a covered period with no merged rows.
                                            sbreport.Append("<tr>");
                                            sbreport.Append("<td class='cellBorder'>" + j + "</td>");
                                            sbreport.Append("<td class='cellBorder'>-</td>");
                                            sbreport.Append("<td class='cellBorder'>-</td>");
                                            sbreport.Append("<td class='cellBorder'>-</td>");
                                            sbreport.Append("<td class='cellBorder'>-</td>");
                                            sbreport.Append("<td class='cellBorder'>-</td>");
                                            sbreport.Append("<td class='cellBorder'>-</td>");
                                            sbreport.Append("<td class='cellBorder'>-</td>");
                                            sbreport.Append("</tr>");
                                        }
                                    }
                                    sbreport.Append("</table>");
                                    sbreport.Append("</td></tr>");

                                    // Spacer and signature rows end each section block.
                                    sbreport.Append("<tr><td style='height:30px' colspan='2'>&nbsp;</td></tr>");
                                    sbreport.Append("<tr class='reportData1'>");
                                    sbreport.Append("<td style='width:40%' align='center'><b>Signature of HOD</b></td>");
                                    sbreport.Append("<td  align='center'><b>Principal</b></td>");
                                    sbreport.Append("</tr>");
                                    sbreport.Append("<tr><td colspan='2'>&nbsp;</td></tr>");
                                }
                            }
                        }
                    }
                }
            }
        }
        // Closes the outer table and div, then appends the utility buttons as in the single-course
        // report.
        sbreport.Append("</table>");
        sbreport.Append("</div>");
        sbreport.Append("<br/>" + General.AppendUtilityButtons(true, "doReportEmpty()"));
        return sbreport.ToString();
    }

}
