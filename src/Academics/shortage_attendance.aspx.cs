/*
 * Builds attendance reports as HTML strings for client script, which calls them through Ajax. The
 * page itself only attaches the client _onBodyLoad handler. ShowShortageAttendance lists, batch by
 * batch, the students whose attendance percentage is below a threshold.
 * ShowShortageAttendanceNew_BeforeElectiveUpdate lists students whose percentage lies in a range,
 * using held and attended counts from a five-table DataSet. ShowShortageAttendanceNew makes the
 * same range report section by section from one prepared table per section. All three use General
 * helpers for the report heading and the utility buttons.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;

public partial class Academics_shortage_attendance : System.Web.UI.Page
{
    /// <summary>
    /// Data access object; each report method assigns a new instance before use.
    /// </summary>
    CAPAdminDAL objDal;
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_shortage_attendance));
        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    /// <summary>
    /// Returns a report of students below Percent, grouped by batch, or else a message string.
    /// Percent is shown HTML-encoded in the title and is also parsed as a number for the
    /// comparison.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowShortageAttendance(int CourseId, int BranchId, int SemesterId, int Section, string Percent, string Course, string Branch, string Semester, bool AllowPrint)
    {
        StringBuilder sb = new StringBuilder();
        objDal = new CAPAdminDAL();
        DataSet ds = objDal.ShowShortageAttendance(CourseId, BranchId, SemesterId, Section);
        // Needs exactly five tables, in this order: students with batch, classes held, attendance,
        // subjects, and held counts per subject and batch.
        if (ds != null && ds.Tables.Count == 5)
        {
            DataTable dtbatches = ds.Tables[0];
            DataTable dtClassheld = ds.Tables[1];
            DataTable dtAttendance = ds.Tables[2];
            DataTable dtsubjects = ds.Tables[3];
            DataTable dtsubAttendHeld = ds.Tables[4];
            if (dtClassheld.Rows.Count > 0)
            {
                // colCount is used later to pad a student who has no attendance rows with colCount
                // minus 2 blank cells.
                int colCount = dtClassheld.Columns.Count;
                sb.Append("<div id='tblReport' style='background-color:White'>");
                string head = "Shortage(below " + HttpUtility.HtmlEncode(Percent) + " %) Attendance Students List";
                sb.Append(General.ReportHead(head));
                sb.Append("<table width='100%' cellspacing='0' border='1' class='reportTable'>");
                sb.Append("<tr><td style='width:48%' align='right' class='reportHeading1'>Course</td><td style='width:1%'>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(Course) + "</td></tr>");
                if (BranchId > 0)
                {
                    sb.Append("<tr><td align='right' class='reportHeading1'>Branch</td><td>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(Branch) + "</td></tr>");
                }
                sb.Append("<tr><td align='right' class='reportHeading1'>Semester</td><td>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(Semester) + "</td></tr>");
                // The section row is shown only when Section is greater than 1.
                if (Section > 1)
                {
                    sb.Append("<tr><td align='right' class='reportHeading1'>Section</td><td>:</td><td align='left' class='reportData1'>" + Section + "</td></tr>");
                }
                sb.Append("</table>");
                sb.Append("<table width='100%' cellspacing='1' style='background-color:Gray'>");
                sb.Append("<tr class='reportHeading1' style='background-color:White;' ><td style='width:5%'>Sl.No</td><td style='width:10%' align='left'>Roll.No</td><td style='width:20%' align='left'>Student Name</td>");
                double ClassHeldTotal = 0.0;
                int colnoopr = 2;
                // Non-lab subjects (type other than L) come first and lab subjects (L) follow. The
                // batch held row and every student row use the same order, so their cells line up
                // under these headings.
                DataRow[] drsubjects = dtsubjects.Select("SubjectType<>'L'");
                foreach (DataRow dr in drsubjects)
                {

                    sb.Append("<td>" + dr["ShortForm"].ToString() + "</td>");
                    colnoopr = colnoopr + 1;
                }
                DataRow[] dr1subjects = dtsubjects.Select("SubjectType='L'");
                foreach (DataRow dr in dr1subjects)
                {

                    sb.Append("<td>" + dr["ShortForm"].ToString() + "</td>");
                }
                sb.Append("<td>Total</td><td>%</td></tr>");
                DataView dv = dtbatches.DefaultView;
                bool distinct = true;
                // Takes the distinct BatchIds, so the report has one group per batch.
                DataTable dt = dv.ToTable(distinct, "BatchId");
                int c = 1;
                foreach (DataRow dr in dt.Rows)
                {
                    StringBuilder sbclassHeld = new StringBuilder();
                    // heldcheck makes sure a batch's Classes Held row is written only once, just
                    // before that batch's first student who is short. A batch with no short
                    // students adds nothing to the report.
                    bool heldcheck = false;
                    ClassHeldTotal = 0.0;
                    sbclassHeld.Append("<tr style='background-color:White' class='reportHeading2'><td colspan='3'>Classes Held (Batch-" + dr["BatchId"].ToString() + ")</td>");
                    colnoopr = 2;
                    int heldcnt = 0;
                    string subnameshort = "";
                    foreach (DataRow dr1 in drsubjects)
                    {
                        heldcnt = 0;
                        subnameshort = dr1["ShortForm"].ToString();
                        // For a non-lab subject, the held count is the sum of the column named by
                        // its ShortForm over every row of the classes-held table, whatever the
                        // batch. Only type T subjects add to the total, so other non-lab types are
                        // shown but not totalled.
                        object tsheld1 = dtClassheld.Compute("Sum([" + subnameshort + "])", "");
                        if (tsheld1 != null && tsheld1 != DBNull.Value)
                        {
                            heldcnt = Convert.ToInt16(tsheld1);
                        }
                        sbclassHeld.Append("<td>" + heldcnt + "</td>");
                        if (dr1["SubjectType"].ToString() == "T")
                        {
                            ClassHeldTotal = ClassHeldTotal + heldcnt;
                        }
                        colnoopr = colnoopr + 1;
                    }
                    foreach (DataRow dr1 in dr1subjects)
                    {
                        heldcnt = 0;
                        // For a lab subject, the held count sums the Held values for this batch
                        // and for BatchId 100. For example, 10 held for batch 1 and 4 for batch
                        // 100 show as 14 for batch 1. Every lab count adds to the total.
                        object tsheld1 = dtsubAttendHeld.Compute("Sum(Held)", "SubjectId=" + dr1["SubjectId"].ToString() + " And (BatchId=" + dr["BatchId"].ToString() + " Or BatchId=100)");
                        if (tsheld1 != null && tsheld1 != DBNull.Value)
                        {
                            heldcnt = Convert.ToInt16(tsheld1);
                        }
                        sbclassHeld.Append("<td>" + heldcnt + "</td>");
                        ClassHeldTotal = ClassHeldTotal +  heldcnt;
                    }
                    sbclassHeld.Append("<td>" + ClassHeldTotal + "</td><td></td></tr>");
                    DataRow[] drattrows = dtbatches.Select("BatchId=" + dr["BatchId"].ToString());
                    foreach (DataRow dr1 in drattrows)
                    {
                        StringBuilder sbstd = new StringBuilder();
                        double attended = 0.0;
                        sbstd.Append("<tr class='reportData1' style='background-color:White;' ><td>" + c + "</td>");
                        sbstd.Append("<td align='left'>" + General.AppendProfileLink(dr1["RollNo"].ToString()) + "</td><td align='left'>" + dr1["StudentName"].ToString() + "</td>");
                        // When a student has no attendance rows, blank cells are written and
                        // attended stays 0.
                        DataRow[] drstdatts = dtAttendance.Select("StudentId=" + dr1["StudentId"].ToString());
                        int sub = 0;
                        if (drstdatts.Length > 0)
                        {
                            colnoopr = 2;
                            foreach (DataRow drsub in drsubjects)
                            {
                                sub = 0;
                                subnameshort = drsub["ShortForm"].ToString();
                                // A student's attended count for a subject is the sum of that
                                // subject's column over the student's attendance rows. Only type T
                                // counts are added to attended, the same rule as for the held
                                // total.
                                object tsub = dtAttendance.Compute("Sum([" + subnameshort + "])", "StudentId=" + dr1["StudentId"].ToString());
                                if (tsub != null && tsub != DBNull.Value)
                                {
                                    sub = Convert.ToInt16(tsub);
                                }
                                sbstd.Append("<td>" + sub + "</td>");
                                if (drsub["SubjectType"].ToString() == "T")
                                {
                                    attended = attended + sub;
                                }
                                colnoopr = colnoopr + 1;
                            }
                            foreach (DataRow drsub in dr1subjects)
                            {
                                sub = 0;
                                subnameshort = drsub["ShortForm"].ToString();
                                object tsub = dtAttendance.Compute("Sum([" + subnameshort + "])", "StudentId=" + dr1["StudentId"].ToString());
                                if (tsub != null && tsub != DBNull.Value)
                                {
                                    sub = Convert.ToInt16(tsub);
                                }
                                sbstd.Append("<td>" + sub + "</td>");
                                attended = attended + sub;
                            }
                        }
                        else
                        {
                            for (int i = 2; i < colCount; i++)
                            {
                                sbstd.Append("<td>&nbsp;</td>");
                            }
                        }
                        double percent = 0;
                        // For example, 45 attended of 60 held gives 75. When nothing was held,
                        // percent stays 0, so the student falls below any positive threshold.
                        if (ClassHeldTotal > 0)
                        {
                            percent = (attended / ClassHeldTotal) * 100;
                        }
                        // The comparison is strict, so a student at exactly the threshold is left
                        // out.
                        if (percent < Convert.ToDouble(Percent))
                        {
                            if (heldcheck == false)
                            {
                                sb.Append(sbclassHeld.ToString());
                                heldcheck = true;
                            }
                            sb.Append(sbstd.ToString());
                            // The Total and % cells are added after the student's row, so they end
                            // every shown row. The format "#.00" turns 75 into "75.00".
                            sb.Append("<td>" + attended + "</td><td>" + percent.ToString("#.00") + "</td>");
                            sb.Append("</tr>");
                            // The serial number runs on across batches and counts only students
                            // who are listed.
                            c = c + 1;
                        }
                    }

                }
                sb.Append("</table></div>");
                sb.Append(General.AppendUtilityButtons(AllowPrint, "_refreshReport()", true));
            }
            else
            {
                // Returned when the classes-held table has no rows.
                sb.Append("<span class='style24'>No attendance in this month/year</span>");
            }


        }
        else
        {
            sb.Append("Sorry, database error");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns students whose percentage lies between FromPercent and ToPercent, inclusive, grouped
    /// by batch. Dates are converted with General.DateConversion only when they are not empty;
    /// empty strings are passed on unchanged.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowShortageAttendanceNew_BeforeElectiveUpdate(int CourseId, int BranchId, int SemesterId, int Section, double FromPercent, string Course, string Branch, string Semester, bool AllowPrint,double ToPercent,string fromdate,string todate)
    {
        StringBuilder sb = new StringBuilder();
        DataSet ds = null;
        objDal = new CAPAdminDAL();
       if (fromdate != string.Empty)
       {
           fromdate = General.DateConversion(fromdate);
       }
       if (todate != string.Empty)
       {
           todate = General.DateConversion(todate);
       }
        ds = objDal.GetClassAttendance(CourseId, BranchId, SemesterId, Section,fromdate,todate);
        if(ds!=null && ds.Tables.Count>=4)
        {
            // The tables in order are subjects, held counts per subject, held counts per student,
            // the student list, and attended counts per student.
            DataTable   dtsubjects = ds.Tables[0];
            DataTable   dtheld = ds.Tables[1];
            DataTable   dtstudentsheld = ds.Tables[2];
            DataTable   dtStdWithMaxColumns = ds.Tables[3];
            DataTable   dtstudentsattended = ds.Tables[4];
            // Batches come from the student list. With no students the method returns a message
            // instead of a table.
            if (dtStdWithMaxColumns.Rows.Count > 0)
            {
                DataView dv = dtStdWithMaxColumns.DefaultView;
                DataTable dt = dv.ToTable(true, "BatchId");
                sb.Append("<center><div  style='background-color:White' id='tblReport'>");
                sb.Append("<table width='95%' cellspacing='0' cellpadding='2' border='0'>");

                sb.Append("<tr><td>");
                string head = "ATTENDANCE % REPORT BETWEEN "+ FromPercent + " To " + ToPercent;
                sb.Append(General.ReportHead(head));
                sb.Append("</td></tr>");

                sb.Append("<tr><td>");
                sb.Append("<table width='90%' cellspacing='0' cellpadding='2' class='reportData1'>");
                sb.Append("<tr><td align='right' style='width:50%' class='reportHeading2'>Course</td>");
                sb.Append("<td style='width:1%'>:</td><td align='left'>" + HttpUtility.HtmlEncode(Course) + "</td></tr>");
                if (Branch != "")
                {
                    sb.Append("<tr><td align='right' class='reportHeading2'>Branch</td><td >:</td><td align='left'>" + HttpUtility.HtmlEncode(Branch) + "</td></tr>");
                }
                sb.Append("<tr><td align='right' class='reportHeading2'>Semester</td><td >:</td><td align='left'>" + HttpUtility.HtmlEncode(Semester) + "</td></tr>");
                sb.Append("</table>");
                sb.Append("</td></tr>");


                sb.Append("<tr><td>");
                sb.Append("<table width='96%' cellspacing='0' cellpadding='2' border='0' class='cellBorder'>");
                sb.Append("<tr class='reportHeading2WithBackground'>");
                sb.Append("<td class='cellBorder'>Sl.No</td><td align='left' class='cellBorder'>Roll.No</td><td align='left' class='cellBorder'>Student Name</td>");
                foreach (DataRow dr in dtsubjects.Rows)
                {
                    sb.Append("<td class='cellBorder'>" + dr["ShortName"].ToString() + "</td>");
                }
                sb.Append("<td class='cellBorder'>TOTAL</td><td class='cellBorder'>%</td>");
                sb.Append("</tr>");
            
           
                int c = 1;
                // Batches are handled in ascending batchid order.
                DataRow[] drBatch = dt.Select("","batchid");
                foreach (DataRow dr in drBatch)
                {
                    int classHeldCount = 0;
                    sb.Append("<tr class='reportHeading2WithBackground'><td align='left' colspan='3' class='cellBorder'>Batch-" + dr["BatchId"].ToString() + "</td>");
                    foreach (DataRow drsub in dtsubjects.Rows)
                    {
                        DataRow[] drsheld = null;
                        // For a lab subject (type L), the held count is looked up for this batch.
                        // For any other subject it is looked up by subject alone. Only the first
                        // matching row is used. All counts found add to the batch's class-held
                        // total.
                        if (drsub["SubjectType"].ToString() == "L")
                        {
                            drsheld = dtheld.Select("SubjectId=" + drsub["SubjectId"].ToString() + " And BatchId=" + dr["BatchId"].ToString());
                        }
                        else
                        {
                            drsheld = dtheld.Select("SubjectId=" + drsub["SubjectId"].ToString());
                        }
                        if (drsheld != null && drsheld.Length > 0)
                        {
                            sb.Append("<td class='cellBorder'>" + drsheld[0]["HeldCount"].ToString() + "</td>");
                            classHeldCount = classHeldCount + Convert.ToInt16(drsheld[0]["HeldCount"]);
                        }
                        else
                        {
                            sb.Append("<td class='cellBorder'>0</td>");
                        } 
                    }
                    sb.Append("<td class='cellBorder'>" + classHeldCount + "</td><td class='cellBorder'>&nbsp;</td>");
                    sb.Append("</tr>");

                    DataRow[] drfilRows = dtStdWithMaxColumns.Select("BatchId=" + dr["BatchId"].ToString());
                    foreach (DataRow drstd in drfilRows)
                    {
                        StringBuilder sbstddet = new StringBuilder();
                        sbstddet.Append("<tr class='reportData1'>");
                        sbstddet.Append("<td class='cellBorder'>" + c + "</td>");
                        sbstddet.Append("<td align='left' class='cellBorder'>" + drstd["RollNo"].ToString() + "</td>");
                        sbstddet.Append("<td align='left' class='cellBorder'>" + drstd["StudentName"].ToString() + "</td>");
                        
                        DataRow[] drstdheld = dtstudentsheld.Select("StudentId=" + drstd["StudentId"].ToString());
                        double totalHeld = 0.0;
                        // When per-student held rows exist for a student, the denominator is the
                        // sum of the student's own held count for each subject, and each cell
                        // shows attended\held (8 of 10 shows as "8\10"). Otherwise the batch's
                        // class-held total is the denominator and the cells show attended only.
                        bool studentCheck = drstdheld.Length > 0 ? true : false;
                        totalHeld = studentCheck == false ? classHeldCount : 0;
                        double total = 0.0;
                       
                        foreach (DataRow drsub in dtsubjects.Rows)
                        {
                            if (studentCheck == true)
                            {
                                drstdheld = dtstudentsheld.Select("StudentId=" + drstd["StudentId"].ToString() + " And SubjectId=" + drsub["SubjectId"].ToString());
                            }
                            DataRow[] drsub1 = dtstudentsattended.Select("StudentId=" + drstd["StudentId"].ToString() + " And SubjectId=" + drsub["SubjectId"].ToString());
                            int s1 = 0;
                            double s2 = 0.0;
                            if (studentCheck == true)
                            {
                                if (drstdheld.Length > 0)
                                {
                                    s2 = Convert.ToDouble(drstdheld[0]["HeldCount"]);
                                }
                                 // A subject with no held row for the student adds 0 to the
                                 // student's held total.
                                 totalHeld = totalHeld + s2;
                            }
                            if (drsub1.Length > 0)
                            {
                                s1 = Convert.ToInt16(drsub1[0]["AttendCount"]);
                            }
                            total = total + Convert.ToDouble(s1);
                            if (studentCheck == false)
                            {
                                sbstddet.Append("<td class='cellBorder'>" + s1.ToString() + "</td>");
                            }
                            else
                            {
                                sbstddet.Append("<td class='cellBorder' nowrap='nowrap'>" + s1.ToString() + "\\" + s2 + "</td>");
                            }
                            
                        }
                        if (studentCheck == false)
                        {
                            sbstddet.Append("<td class='cellBorder'>" + total + "</td>");
                        }
                        else
                        {
                            sbstddet.Append("<td class='cellBorder' nowrap='nowrap'>" + total + "\\" + totalHeld + "</td>");
                        }
                        double percent = 0;
                        // With nothing held, percent stays 0, so the student is listed only when
                        // the range includes 0.
                        if (totalHeld > 0)
                        {
                            percent = (total / totalHeld) * 100;
                        }
                        sbstddet.Append("<td class='cellBorder'>" + percent.ToString("#.00") + "</td>");
                        sbstddet.Append("</tr>");
                        // The row is always built but is appended only when it lies in the range,
                        // so the serial number skips students who are not shown.
                        if (percent >= FromPercent && percent <= ToPercent)
                        {
                            sb.Append(sbstddet.ToString());
                            c = c + 1;
                        }
                    }
                }
                sb.Append("</table>");
                sb.Append("</td></tr>");
                sb.Append("</table>");
                sb.Append("</div></center>");
                sb.Append("</br>" + General.AppendUtilityButtons(AllowPrint, "_onCancelClick()"));
               
            }
            else
            {
                sb.Append("<span class='style24'>No students !</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>No attendance tables/Database error !</span>");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns the range report with one block per entry in Section. The heading is written before
    /// any data is fetched, so it appears even when every section fails.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowShortageAttendanceNew(int CourseId, int BranchId, int SemesterId, int[] Section, double FromPercent, string Course, string Branch, string Semester, bool AllowPrint, double ToPercent, string fromdate, string todate,bool excludeothersubjects)
    {
        StringBuilder sb = new StringBuilder();
       
        // Head
        sb.Append("<center><div  style='background-color:White;width:800px;overflow-x:scroll' id='tblReport'>");
        sb.Append("<table width='95%' cellspacing='0' cellpadding='2' border='0'>");
        sb.Append("<tr><td>");
        string head = "ATTENDANCE % REPORT BETWEEN " + FromPercent + " To " + ToPercent;
        sb.Append(General.ReportHead(head));
        sb.Append("</td></tr>");

        sb.Append("<tr><td>");
        sb.Append("<table width='90%' cellspacing='0' cellpadding='2' class='reportData1'>");
        sb.Append("<tr><td align='right' style='width:50%' class='reportHeading2'>Course</td>");
        sb.Append("<td style='width:1%'>:</td><td align='left'>" + HttpUtility.HtmlEncode(Course) + "</td></tr>");
        if (Branch != "")
        {
            sb.Append("<tr><td align='right' class='reportHeading2'>Branch</td><td >:</td><td align='left'>" + HttpUtility.HtmlEncode(Branch) + "</td></tr>");
        }
        sb.Append("<tr><td align='right' class='reportHeading2'>Semester</td><td >:</td><td align='left'>" + HttpUtility.HtmlEncode(Semester) + "</td></tr>");
        sb.Append("</table>");
        sb.Append("</td></tr>");
        
        // Get Attendance details
        General obj = new General();
        // Each section is queried separately through General.GetClassAttendance with the same
        // filters and dates.
        for (int s = 0; s < Section.Length; s++)
        {
            DataTable dt = obj.GetClassAttendance(CourseId, BranchId, SemesterId, Section[s],0, fromdate, todate,excludeothersubjects);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Turns the section number into a letter: 1 gives 'A' (64 + 1) and 2 gives 'B'.
                sb.Append("<tr><td align='left' class='reportData1'><h4>Section- " + (char)(64 + Section[s]) + "</h4></td></tr>");
                sb.Append("<tr><td valign='top'>");

                // Header Displayed in the report
                sb.Append("<table width='96%' cellspacing='0' cellpadding='2' border='0' class='cellBorder'>");
                sb.Append("<tr class='reportHeading2WithBackground'>");
                sb.Append("<td class='cellBorder'>Sl.No</td>");
                sb.Append("<td align='left' class='cellBorder'>Roll.No</td>");
                sb.Append("<td align='left' class='cellBorder'>Student Name</td>");
                // Every column from General.attendancecolindex onward becomes a report column
                // headed by its column name. Earlier columns are only read by name.
                for (int i = General.attendancecolindex; i < dt.Columns.Count; i++)
                {
                    sb.Append("<td class='cellBorder' align='center'>" + dt.Columns[i].ColumnName + "</td>");
                }
                sb.Append("</tr>");


                // Keeps students in the inclusive range and also the rows with an empty rollno.
                // Those rows are written as group headings, with their studentname spanning the
                // first three columns.
                DataRow[] drFilAtt = dt.Select("(percent>=" + FromPercent + " and percent<=" + ToPercent + ") or rollno=''", "");
                int sno = 1;
                foreach (DataRow dr in drFilAtt)
                {
                    StringBuilder sbrow = new StringBuilder();
                    if (dr["rollno"].ToString() != string.Empty)
                    {
                        sbrow.Append("<tr>");
                        sbrow.Append("<td class='cellBorder'>" + sno + "</td>");
                        sbrow.Append("<td align='left' class='cellBorder'>" + dr["RollNo"].ToString() + "</td>");
                        sbrow.Append("<td align='left' class='cellBorder'>" + dr["StudentName"].ToString() + "</td>");
                    }
                    else
                    {
                        sbrow.Append("<tr class='reportHeading2WithBackground'>");
                        sbrow.Append("<td colspan='3' align='left'>" + dr["studentname"].ToString() + "</td>");
                    }
                    double percent = 0.0;
                    // A null percent counts as 0.
                    if (dr["percent"] != DBNull.Value)
                    {
                        percent = Convert.ToDouble(dr["percent"]);
                    }
                    for (int i = General.attendancecolindex; i < dt.Columns.Count; i++)
                    {
                        sbrow.Append("<td class='cellBorder' align='center'>" + dr[i].ToString() + "</td>");
                    }
                    // Repeats the filter applied by Select: heading rows are always kept, and
                    // student rows only when in range. Only student rows move the serial number
                    // forward.
                    if (dr["rollno"].ToString() == string.Empty || (percent >= FromPercent && percent <= ToPercent))
                    {
                        sb.Append(sbrow.ToString());
                        sb.Append("</tr>");
                        if (dr["rollno"].ToString() != string.Empty)
                        {
                            sno = sno + 1;
                        }
                    }
                }
                sb.Append("</table>");
                sb.Append("</td></tr>");
                sb.Append("<tr><td>&nbsp;</td></tr>");
            }
            else
            {
                // A section with no rows gives this message, which shows the section number rather
                // than its letter.
                sb.Append("<span class='style24'>Section-" + Section[s] + ": No attendance tables/Database error !</span>");
            }
        }
        sb.Append("</table>");
        sb.Append("</div></center>");
        sb.Append("</br>" + General.AppendUtilityButtons(AllowPrint, "_onCancelClick()"));

        return sb.ToString();
    }
}
