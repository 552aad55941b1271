/*
 * Builds an attendance report page. On first load it sets up a year list, a category list and a
 * course/branch/section/semester selector, and points each of their change events at the client
 * function _refreshReport(). Two Ajax methods each fetch the same six-table DataSet from
 * CAPAdminDAL.ShowMonthlyAttendance and return an HTML fragment. ShowMonthlyAttendance reads one
 * month's figures from the first calendar row, while ShowAllAttendance sums across every calendar
 * and attendance row. Both walk batches from 1 up to the batch count returned by the data layer,
 * printing a batch header row of held periods, then one row per student with attended counts, a
 * total and a percentage.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Ajax;
using NsCAPDAL;
using System.Net.Mail;

public partial class Academics_monthlyattendance : System.Web.UI.Page
{
    /// <summary>
    /// Data access object; every method that queries assigns a fresh instance before using it, so
    /// none relies on a value left by an earlier call.
    /// </summary>
    CAPAdminDAL objDal;
    /// <summary>
    /// The Ajax registration runs on every request so the [AjaxMethod] members stay callable from
    /// script, while the control set-up below runs only on the first, non-postback load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_monthlyattendance));
        if (!IsPostBack)
        {
            // Looks up the master page body by the id MasterBody and adds an onload call to the
            // client function _onBodyLoad(); if the master has no such control, this step is
            // skipped without error.
            HtmlGenericControl masterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (masterBody != null)
            {
                masterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
            // All four selector changes go to the same client function, so changing course,
            // branch, section or semester redraws the report just as the year and category
            // drop-downs do.
            CourseBranchSemester1.CourseMethods = "_refreshReport()";
            CourseBranchSemester1.BranchMethods = "_refreshReport()";
            CourseBranchSemester1.SectionMethods = "_refreshReport()";
            CourseBranchSemester1.SemesterMethods = "_refreshReport()";



            this.FillData();
        }
 
    }


    /// <summary>
    /// The two drop-downs do not depend on each other; only the category one touches objDal.
    /// </summary>
    private void FillData()
    {
        this.CreateYearDropDown();
        this.CreateCategoryDropDown();
    }

    /// <summary>
    /// Builds a fixed three-item list: '-Till Now-', then year Y, then Y-1. Y comes from
    /// General.ConvertUTCTimeToIndianTime rather than directly from the server clock.
    /// </summary>
    private void CreateYearDropDown()
    {
            ddlYear.Items.Add("-Till Now-");
            int year = General.ConvertUTCTimeToIndianTime().Year;
            ddlYear.Items.Add(year.ToString());
            // The decrement gives the previous year as the third item; the items are added as text
            // only, so each item's value equals its text.
            year--;
            ddlYear.Items.Add(year.ToString());
            ddlYear.Attributes.Add("onchange", "_refreshReport()");
    }

    /// <summary>
    /// Binds the caste list from GetCastes, showing CasteName and using CasteId as the value, after
    /// placing a synthetic '-All-' row with id 0 at the top so the first choice stands for all
    /// categories.
    /// </summary>
    private void CreateCategoryDropDown()
    {
            objDal = new CAPAdminDAL();
            ddlCategory.DataTextField = "CasteName";
            ddlCategory.DataValueField = "CasteId";
            DataTable dt = objDal.GetCastes();

            // NewRow takes the table's schema, so only the two bound columns need filling;
            // InsertAt position 0 puts the row before every database row.
            DataRow dr = dt.NewRow();
            dr["CasteId"] = 0;
            dr["CasteName"] = "-All-";
            dt.Rows.InsertAt(dr, 0);

            ddlCategory.DataSource = dt;
            ddlCategory.DataBind();
            ddlCategory.Attributes.Add("onchange", "_refreshReport()");
    }

    /// <summary>
    /// Returns an HTML fragment for one month, reading the DataSet tables by position. Table 0
    /// holds students with BatchId. Table 1 is the calendar, whose first row holds held counts per
    /// subject short form. Table 2 holds per-student counts in short-form columns, table 3 the
    /// subjects, table 4 periods by subject and batch, and table 5 per-student details with RefNo,
    /// Subject and ClassesHeld. A null set or fewer than six tables gives the database-error text;
    /// an empty calendar gives the no-attendance text.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowMonthlyAttendance(int CourseId, int BranchId, int SemesterId, int Section, string MonthNYear, string Course, string Branch, string Semester, string MonthName, bool AllowPrint, string category, bool scholarship)
    {
        StringBuilder sb = new StringBuilder();
        objDal = new CAPAdminDAL();
        int numOfBatches = 0;
        // numOfBatches comes back through the out parameter and bounds the batch loop below, so a
        // student whose BatchId lies outside 1..numOfBatches never appears in the report.
        DataSet ds=objDal.ShowMonthlyAttendance(CourseId, BranchId, SemesterId, Section, MonthNYear, out numOfBatches, category,scholarship);
        if (ds != null && ds.Tables.Count > 5)
        {
            DataTable dtStudents = ds.Tables[0];
            DataTable dtAttendance = ds.Tables[2];
            DataTable dtDetails = ds.Tables[5];
            DataTable dtSubjects = ds.Tables[3];
            DataTable dtCalendar = ds.Tables[1];
            DataTable dtHours = ds.Tables[4];
            if (dtCalendar.Rows.Count > 0)
            {
                //=====================ATTENDED STUDENTS==============================
                sb.Append("<div id='tblReport' style='background-color:White'>");
                // With category 'X' and month 'M' the heading reads 'X Students  Attendance
                // Particulars for the Month of M' (two spaces) before upper-casing and encoding;
                // with '-' the heading starts with a space.
                string strHeading = (category!="-"?category+" Students ":"")+" Attendance Particulars for the Month of " + MonthName;
                sb.Append(General.ReportHead(HttpUtility.HtmlEncode(strHeading.ToUpper())));
                sb.Append("<table width='95%' cellspacing='0'>");
                sb.Append("<tr><td style='width:48%' align='right' class='reportHeading1'>Course</td><td style='width:1%'>:</td><td align='left' class='reportData1'>"+HttpUtility.HtmlEncode(Course)+"</td></tr>");
                // The Branch row appears only for a positive BranchId, and the Section row below
                // only when Section is above 1, so sections 0 and 1 are never printed.
                if (BranchId > 0)
                {
                    sb.Append("<tr><td align='right' class='reportHeading1'>Branch</td><td>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(Branch) + "</td></tr>");
                }
                sb.Append("<tr><td align='right' class='reportHeading1'>Semester</td><td>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(Semester) + "</td></tr>");
                if (Section > 1)
                {
                    sb.Append("<tr><td align='right' class='reportHeading1'>Section</td><td>:</td><td align='left' class='reportData1'>" + Section + "</td></tr>");
                }
                sb.Append("</table>");
                sb.Append("<table width='95%' cellspacing='1' border='1'>");
                sb.Append("<tr class='reportHeading1' ><td style='width:5%'>Sl.No</td><td style='width:10%' align='left'>Roll.No</td><td style='width:20%' align='left'>Student Name</td>");

                // Only the first calendar row is read; its columns, named after each subject's
                // short form, give the periods held in the month.
                DataRow drDetails = dtCalendar.Rows[0];
                // Subjects split into non-labs (any SubjectType other than 'L') and labs ('L').
                // Every row lays its cells out in this same order, non-labs first, so they line up
                // with the header.
                DataRow[] drsSubjects=dtSubjects.Select("SubjectType<>'L'");
                DataRow[] drsLabs=dtSubjects.Select("SubjectType='L'");
                string sub="";

                foreach (DataRow drsSub in drsSubjects)
                {
                    sb.Append("<td style='width:5%'>" + drsSub["ShortForm"] + "</td>");
                }
                foreach (DataRow drsSub in drsLabs)
                {
                    sb.Append("<td style='width:5%'>" + drsSub["ShortForm"] + "</td>");
                }
                //============TOTAL AND PERCENTAGE================
                sb.Append("<td style='width:5%'>Total</td><td style='width:5%'>%</td>");
                sb.Append("</tr>");
                // count and hours are reused and reset before each cell; sno numbers students
                // continuously across batches instead of restarting at each batch.
                int count=0;
                int hours = 0;
                int sno = 1;
                // A batch with no students prints nothing, not even its header row.
                for (int batch = 1; batch <= numOfBatches; batch++)
                {
                    // The batch's held total is the default percentage denominator. Only 'T'
                    // non-labs and all labs add to it, so a non-lab of another type shows its
                    // hours but is left out; for example, T subjects held 20 and 18 plus a lab
                    // held 6 give 44.
                    double totalHoursRow = 0;
                    DataRow[] drsStudents =dtStudents.Select("BatchId=" + batch);
                    if (drsStudents.Length > 0)
                    {
                        sb.Append("<tr class='reportHeading1' ><td colspan='2'>Batch-" + batch + "</td><td style='width:20%' align='left'></td>");
                        foreach (DataRow drsSub in drsSubjects)
                        {
                            sub = drsSub["ShortForm"].ToString();
                            hours = 0;
                            // A null calendar cell shows as 0; Convert.ToInt16 limits values to
                            // the short range and throws beyond it.
                            if (drDetails[sub] != DBNull.Value)
                            {
                                hours = Convert.ToInt16(drDetails[sub]);
                            }
                            sb.Append("<td>" + hours + "</td>");
                            if (drsSub["SubjectType"].ToString()=="T")
                            {
                                totalHoursRow += hours;
                            }
                        }
                        foreach (DataRow drsSub in drsLabs)
                        {
                            hours = 0;
                            // Lab hours come from the periods table, not the calendar row. They
                            // are summed for this subject where BatchId is this batch or 100, so
                            // rows with BatchId 100 count toward every batch; Compute returns
                            // DBNull when no row matches, which shows as 0.
                            object result = dtHours.Compute("Sum(NoOfPeriods)","SubjectId="+drsSub["SubjectId"]+" And (BatchId=" + batch + " Or BatchId=100)");
                            if (result != null && result != DBNull.Value)
                            {
                                hours = Convert.ToInt16(result);
                            }
                            sb.Append("<td>" + hours + "</td>");
                            totalHoursRow += hours;
                        }
                        sb.Append("<td>" + totalHoursRow + "</td><td>&nbsp;</td></tr>");
                        // heldHours is reset for each student and grows only from that student's
                        // matched detail rows.
                        double heldHours = 0;
                        foreach (DataRow drsStudent in drsStudents)
                        {
                            double attendance = 0;
                            int studentId = Convert.ToInt32(drsStudent["StudentId"]);
                            // Only the first attendance row for the student is read; a student
                            // with no attendance row gets no table row and takes no serial number.
                            DataRow[] drs = dtAttendance.Select("StudentId=" + studentId);
                            bool isHolidayRefAvailable = false;
                            heldHours = 0;
                            if (drs.Length > 0)
                            {
                                // Details are matched on the student and on RefNo equal to the
                                // attendance row's SerialNo; any match switches the total cell and
                                // the percentage to the student's own held figures.
                                DataRow[] drsHolidayReferences = dtDetails.Select("StudentId=" + studentId + " And RefNo=" + drs[0]["SerialNo"]);
                                isHolidayRefAvailable = drsHolidayReferences.Length > 0;
                                sb.Append("<tr class='reportData1' style='background-color:White'>");
                                sb.Append("<td>" + sno + "</td>");
                                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(Convert.ToString(drsStudent["RollNo"])) + "</td>");
                                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(Convert.ToString(drsStudent["StudentName"])) + "</td>");
                                foreach (DataRow drsSub in drsSubjects)
                                {
                                    count = 0;
                                    sub = drsSub["ShortForm"].ToString();
                                    if (drs[0][sub] != DBNull.Value)
                                    {
                                        count = Convert.ToInt16(drs[0][sub]);
                                    }
                                    // When the student has such details, the cell shows
                                    // attended/held, and held comes from the matching detail's
                                    // ClassesHeld instead of the batch figure. The loop stops at
                                    // the first detail whose Subject equals the short form; a
                                    // subject with no such detail shows the attended count alone.
                                    if (isHolidayRefAvailable)
                                    {
                                        bool written = false;
                                        foreach (DataRow drHolRef in drsHolidayReferences)
                                        {
                                            if (sub == drHolRef["Subject"].ToString())
                                            {
                                                hours = Convert.ToInt16(drHolRef["ClassesHeld"]);
                                                sb.Append("<td>" + count + "/" + hours.ToString() + "</td>");
                                                if (drsSub["SubjectType"].ToString() == "T")
                                                    heldHours += hours;
                                                written = true;
                                                break;
                                            }
                                        }
                                        if (!written)
                                            sb.Append("<td>" + count + "</td>");
                                    }
                                    else
                                    {
                                        sb.Append("<td>" + count + "</td>");
                                    }
                                    // Only 'T' non-labs add to the attended total, matching how
                                    // totalHoursRow is built, while every lab below adds
                                    // unconditionally.
                                    if (drsSub["SubjectType"].ToString() == "T")
                                    {
                                        attendance += count;
                                    }
                                }
                                foreach (DataRow drsSub in drsLabs)
                                {
                                    count = 0;
                                    sub = drsSub["ShortForm"].ToString();
                                    if (drs[0][sub] != DBNull.Value)
                                    {
                                        count = Convert.ToInt16(drs[0][sub]);
                                    }
                                    // Labs follow the same matching as non-labs, but every matched
                                    // lab adds its ClassesHeld to heldHours with no type check.
                                    if (isHolidayRefAvailable)
                                    {
                                        bool written = false;
                                        foreach (DataRow drHolRef in drsHolidayReferences)
                                        {
                                            if (sub == drHolRef["Subject"].ToString())
                                            {
                                                hours = Convert.ToInt16(drHolRef["ClassesHeld"]);
                                                sb.Append("<td>" + count + "/" + hours.ToString() + "</td>");
                                                heldHours += hours;
                                                written = true;
                                                break;
                                            }
                                        }
                                        if (!written)
                                            sb.Append("<td>" + count + "</td>");
                                    }
                                    else
                                    {
                                        sb.Append("<td>" + count + "</td>");
                                    }
                                    attendance += count;
                                }
                                // The total cell shows the plain attended count, or attended/held
                                // when details exist; for example, 40 attended of 44 held shows
                                // '40/44'.
                                if (!isHolidayRefAvailable)
                                {
                                    sb.Append("<td>" + attendance + "</td>");
                                }
                                else
                                {
                                    sb.Append("<td>" + attendance + "/" + heldHours + "</td>");
                                }
                                // Without details, 33 attended of a batch total of 44 gives 33 /
                                // 44 * 100 = 75, printed by '#.00' as 75.00. Because attendance is
                                // a double there is no integer division, and a value such as 0.5
                                // prints as .50, with 0 printing as .00.
                                double percentage = 0;
                                if (!isHolidayRefAvailable)
                                {
                                    percentage = attendance / totalHoursRow * 100;
                                }
                                else
                                {
                                    // With other-period details, the denominator is the sum of
                                    // ClassesHeld taken from the matched details of 'T' subjects and labs instead.
                                    percentage = attendance / heldHours * 100;
                                }
                                sb.Append("<td>" + percentage.ToString("#.00") + "</td>");
                                sb.Append("</tr>");
                                sno++;
                            }
                        }
                    }
                }
                sb.Append("</table></div>");
                // The print and refresh buttons follow the report container, with AllowPrint
                // passed through and _refreshReport() as the refresh call.
                sb.Append(General.AppendUtilityButtons(AllowPrint, "_refreshReport()", true));
            }
            else
            {
                // A calendar table with no rows means no report body at all, only this message.
                sb.Append("<span class='style24'>No attendance in this month/year</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }


        return sb.ToString();
    }

    /// <summary>
    /// Takes the same inputs and DataSet as ShowMonthlyAttendance, but the figures are sums over
    /// every calendar row and every attendance row of the student instead of first rows only, and
    /// the heading carries no month name. When a student has detail references, each held figure
    /// combines the calendar or period counts outside those references with the ClassesHeld from
    /// the student's details.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowAllAttendance(int CourseId, int BranchId, int SemesterId, int Section, string MonthNYear, string Course, string Branch, string Semester, string MonthName, bool AllowPrint, string category,bool scholarship)
    {
        StringBuilder sb = new StringBuilder();
        objDal = new CAPAdminDAL();
        int numOfBatches = 0;
        DataSet ds = objDal.ShowMonthlyAttendance(CourseId, BranchId, SemesterId, Section, MonthNYear, out numOfBatches, category,scholarship);
        if (ds != null && ds.Tables.Count > 5)
        {
            DataTable dtStudents = ds.Tables[0];
            DataTable dtAttendance = ds.Tables[2];
            DataTable dtDetails = ds.Tables[5];
            DataTable dtSubjects = ds.Tables[3];
            DataTable dtCalendar = ds.Tables[1];
            DataTable dtHours = ds.Tables[4];
            if (dtCalendar.Rows.Count > 0)
            {
                //=====================ATTENDED STUDENTS==============================
                sb.Append("<div id='tblReport' style='background-color:White'>");
                string strHeading = (category != "-" ? category + " Students " : "") + " Attendance Particulars";
                sb.Append(General.ReportHead(HttpUtility.HtmlEncode(strHeading.ToUpper())));
                sb.Append("<table width='95%' cellspacing='0'>");
                sb.Append("<tr><td style='width:48%' align='right' class='reportHeading1'>Course</td><td style='width:1%'>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(Course) + "</td></tr>");
                if (BranchId > 0)
                {
                    sb.Append("<tr><td align='right' class='reportHeading1'>Branch</td><td>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(Branch) + "</td></tr>");
                }
                sb.Append("<tr><td align='right' class='reportHeading1'>Semester</td><td>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(Semester) + "</td></tr>");
                if (Section > 1)
                {
                    sb.Append("<tr><td align='right' class='reportHeading1'>Section</td><td>:</td><td align='left' class='reportData1'>" + Section + "</td></tr>");
                }
                sb.Append("</table>");
                sb.Append("<table width='95%' cellspacing='1' border='1'>");
                sb.Append("<tr class='reportHeading1' ><td style='width:5%'>Sl.No</td><td style='width:10%' align='left'>Roll.No</td><td style='width:20%' align='left'>Student Name</td>");

                DataRow[] drsSubjects = dtSubjects.Select("SubjectType<>'L'");
                DataRow[] drsLabs = dtSubjects.Select("SubjectType='L'");
                string sub = "";

                foreach (DataRow drsSub in drsSubjects)
                {
                    sb.Append("<td style='width:5%'>" + drsSub["ShortForm"] + "</td>");
                }
                foreach (DataRow drsSub in drsLabs)
                {
                    sb.Append("<td style='width:5%'>" + drsSub["ShortForm"] + "</td>");
                }
                //============TOTAL AND PERCENTAGE================
                sb.Append("<td style='width:5%'>Total</td><td style='width:5%'>%</td>");
                sb.Append("</tr>");
                int count = 0;
                // Distinct StudentId/RefNo pairs from the details table, so a reference listed
                // under several subjects adds its exclusion to the filters below only once.
                string[] columns = { "StudentId", "RefNo" };
                DataTable dtHolidayRefs = dtDetails.DefaultView.ToTable(true, columns);
                int sno = 1;

                for (int batch = 1; batch <= numOfBatches; batch++)
                {
                    double totalHoursRow = 0;
                    DataRow[] drsStudents = dtStudents.Select("BatchId=" + batch);
                    if (drsStudents.Length > 0)
                    {
                        sb.Append("<tr class='reportHeading1' ><td colspan='2'>Batch-" + batch + "</td><td style='width:20%' align='left'></td>");
                        foreach (DataRow drsSub in drsSubjects)
                        {
                            sub = drsSub["ShortForm"].ToString();
                            count = 0;
                            // Non-lab held counts for the batch are column sums over all calendar
                            // rows; the brackets let short forms containing spaces or symbols
                            // parse as column names, and an empty sum shows as 0.
                            object obj = dtCalendar.Compute("Sum([" + sub + "])", "");
                            if (obj != null && obj != DBNull.Value)
                            {
                                count = Convert.ToInt16(obj);
                            }
                            sb.Append("<td>" + count + "</td>");
                            if (drsSub["SubjectType"].ToString() == "T")
                            {
                                totalHoursRow += count;
                            }
                        }
                        foreach (DataRow drsSub in drsLabs)
                        {
                            count = 0;
                            // Lab held counts use the same batch-or-100 rule as the monthly
                            // report, summed over all matching period rows.
                            object result1 = dtHours.Compute("Sum(NoOfPeriods)", "SubjectId=" + drsSub["SubjectId"] + " And (BatchId=" + batch + " Or BatchId=100)");
                            if (result1 != null && result1 != DBNull.Value)
                            {
                                count = Convert.ToInt16(result1);
                            }
                            sb.Append("<td>" + count + "</td>");
                            totalHoursRow += count;
                        }
                        sb.Append("<td>" + totalHoursRow + "</td><td>&nbsp;</td></tr>");
                        double attendedHours = 0;
                        double heldHours = 0;
                        foreach (DataRow drsStudent in drsStudents)
                        {
                            attendedHours = 0;
                            heldHours = 0;
                            int studentId = Convert.ToInt32(drsStudent["StudentId"]);
                            DataRow[] drs = dtAttendance.Select("StudentId=" + studentId);
                            bool isHolidayRefAvailable = false;
                            DataRow[] drsHolidayReferences = null;
                            if (drs.Length > 0)
                            {
                                // The student's distinct references build two filters: one
                                // excludes calendar rows by SerialNo for non-lab held counts, and
                                // the other excludes period rows by month for lab held counts.
                                drsHolidayReferences = dtHolidayRefs.Select("StudentId=" + studentId);
                                StringBuilder sbFilterOfCurrStudent = new StringBuilder();
                                StringBuilder sbFilterAttendedPeriodsHalts = new StringBuilder();
                                sbFilterOfCurrStudent.Append("SerialNo<>0");
                                //==============BATCH FILTER============
                                sbFilterAttendedPeriodsHalts.Append("(BatchId=" + batch + " Or BatchId=100)");
                                //============END OF BATCH FILTER=======
                                foreach (DataRow drHolRef in drsHolidayReferences)
                                {
                                    // For references 5 and 7, the calendar filter becomes
                                    // 'SerialNo<>0 And SerialNo<>5 And SerialNo<>7', so rows with
                                    // SerialNo 0 are always left out of the student's held count.
                                    sbFilterOfCurrStudent.Append(" And SerialNo<>" + drHolRef["RefNo"]);
                                    // A reference with a calendar row adds a Held<>'month'
                                    // condition taken from that row's MonthNYear; a reference with
                                    // no calendar row still excludes its SerialNo but adds no
                                    // month condition.
                                    DataRow[] drHalts = dtCalendar.Select("SerialNo=" + drHolRef["RefNo"]);
                                    if (drHalts.Length > 0)
                                    {
                                        string monthF = drHalts[0]["MonthNYear"].ToString();
                                        sbFilterAttendedPeriodsHalts.Append(" And (Held<>'" + monthF + "')");
                                    }
                                }
                                // The flag comes from the distinct references alone, so the
                                // references need not match the attendance row's SerialNo, unlike
                                // in the monthly report.
                                isHolidayRefAvailable = drsHolidayReferences.Length > 0;
                                sb.Append("<tr class='reportData1' style='background-color:White'>");
                                sb.Append("<td>" + sno + "</td>");
                                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(Convert.ToString(drsStudent["RollNo"])) + "</td>");
                                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(Convert.ToString(drsStudent["StudentName"])) + "</td>");
                                foreach (DataRow drsSub in drsSubjects)
                                {
                                    count = 0;
                                    sub = drsSub["ShortForm"].ToString();
                                    // The attended count is summed over every attendance row of
                                    // the student, with an empty sum showing as 0.
                                    object result1 = dtAttendance.Compute("Sum([" + sub + "])", "StudentId="+studentId);
                                    if (result1 != null && result1 != DBNull.Value)
                                    {
                                        count = Convert.ToInt16(result1);
                                    }
                                   
                                    if (isHolidayRefAvailable)
                                    {
                                        int hours = 0;
                                         // Here held equals the calendar sum outside the excluded
                                         // serial numbers plus every ClassesHeld in the student's
                                         // details for this short form; for example, 30 from the
                                         // calendar plus 4 from details shows 'count/34'. Every
                                         // subject gets this form, even one with no detail row.
                                         result1 = dtCalendar.Compute("Sum([" + sub + "])", sbFilterOfCurrStudent.ToString());
                                        if (result1 != null && result1 != DBNull.Value)
                                        {
                                            hours = Convert.ToInt16(result1);
                                        }
                                        object result2 = dtDetails.Compute("Sum(ClassesHeld)", "StudentId=" + studentId + " And Subject='" + sub + "'");
                                        if (result2 != null && result2 != DBNull.Value)
                                        {
                                            hours += Convert.ToInt16(result2);
                                        }

                                        sb.Append("<td>" + count + "/" + hours.ToString() + "</td>");
                                        // Only 'T' subjects add to the student's held total,
                                        // matching the batch total rule.
                                        if (drsSub["SubjectType"].ToString() == "T")
                                            heldHours = heldHours + hours;
                                    }
                                    else
                                    {
                                        sb.Append("<td>" + count + "</td>");
                                    }

                                    if (drsSub["SubjectType"].ToString() == "T")
                                    {
                                        attendedHours += count;
                                    }
                                }
                                foreach (DataRow drsSub in drsLabs)
                                {
                                    count = 0;
                                    sub = drsSub["ShortForm"].ToString();
                                    object result1 = dtAttendance.Compute("Sum([" + sub + "])", "StudentId=" + studentId);
                                    if (result1 != null && result1 != DBNull.Value)
                                    {
                                        count = Convert.ToInt16(result1);
                                    }
                                    if (isHolidayRefAvailable)
                                    {
                                        int hours = 0;
                                        // Lab held equals the periods for this batch (or 100) and
                                        // subject outside the referenced months, plus the
                                        // student's detail ClassesHeld under the lab's short form;
                                        // every lab adds to heldHours.
                                        result1 = dtHours.Compute("Sum(NoOfPeriods)", sbFilterAttendedPeriodsHalts.ToString() + " And SubjectId=" + drsSub["SubjectId"]);
                                        if (result1 != null && result1 != DBNull.Value)
                                        {
                                            hours = Convert.ToInt16(result1);
                                        }
                                        object result2 = dtDetails.Compute("Sum(ClassesHeld)", "StudentId=" + studentId + " And Subject='" + drsSub["ShortForm"] + "'");
                                        if (result2 != null && result2 != DBNull.Value)
                                        {
                                            hours += Convert.ToInt16(result2);
                                        }
                                        sb.Append("<td>" + count + "/" + hours.ToString() + "</td>");
                                        heldHours = heldHours + hours;
                                    }
                                    else
                                    {
                                        sb.Append("<td>" + count + "</td>");
                                    }
                                    attendedHours += count;
                                }
                                if (!isHolidayRefAvailable)
                                {
                                    sb.Append("<td>" + attendedHours + "</td>");
                                }
                                else
                                {
                                    sb.Append("<td>" + attendedHours + "/" + heldHours + "</td>");
                                }
                                double percentage = 0;
                                // The denominator is the batch total when the student has no
                                // references, otherwise the student's own held sum built above;
                                // the '#.00' format behaves as in the monthly report.
                                if (!isHolidayRefAvailable)
                                {
                                    percentage = attendedHours / totalHoursRow * 100;
                                }
                                else
                                {
                                    percentage = attendedHours / heldHours * 100;
                                }
                                sb.Append("<td>" + percentage.ToString("#.00") + "</td>");
                                sb.Append("</tr>");
                                sno++;
                            }
                        }
                    }
                }
                sb.Append("</table></div>");
                // The buttons follow the report container, with the same refresh call as the
                // monthly report.
                sb.Append(General.AppendUtilityButtons(AllowPrint, "_refreshReport()", true));
            }
            else
            {
                sb.Append("<span class='style24'>No attendance in this month/year</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }


        return sb.ToString();
    }

}
