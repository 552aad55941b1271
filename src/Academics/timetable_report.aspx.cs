/*
 * Builds HTML timetable reports that the page fetches through Ajax methods. Page_Load binds the
 * course list on the first request and wires the client change handlers. FillBranches returns a
 * branch drop-down as markup. ShowTimeTable renders one section, while ShowCourseTimeTables walks
 * semesters, branches and sections and calls _ShowTimeTable for each with a rotating page counter.
 * _ShowTimeTable needs a DataSet whose first four tables are, in order, periods, subjects,
 * day-wise entries and faculty, and it adds a faculty-name column to the subjects table it is
 * given.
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
public partial class Academics_timetable_report : System.Web.UI.Page
{
    /// <summary>
    /// CAPAdminDAL object to provide all database operations
    /// </summary>
    private CAPAdminDAL objDal;

    /// <summary>
    /// Method called for initial page load events to set default values
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">EventArgs</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Initialize Ajax calls
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_timetable_report));

        // Binding and handler setup happen only on the first request; postbacks rely on the state
        // ASP.NET keeps for the controls between requests.
        if (!IsPostBack)
        {
            objDal = new CAPAdminDAL();


            this.ddlCourse.DataTextField = "CourseName";
            this.ddlCourse.DataValueField = "CourseId";
            // GetCourses(false) returns a collection whose first element is bound here, using the
            // CourseName and CourseId columns set just above.
            this.ddlCourse.DataSource = objDal.GetCourses(false)[0];
            // Every change of the course selection runs the client-side fillBranches() in the
            // browser.
            this.ddlCourse.Attributes.Add("onchange", "fillBranches()");
            this.ddlCourse.DataBind();
            
            // Set semester list functions to local functions
            this.CourseBranchSemester1.CourseMethods = "_onChange()";
            // All four selectors of CourseBranchSemester1 get the same client handler, so a change
            // to any of them runs the same page script.
            this.CourseBranchSemester1.BranchMethods = "_onChange()";
            this.CourseBranchSemester1.SemesterMethods = "_onChange()";
            this.CourseBranchSemester1.SectionMethods = "_onChange()";
        }
    }
    /// <summary>
    /// Method to generate daywise timetable
    /// </summary>
    /// <param name="CourseId">int</param>
    /// <param name="BranchId">int</param>
    /// <param name="SemesterId">int</param>
    /// <param name="SectionId">int</param>
    /// <param name="Course">string</param>
    /// <param name="Branch">string</param>
    /// <param name="Semester">string</param>
    /// <param name="AllowPrint">bool</param>
    /// <returns>string</returns>
    [Ajax.AjaxMethod()]
    public string ShowTimeTable(int CourseId, int BranchId, int SemesterId, int SectionId, string Course, string Branch, string Semester, bool AllowPrint)
    {
        // WEF and RoomNo start empty and are filled through the ref parameters of
        // GetTimeTableDetails.
        objDal = new CAPAdminDAL();
        string WEF = string.Empty;
        string RoomNo = string.Empty;
        DataSet DsTimeTable = objDal.GetTimeTableDetails(CourseId, BranchId, SemesterId, SectionId, ref WEF, ref RoomNo);

        StringBuilder sbHtml = new StringBuilder();
        sbHtml.Append("<center><div id='tblReport' style='background-color:White'>");
        // IsAll false gives the full header, the subject allocation table and the signature block;
        // PageCount 0 means no page-break wrapper is added.
        sbHtml.Append(_ShowTimeTable(DsTimeTable, Course, Branch, Semester, SectionId, WEF, false, RoomNo, 0));
        sbHtml.Append("</div></center>");
        // The utility buttons go outside the report div; the course-wide report passes true here
        // instead of false.
        sbHtml.Append(General.AppendUtilityButtons(false, ""));

        return sbHtml.ToString();
    }

    /// <summary>
    /// Method to generate time table with allocated subjects
    /// </summary>
    /// <param name="DsTables">DataSet</param>
    /// <param name="CourseName">string</param>
    /// <param name="Branch">string</param>
    /// <param name="Semester">string</param>
    /// <param name="SectionId">int</param>
    /// <param name="WEF">string</param>
    /// <param name="IsAll">bool</param>
    /// <param name="RoomNo">string</param>
    /// <param name="PageCount">int</param>
    /// <returns>string</returns>
    public string _ShowTimeTable(DataSet DsTables, string CourseName, string Branch, string Semester, int SectionId, string WEF, bool IsAll, string RoomNo, int PageCount)
    {
        StringBuilder sbHtml = new StringBuilder();

        // With fewer than four tables only the database error span is returned. The indexes below
        // fix the meaning of each table, so the data layer must return them in this order.
        if (DsTables.Tables.Count >= 4)
        {
            DataTable dtPeriods = DsTables.Tables[0];
            DataTable dtSubjects = DsTables.Tables[1];
            DataTable dtDaywiseTimeTable = DsTables.Tables[2];
            DataTable dtFaculty = DsTables.Tables[3];

            int i = 0;
            // noOfPeriods sets both the number of period header columns and the number of period
            // cells in each day row.
            int noOfPeriods = dtPeriods.Rows.Count;
            int noOfSubjects = dtSubjects.Rows.Count;

            // Day ids 1 to 6 map to these names through index day - 1.
            string[] dayNames = new string[] { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
            // These arrays are read with the day-row index j, so a break column shows one letter
            // per day row and the sixth row gets the empty entry.
            string[] breakNames = new string[] { "B", "R", "E", "A", "K", "" };
            string[] lunchNames = new string[] { "L", "U", "N", "C", "H", "" };

            // Both periods and subjects must exist to draw a grid. Otherwise, when a course name
            // is given, setup messages are shown; the course-wide run passes an empty name and
            // gets nothing.
            if (noOfPeriods > 0 && noOfSubjects > 0)
            {
                DataRow[] drs;
                string facultyName;
                DataRow[] drFaculty;

                int totalBatches;
                int noOfstudents;

                #region "Faculty allocation to subjects;and add faculty name"
                // The DataSet passed in must not already have this column, so each call needs a
                // freshly fetched DataSet. Cell tooltips and the allocation table read the column
                // later.
                dtSubjects.Columns.Add("facultyname", typeof(string));
                foreach (DataRow dr in dtSubjects.Rows)
                {
                    // DataTable.Select picks every faculty row for this subject; their names are
                    // joined with commas.
                    drs = dtFaculty.Select("SubjectId=" + dr["SubjectId"].ToString());
                    if (drs.Length > 0)
                    {
                        facultyName = "";
                        foreach (DataRow dr1 in drs)
                        {
                            facultyName += dr1["EmployeeName"].ToString() + ",";
                        }
                        if (facultyName != "")
                        {
                            // Drops the trailing comma, e.g. "X,Y," becomes "X,Y". Subjects with
                            // no faculty rows keep a null value, which prints as an empty string.
                            facultyName = facultyName.Substring(0, facultyName.Length - 1);
                        }
                        dr["facultyname"] = facultyName;
                    }
                }
                // AcceptChanges only resets row states after the column values were written; the
                // data itself is unchanged.
                dtSubjects.AcceptChanges();

                #endregion

                #region "Periods interval calculation"
                string pTime1 = "";
                string pTime2 = "";
                int prdNo = 0;
                TimeSpan tsTime;
                DataRow drTemp;
                // One row is collected per gap between consecutive periods. BreakPeriod is the
                // number of the period the gap follows, fromtime holds the start of the next
                // period and totime the end of the previous one.
                DataTable dtBreaks = new DataTable();
                dtBreaks.Columns.Add("BreakPeriod", typeof(byte));
                dtBreaks.Columns.Add("fromtime", typeof(DateTime));
                dtBreaks.Columns.Add("totime", typeof(DateTime));
                #endregion

                if (dtDaywiseTimeTable.Rows.Count > 0)
                {
                    // The course-wide report passes 4 on every fourth timetable, so that timetable
                    // is wrapped in a div that forces a printed page break after it.
                    if (PageCount == 4)
                    {
                        sbHtml.Append("<div style='page-break-after:always'>");
                    }

                    sbHtml.Append("<table width='95%' cellspacing='0' cellpadding='2'>");

                    

                    // The single report gets the title and field rows; the course-wide report
                    // shows only the Semester text as a caption.
                    if (!IsAll)
                    {
                        sbHtml.Append("<tr><td colspan='3'>" + General.ReportHead("TIME TABLE") + "</td></tr>");
                        // With an empty CourseName only the report title row is written.
                        if (CourseName != "")
                        {
                            sbHtml.Append("<tr><td class='reportHeading2' align='right' style='width:46%'><b>Course</b></td><td style='width:1%'>:</td><td align='left' class='reportData2'>" + HttpUtility.HtmlEncode(CourseName) + "</td></tr>");

                            if (Branch != "")
                            {
                                sbHtml.Append("<tr><td class='reportHeading2' align='right'><b>Branch</b></td><td >:</td><td class='reportData2' align='left'>" + HttpUtility.HtmlEncode(Branch) + "</td></tr>");
                            }

                            sbHtml.Append("<tr><td class='reportHeading2' align='right'><b>Semester</b></td><td >:</td><td class='reportData2' align='left'>" + HttpUtility.HtmlEncode(Semester) + "</td></tr>");
                            // The section name comes from General.GetSectionName and is inserted
                            // as returned.
                            sbHtml.Append("<tr><td class='reportHeading2' align='right'><b>Section</b></td><td >:</td><td class='reportData2' align='left'>" + General.GetSectionName(SectionId) + "</td></tr>");
                            sbHtml.Append("<tr><td class='reportHeading2' align='right'><b>w.e.f</b></td><td>:</td><td class='reportData2' align='left'>" + HttpUtility.HtmlEncode(WEF) + "</td></tr>");
                            sbHtml.Append("<tr><td class='reportHeading2' align='right'><b>Room.No</b></td><td>:</td><td class='reportData2' align='left'>" + HttpUtility.HtmlEncode(RoomNo) + "</td></tr>");
                        }
                    }
                    else
                    {
                        sbHtml.Append("<tr><td colspan='3' class='reportHeading2'>" + HttpUtility.HtmlEncode(Semester) + "</td></tr>");
                    }
                    sbHtml.Append("</table>");
                    sbHtml.Append("<table  width='95%'  cellpadding='2' cellspacing='0' >");
                    sbHtml.Append("<tr class='reportHeading2WithBackground'><td style='width:8%' class='cellBorder'>Day of week</td>");

                    #region "Prepare time table grid columns with period interval timings"
                    // pTime2 holds the previous period's end time. It is empty on the first pass,
                    // so no gap column can appear before the first period.
                    foreach (DataRow dr in dtPeriods.Rows)
                    {
                        pTime1 = dr["StartTime"].ToString();
                        if (pTime2 != "")
                        {
                            // Example: a period ends at 10:50 and the next starts at 11:00. tsTime
                            // is ten minutes, so a gap column and a dtBreaks row are added. A zero
                            // or negative gap has no positive hours or minutes and adds nothing.
                            tsTime = DateTime.Parse(pTime1) - DateTime.Parse(pTime2);
                            if (tsTime.Hours > 0 || tsTime.Minutes > 0)
                            {
                                drTemp = dtBreaks.NewRow();
                                drTemp["BreakPeriod"] = prdNo;
                                // Both times are prefixed with one fixed reference day so the
                                // lunch filter below can compare them as full DateTime values.
                                drTemp["fromtime"] = DateTime.Parse("01-Jan-2015 " + pTime1);
                                drTemp["totime"] = DateTime.Parse("01-Jan-2015 " + pTime2);
                                dtBreaks.Rows.Add(drTemp);
                                // The gap header shows the previous end time above the next start
                                // time.
                                sbHtml.Append("<td style='width:8%' class='cellBorder' align='center'>" + pTime2 + "<br/>" + pTime1 + "</td>");
                            }
                        }
                        sbHtml.Append("<td style='width:10%' class='cellBorder' align='center'>Period " + dr["Period"].ToString()
                                                                + "<br/>" + dr["StartTime"].ToString()
                                                                + "<br/>" + dr["EndTime"].ToString()
                                                                + "</td>");
                        pTime2 = dr["EndTime"].ToString();
                        // prdNo keeps the current period number so a gap found on the next pass
                        // records which period it follows.
                        prdNo = Convert.ToInt16(dr["Period"]);
                    }
                    sbHtml.Append("</tr>");
                    #endregion

                    #region "Prepare time table grid rows by day of week with subjects cell"
                    if (dtDaywiseTimeTable.Rows.Count > 0)
                    {
                        DataView dvDays = dtDaywiseTimeTable.DefaultView;
                        // totalBatches is the count of distinct BatchId values in the day-wise
                        // entries; the lab cell loop queries batch ids 1 through this count.
                        DataTable dtBatchesDis = dvDays.ToTable(true, "BatchId");
                        totalBatches = dtBatchesDis.Rows.Count;
                        // j counts day rows from 0 to 5 and picks the letter shown in break
                        // columns.
                        int j = 0;
                        for (int day = 1; day < 7; day++)
                        {
                            sbHtml.Append("<tr><td class='cellBorder' align='center'>" + dayNames[day - 1] + "</td>");
                            i = 0;
                            // i runs from 1 to noOfPeriods + 1. The last pass writes no period
                            // cell, but the break check still runs for it. Period cells look up
                            // Period = i, so periods are matched by their number.
                            while (i <= noOfPeriods)
                            {
                                i++;
                                if (i <= noOfPeriods)
                                {
                                    // More than one row for the same day and period means several
                                    // subjects or batches share the slot.
                                    drs = dtDaywiseTimeTable.Select("DayId=" + day + " And Period=" + i);
                                    int rows = drs.Length;
                                    if (rows > 0)
                                    {
                                        string subjectId = drs[0]["SubjectId"].ToString();
                                        int substituteSubjectId = 0;
                                        // A null substitutesubject leaves substituteSubjectId at
                                        // 0, which means no substitute is shown.
                                        if (drs[0]["substitutesubject"] != System.DBNull.Value)
                                        {
                                            substituteSubjectId = Convert.ToInt16(drs[0]["substitutesubject"]);
                                        }
                                        // The first entry's subject decides the cell. If it is not
                                        // in the subjects table the cell is blank, which is
                                        // different from the "--" written when the slot has no
                                        // entry.
                                        drFaculty = dtSubjects.Select("SubjectId=" + subjectId);
                                        if (drFaculty.Length > 0)
                                        {
                                            // Default cell text: the short form, with a tooltip of
                                            // student count and faculty names.
                                            string subjectName = "<span title='" + HttpUtility.HtmlEncode(drs[0]["noofstudents"].ToString()) + ", "
                                                                        + HttpUtility.HtmlEncode(drFaculty[0]["facultyname"].ToString())
                                                                        + "'>"
                                                                        + HttpUtility.HtmlEncode(drFaculty[0]["ShortForm"].ToString()) + "</span>";
                                            // SubjectType "L" replaces the default with one span
                                            // per batch, joined by backslashes. Example: with 2
                                            // batches both present, the cell reads "A\B", because
                                            // after batch 2 batchCount is 3 and no separator is
                                            // added.
                                            if (drFaculty[0]["SubjectType"].ToString() == "L")
                                            {
                                                int batchCount = 1;
                                                subjectName = string.Empty;
                                                while (batchCount <= totalBatches)
                                                {
                                                    drFaculty = dtDaywiseTimeTable.Select("DayId=" + day + " And Period=" + i + " And BatchId=" + batchCount);
                                                    // batchCount is advanced before the separator test,
                                                    // so the test asks whether any batch id is still
                                                    // left to query.
                                                    batchCount++;
                                                    if (drFaculty.Length > 0)
                                                    {
                                                        // drFaculty first holds the day-wise row for the
                                                        // batch, then is reused for the matching subject
                                                        // row.
                                                        noOfstudents = Convert.ToInt16(drFaculty[0]["noofstudents"]);
                                                        drFaculty = dtSubjects.Select("SubjectId=" + drFaculty[0]["SubjectId"].ToString());
                                                        if (drFaculty.Length > 0)
                                                        {
                                                            subjectName += "<span title='" + noOfstudents + ", " + HttpUtility.HtmlEncode(drFaculty[0]["facultyname"].ToString())
                                                                                        + "'>"
                                                                                        + HttpUtility.HtmlEncode(drFaculty[0]["ShortForm"].ToString()) + "</span>";
                                                            if (batchCount <= totalBatches)
                                                            {
                                                                subjectName += @"\";
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                #region "Faculty display"
                                                // A non-lab slot with several entries lists every
                                                // found subject, each followed by "/". A single
                                                // entry keeps the default span built above.
                                                if (drs.Length > 1)
                                                {
                                                    subjectName = string.Empty;
                                                    foreach (DataRow dr in drs)
                                                    {
                                                        subjectId = dr["SubjectId"].ToString();
                                                        drFaculty = dtSubjects.Select("SubjectId='" + subjectId + "'");
                                                        if (drFaculty.Length > 0)
                                                        {
                                                            subjectName += "<span title='" + HttpUtility.HtmlEncode(dr["noofstudents"].ToString()) + ", "
                                                                                        + HttpUtility.HtmlEncode(drFaculty[0]["facultyname"].ToString())
                                                                                        + "'>" + HttpUtility.HtmlEncode(drFaculty[0]["shortform"].ToString()) + "</span>/";
                                                        }
                                                    }
                                                }
                                                // A substitute from the first entry is added between
                                                // slashes, e.g. "MA" plus "/PH/" shows as "MA/PH"
                                                // after trimming.
                                                if (substituteSubjectId > 0)
                                                {
                                                    drFaculty = dtSubjects.Select("subjectid=" + substituteSubjectId);
                                                    if (drFaculty.Length > 0)
                                                    {
                                                        subjectName += "/" + HttpUtility.HtmlEncode(drFaculty[0]["shortform"].ToString()) + "/";
                                                    }
                                                }
                                                #endregion
                                            }
                                            // TrimEnd removes every trailing slash, e.g. "A/B/"
                                            // becomes "A/B".
                                            sbHtml.Append("<td class='cellBorder' align='center'>" + subjectName.TrimEnd(new char[] { '/' }) + "</td>");
                                        }
                                        else
                                        {
                                            sbHtml.Append("<td class='cellBorder'>&nbsp;</td>");
                                        }
                                    }
                                    else
                                    {
                                        sbHtml.Append("<td class='cellBorder'>--</td>");
                                    }
                                }
                                #region "set intervals on break cells"
                                // After each period cell a break cell is added if a gap follows
                                // period i, which keeps the rows aligned with the gap columns in
                                // the header.
                                drs = dtBreaks.Select("BreakPeriod=" + Convert.ToString(i));
                                if (drs.Length > 0)
                                {
                                    string borderStyle = string.Empty;
                                    // Only the last day row gets a bottom border. borderStyle
                                    // holds the tail of the opening td tag plus the letter to
                                    // show.
                                    if (day < 6)
                                    {
                                        borderStyle = ">";
                                    }
                                    else
                                    {
                                        borderStyle = "style='border-bottom-width:1px;border-bottom-style :solid;'>";
                                    }

                                    // Lunch time assumed between 12:00PM & 02:30PM
                                    drs = dtBreaks.Select("breakperiod=" + i + " and fromtime>='01-Jan-2015 12:00 PM' and totime<='01-Jan-2015 2:30 PM'");
                                    // A gap counts as lunch when the next start is at or after
                                    // 12:00 PM and the previous end is at or before 2:30 PM on the
                                    // reference day. Example: 12:40 to 13:20 is lunch, while 10:50
                                    // to 11:00 fails the start test and is a break.
                                    if (drs.Length > 0)
                                    {
                                        borderStyle += lunchNames[j];
                                    }
                                    else
                                    {
                                        borderStyle += breakNames[j];
                                    }

                                    // borderStyle closes the opening tag, so the cell is written
                                    // as the attributes, the letter and a non-breaking space.
                                    sbHtml.Append("<td align='center'  " + borderStyle + " &nbsp;</td>");
                                }
                                #endregion
                            }
                            sbHtml.Append("</tr>");
                            // j advances once per day row, so each row shows the next letter.
                            j++;
                        }

                        sbHtml.Append("</table><br/>");
                        // The allocation table and signature block appear only in the single
                        // report.
                        if (!IsAll)
                        {
                            sbHtml.Append("<div align='center' class='reportMainHeading' style='height:20px'>Allocation of Subjects</div>");
                            sbHtml.Append("<table width='95%' cellspacing='0' cellpadding='2'>");
                            sbHtml.Append("<tr class='reportHeading2WithBackground' style='height:30px'><td align='left' style='width:15%' class='cellBorder'>Subject Code</td>");
                            sbHtml.Append("<td align='left' style='width:35%' class='cellBorder'>Subject</td><td align='left' style='width:35%' class='cellBorder'>Name of Faculty</td><td align='left' class='cellBorder'>Faculty Initials</td></tr>");
                            // One row per subject; the Faculty Initials column is always left
                            // blank.
                            foreach (DataRow dr in dtSubjects.Rows)
                            {
                                sbHtml.Append("<tr>");
                                sbHtml.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["ShortForm"].ToString()) + "</td>");
                                sbHtml.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["SubjectName"].ToString()) + "</td>");
                                sbHtml.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["facultyname"].ToString()) + "</td>");
                                sbHtml.Append("<td align='left' class='cellBorder'>&nbsp;</td>");
                                sbHtml.Append("</tr>");
                            }
                            sbHtml.Append("</table>");
                            // The signature block needs a course name and names the department
                            // with the branch.
                            if (CourseName != "")
                            {
                                sbHtml.Append("<table width='95%'>");
                                sbHtml.Append("<tr style='height:100px'><td colspan='3' ></td></tr>");
                                sbHtml.Append("<tr style='height:30px' class='reportHeading2'><td align='left' style='width:33%'>Time Table In-Charge</td>");
                                sbHtml.Append("<td style='width:33%' align='center'>HOD<br/>Department of " + HttpUtility.HtmlEncode(Branch) + "</td>");
                                sbHtml.Append("<td align='right'>Principal</td></tr>");
                                sbHtml.Append("<tr style='height:100px'><td colspan='3'></td></tr>");
                                sbHtml.Append("</table>");
                            }
                        }
                    }
                    #endregion

                    // Closes the page-break div opened when PageCount is 4.
                    if (PageCount == 4)
                    {
                        sbHtml.Append("</div>");
                    }
                }
                else if (!IsAll)
                    sbHtml.Append("No time table");
            }
            else if (CourseName != "")
            {
                // Both messages can appear together when periods and subjects are both missing.
                if (noOfPeriods == 0)
                {
                    sbHtml.Append("No periods entered. Click <a href='../Admin/periodmaster.aspx' target='capIFrame' class='spanLink'>here</a> to add periods<br/>");
                }
                if (noOfSubjects == 0)
                {
                    sbHtml.Append("No subjects entered. Click <a href='../Admin/subjects.aspx' target='capIFrame' class='spanLink'>here</a> to add subjects<br/>");
                }
            }
        }
        else
        {
            sbHtml.Append("<span class='spanLink'>Database error, please contact administrator</span>");
        }
        return sbHtml.ToString();
    }

    /// <summary>
    /// Method to show timetable for whole course
    /// </summary>
    /// <param name="courseId">int</param>
    /// <param name="courseName">string</param>
    /// <param name="branchId">int</param>
    /// <returns>string</returns>
    [Ajax.AjaxMethod()]
    public string ShowCourseTimeTables(int courseId, string courseName, int branchId)
    {
        StringBuilder sbHtml = new StringBuilder();
        objDal = new CAPAdminDAL();

        try
        {
            // Tables 0, 1 and 3 of the result are used as branches, semesters and sections. Any
            // exception here or below ends up in the catch block.
            DataSet ds = objDal.GetBranchesAndSemestersByCourseId(courseId, true);
            if (ds != null)
            {
                sbHtml.Append("<center><div id='tblReport' style='background-color:White'>");
                sbHtml.Append(General.ReportHead());
                DataTable dtBranches = ds.Tables[0];
                DataTable dtSemester = ds.Tables[1];
                DataTable dtSections = ds.Tables[3];

                // Only semesters with Batch above zero are used, ordered by Batch from highest to
                // lowest.
                DataRow[] drsemesters = dtSemester.Select("Batch>0", "Batch Desc");
                // PageCount cycles 1, 2, 3, 4, 1 and so on, so every fourth timetable gets the
                // page-break wrapper.
                int PageCount = 1;
                if (dtBranches.Rows.Count > 0)
                {
                    DataRow[] drBranches = null;
                    // A positive branchId limits the report to that branch; zero or a negative
                    // value such as -1 selects every branch with a positive id.
                    if (branchId > 0)
                    {
                        drBranches = dtBranches.Select("BranchId=" + branchId);
                    }
                    else
                    {
                        drBranches = dtBranches.Select("BranchId>0");
                    }

                    // Order of output: semester outermost, then branch, then section.
                    foreach (DataRow dr in drsemesters)
                    {
                        
                        int semesterId = Convert.ToInt16(dr["SemesterId"]);
                        foreach (DataRow drBranch in drBranches)
                        {
                            int branchId1 = Convert.ToInt16(drBranch["BranchId"]);
                            // The section count comes from the row for this branch and batch; it
                            // defaults to 1 when there is no row.
                            DataRow[] drSections = dtSections.Select("BranchId=" + branchId1 + " And Batch=" + dr["Batch"].ToString());
                            int sections = 1;
                            if (drSections.Length > 0)
                            {
                                sections = Convert.ToInt16(drSections[0]["NoOfSections"]);
                            }
                            for (int s = 1; s <= sections; s++ )
                            {
                                string WEF = string.Empty;
                                string RoomNo = string.Empty;
                                string semName = dr["SemesterName"].ToString() + ", " + drBranch["Branch"].ToString();
                                DataSet ds1 = objDal.GetTimeTableDetails(courseId, branchId1, semesterId, s, ref WEF, ref RoomNo);
                                // The section letter is added only when there is more than one
                                // section: 64 + s gives 'A' for s = 1, 'B' for 2, and so on.
                                if (sections > 1)
                                {
                                    semName += "-" + Convert.ToString((char)(64 + s));
                                }
                                // IsAll true with an empty course name gives just the caption and
                                // the grid. Timetables with no day-wise entries emit nothing.
                                sbHtml.Append(_ShowTimeTable(ds1, "", "", semName, s, WEF, true, RoomNo, PageCount));
                                if (PageCount == 4)
                                {
                                    PageCount = 1;
                                }
                                else
                                {
                                    PageCount++;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For a course without branches, each semester is fetched with branch 0 and
                    // section 1, and the caption puts the course name first.
                    foreach (DataRow dr in drsemesters)
                    {

                        int semesterId = Convert.ToInt16(dr["SemesterId"]);
                        string WEF = string.Empty;
                        string RoomNo = string.Empty;
                        string semName = courseName + ", " + dr["SemesterName"].ToString();
                        DataSet ds1 = objDal.GetTimeTableDetails(courseId, 0, semesterId, 1, ref WEF, ref RoomNo);
                        sbHtml.Append(_ShowTimeTable(ds1, "", "", semName, 1, WEF, true, RoomNo, PageCount));
                        if (PageCount == 4)
                        {
                            PageCount = 1;
                        }
                        else
                        {
                            PageCount++;
                        }
                    }
                }
                sbHtml.Append("</div></center>");
                // true is passed here, whereas the single-section report passes false.
                sbHtml.Append(General.AppendUtilityButtons(true, ""));
            }
        }
        catch (Exception e)
        {
            // The error is appended to whatever markup was built before the exception, so a
            // partial report may come before the message.
            sbHtml.Append("<span class='style24'>Error:&nbsp;" + HttpUtility.HtmlEncode(e.Message) + "</span>");
        }

        return sbHtml.ToString();
    }
    /// <summary>
    /// Method to fill branches based on course id
    /// </summary>
    /// <param name="courseId">int</param>
    /// <returns>string</returns>
    [Ajax.AjaxMethod()]
    public string FillBranches(int courseId)
    {
        objDal = new CAPAdminDAL();

        DataTable dtBranches = objDal.GetBranches(courseId).Tables[0];
        StringBuilder sbHtml = new StringBuilder();
        if (dtBranches != null && dtBranches.Rows.Count > 0)
        {
            // The select's first option is "-All-" with value -1; selecting it runs _onChange()
            // like the other options.
            sbHtml.Append("<select id='ddlBranch' onchange='_onChange()'><option value='-1'>-All-</option>");
            foreach (DataRow dr in dtBranches.Rows)
            {
                sbHtml.Append("<option value='" + HttpUtility.HtmlEncode(dr["BranchId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["Branch"].ToString()) + "</option>");
            }
            sbHtml.Append("</select>");
        }

        // Returns an empty string when the course has no branches, so no drop-down is rendered.
        return sbHtml.ToString();
    }
}
