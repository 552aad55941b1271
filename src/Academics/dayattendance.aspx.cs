/*
 * Builds an HTML day-attendance report for one course, branch, semester and section on a given
 * date and returns it as a string to client script through Ajax methods. Both report methods fetch
 * one DataSet from CAPAdminDAL.GetStudentsDayAttendance and read its tables by position, so each
 * table's meaning depends on the order in which the data layer returns them.
 * ShowDayAttendanceReport first writes a header row of periods and extra classes, storing each
 * period's subject type in an array. It then writes one row per student whose cells follow that
 * same order. ShowDayAttendanceReport_Old builds a simpler grid from a periods row and an absentee
 * table keyed by roll number, and Page_Load wires the page's client hooks.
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
using System.Data.SqlClient;
using NsCAPDAL;


public partial class Academics_dayattendance : System.Web.UI.Page
{
    /// <summary>
    /// Runs on every request, postbacks included, so the Ajax registrations below are repeated each
    /// time; the body onload hook and the selector handlers are set on first load only.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registering this page type and AjaxGeneral lets client script call the methods marked
        // [Ajax.AjaxMethod], including both report builders below.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_dayattendance));
        Ajax.Utility.RegisterTypeForAjax(typeof(AjaxGeneral));

        if (!IsPostBack)
        {
            // The master page is searched for a control named MasterBody; if it has none, the
            // onload hook is skipped without error.
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (MasterBody != null)
            {
                MasterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
            // All four selector changes call the same client function, _onCancelClick(), which the
            // utility buttons under each report also use.
            CourseBranchSemester1.CourseMethods = "_onCancelClick()";
            CourseBranchSemester1.BranchMethods = "_onCancelClick()";
            CourseBranchSemester1.SemesterMethods = "_onCancelClick()";
            CourseBranchSemester1.SectionMethods = "_onCancelClick()";
        }
    }

    /// <summary>
    /// Returns an empty string when the DataSet is null or has fewer than three tables. Unlike
    /// ShowDayAttendanceReport, it passes doa to the data layer exactly as received. In table 0,
    /// the first column is skipped and each later column is a period whose value in row 0 is either
    /// a subject label or "-".
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowDayAttendanceReport_Old(int courseId, int branchId, int semesterId, int section, string doa, string course,string branch,string semester)
    {
        StringBuilder sb = new StringBuilder();
        CAPAdminDAL _objDAL = new CAPAdminDAL();
        string Msg = "";
        DataSet ds = _objDAL.GetStudentsDayAttendance(courseId, branchId, semesterId, section, doa, out Msg);
        if (ds != null && ds.Tables.Count >= 3)
        {
            DataTable Periods = ds.Tables[0];
            DataTable Abscentees = ds.Tables[1];
            DataTable Students = ds.Tables[2];
            DataTable dtClassExchange = ds.Tables[3];
            DataTable dtStudentBatches = ds.Tables[4];
            if (Periods.Rows.Count > 0)
            {
                sb.Append("<center><div id='tblReport' style='background-color:White' class='reportTable'>");
                string Head = "DAY ATTENDANCE ON " + HttpUtility.HtmlEncode(doa) + "( " + HttpUtility.HtmlEncode(course) + ", " + HttpUtility.HtmlEncode(semester) + " " + HttpUtility.HtmlEncode(branch) + " )";
                sb.Append(General.ReportHead(Head));
                sb.Append("<table width='98%'  cellspacing='0' cellpadding='2'>");
                sb.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder'>Sl.No</td><td class='cellBorder'>Roll.No</td><td class='cellBorder'>Student Name</td>");
                // The first column of Periods is not a period. For example, with 8 columns
                // PeriodColumns is 7 and Columns holds the names of columns 1 to 7, so Columns[k]
                // pairs with DrPeriods[k+1].
                int PeriodColumns = Periods.Columns.Count - 1;
                string[] Columns = new string[PeriodColumns];
                DataRow DrPeriods = Periods.Rows[0];
                for (int i = 1; i <= PeriodColumns; i++)
                {
                    string Period = Periods.Columns[i].ColumnName;
                    Columns[i - 1] = Period;
                    // A value other than "-" is shown in parentheses under the period name. A "-"
                    // sends the lookup to the batch table and then to the class exchange table.
                    if (DrPeriods[i].ToString() != "-")
                    {
                        sb.Append("<td class='cellBorder'>" + Period + "</br>(" + DrPeriods[i].ToString() + ")</td>");
                    }
                    else
                    {
                        // Batch rows are matched on PeriodId equal to the column position i, so
                        // column 1 is paired with PeriodId 1, column 2 with PeriodId 2, and so on.
                        DataRow[] CETBatch = dtStudentBatches.Select("PeriodId=" + i);
                        if (CETBatch.Length > 0)
                        {
                            if (CETBatch.Length > 0)
                            {
                                string SubjectNames = string.Empty;
                                // With a single batch row, an empty ShortForm is shown as "Not
                                // Held" and that row's Remarks go into the cell's title attribute
                                // as a tooltip.
                                if (CETBatch.Length == 1)
                                {
                                    SubjectNames = CETBatch[0]["ShortForm"].ToString();
                                    string Remarks = string.Empty;
                                    if (SubjectNames == string.Empty)
                                    {
                                        SubjectNames = "Not Held";
                                        Remarks = CETBatch[0]["Remarks"].ToString();
                                    }
                                    sb.Append("<td class='cellBorder' title='" + Remarks + "' >" + Period + "</br>" + SubjectNames + "</td>");
                                }
                                else
                                {
                                    // With several rows, each batch gets its own line, for example
                                    // "Batch-1:PHY<br/>Batch-2:CHE<br/>".
                                    foreach (DataRow Dr in CETBatch)
                                    {
                                        SubjectNames += "Batch-" + Dr["BatchId"].ToString() + ":" + Dr["ShortForm"].ToString() + "<br/>";
                                    }
                                    sb.Append("<td class='cellBorder'>" + Period + "</br>" + SubjectNames + "</td>");
                                }
                            }
                            else
                            {
                                sb.Append("<td class='cellBorder'>" + Period + "</br>-</td>");
                            }
                        }
                        else
                        {
                            // This branch runs only when no batch row matched. The class exchange
                            // table is then searched on its Period column using the same position
                            // i, and the cell shows "-" if that finds nothing too.
                            CETBatch = dtClassExchange.Select("Period=" + i);
                            if (CETBatch.Length > 0)
                            {
                                if (CETBatch.Length == 1)
                                {
                                    sb.Append("<td class='cellBorder'>" + Period + "</br>" + CETBatch[0]["ShortForm"].ToString() + "</td>");
                                }
                                else
                                {
                                    string SubjectNames = "";
                                    foreach (DataRow Dr in CETBatch)
                                    {
                                        SubjectNames += "Batch-" + Dr["BatchId"].ToString() + ":" + Dr["ShortForm"].ToString() + "<br/>";
                                    }
                                    sb.Append("<td class='cellBorder'>" + Period + "</br>" + SubjectNames + "</td>");
                                }
                            }
                            else
                            {
                                sb.Append("<td class='cellBorder'>" + Period + "</br>-</td>");
                            }
                        }

                    }
                }
                sb.Append("</tr>");
                // j is the serial number shown in the first column and goes up by one for each
                // student row.
                int j = 1;
                foreach (DataRow rowStudents in Students.Rows)
                {
                    sb.Append("<tr class='reportData1'><td class='cellBorder'>" + j + "</td>");
                    sb.Append("<td  align='left' class='cellBorder'>" + rowStudents["RollNo"].ToString() + "</td>");
                    sb.Append("<td  align='left' class='cellBorder'>" + rowStudents["StudentName"].ToString() + "</td>");
                    // The absentee row is found by matching RollNo as a quoted string, and only
                    // the first match is used.
                    DataRow[] DrsStudents = Abscentees.Select("RollNo='" + rowStudents["RollNo"].ToString() + "'");
                    if (DrsStudents.Length > 0)
                    {
                        for (int periodIndex = 0; periodIndex < PeriodColumns; periodIndex++)
                        {
                            // The absentee table's value is shown only when it is not null and the
                            // period held a regular subject. Periods marked "-" in the header
                            // always show "-" in student rows.
                            if (DrsStudents[0][Columns[periodIndex]] != DBNull.Value)
                            {
                                if (DrPeriods[periodIndex+1].ToString() != "-")
                                {
                                    sb.Append("<td class='cellBorder'>" + DrsStudents[0][Columns[periodIndex]].ToString() + "</td>");
                                }
                                else
                                {
                                    sb.Append("<td class='cellBorder'>-</td>");
                                }
                            }
                            else
                            {
                                sb.Append("<td class='cellBorder'>-</td>");
                            }
                                                        
                        }
                    }
                    else
                    {
                        // A student with no absentee row still gets one "-" cell per period, so
                        // the row stays as wide as the header.
                        for (int periodIndex = 0; periodIndex < PeriodColumns; periodIndex++)
                        {
                            sb.Append("<td class='cellBorder'>-</td>");
                        }
                    }
                    sb.Append("</tr>");
                    j++;
                }
                sb.Append("</table>");
                sb.Append("</div></center>");
                sb.Append("<br/>" + General.AppendUtilityButtons(true, "_onCancelClick()"));
            }
            else
            {
                // Reached when the periods table has no rows, so no table or utility buttons are
                // written.
                sb.Append("<span class='style24'>No attendance on selected date<span>");
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Normalizes doa and then reads tables 0 to 9 of the DataSet by index. The header gets one
    /// column per distinct positive period from table 3, then one column per extra class from table
    /// 6. Each student row emits cells in that same sequence. If the DataSet is null or has fewer
    /// than three tables, it returns a message span instead.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowDayAttendanceReport(int courseId, int branchId, int semesterId, int section, string doa, string course, string branch, string semester)
    {
        StringBuilder sb = new StringBuilder();
        CAPAdminDAL _objDAL = new CAPAdminDAL();
        string Msg = "";
        // The date goes through General.DateConversion, then DateTime.Parse, then
        // IndianDateFormat, and both the data layer and the header get the result. DateTime.Parse
        // throws if the converted text is not a date.
        doa = General.IndianDateFormat(DateTime.Parse(General.DateConversion(doa)));
        DataSet ds = _objDAL.GetStudentsDayAttendance(courseId, branchId, semesterId, section, doa, out Msg);
        if (ds != null && ds.Tables.Count >= 3)
        {
            DataTable CETBatches = ds.Tables[0];
            DataTable Abscentees = ds.Tables[1];
            DataTable Students = ds.Tables[2];
            DataTable dtClassExchange = ds.Tables[3];
            DataTable dtStudentBatches = ds.Tables[4];
            DataTable dtSubjects = ds.Tables[5];
            DataTable dtClassexchanges = ds.Tables[6];
            DataTable dtElectives = ds.Tables[7];
            DataTable dtStudentElectives = ds.Tables[8];
            DataTable dtSubstituteDetais = ds.Tables[9];
            DataRow[] Drs;

            // A subject is marked "SUBST" in its regulation column when it appears as
            // regulationsubject in the substitute details. The student loop then gives "-" to
            // students who have a substitute row for that subject.
            foreach (DataRow dr in dtSubjects.Rows)
            {
                Drs = dtSubstituteDetais.Select("regulationsubject=" + dr["subjectid"].ToString());
                if (Drs.Length > 0)
                {
                    dr["regulation"] = "SUBST";
                }
            }
            dtSubjects.AcceptChanges();

            DataView dv = dtClassExchange.DefaultView;
            // ToTable(true, "Period") keeps only the distinct Period values of the class exchange
            // table, and these alone decide which period columns exist.
            DataTable CETPeriods = dv.ToTable(true, "Period");
            char SubjectType;
            string SubstituteRemarks;
            sb.Append("<center><div id='tblReport' style='background-color:White' class='reportTable'>");
            string Head = "DAY ATTENDANCE ON " + HttpUtility.HtmlEncode(doa) + "( " + HttpUtility.HtmlEncode(course) + ", " + HttpUtility.HtmlEncode(semester) + " " + HttpUtility.HtmlEncode(branch) + " )";
            sb.Append(General.ReportHead(Head));
            sb.Append("<table width='98%'  cellspacing='0' cellpadding='2'>");
            sb.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder'>Sl.No</td><td class='cellBorder'>Roll.No</td><td class='cellBorder'>Student Name</td>");

            
            DataRow[] drAbscentees = null;
            // Periods are kept only when greater than zero and are sorted in ascending order.
            // subjectTypes and substituteRemarks are indexed by position in drPeriods, and pindex
            // keeps them aligned with it.
            DataRow[] drPeriods = CETPeriods.Select("period>0", "period");
            char[] subjectTypes = new char[drPeriods.Length];
            string[] substituteRemarks = new string[drPeriods.Length];
            int pindex = 0;
            foreach (DataRow dr in drPeriods)
            {
                SubjectType = '-';
                SubstituteRemarks = string.Empty;
                // A period's subject is found in the first table that has rows for it: CETBatches
                // on PeriodNo, then dtStudentBatches on PeriodId, then dtClassExchange on Period.
                drAbscentees = CETBatches.Select("PeriodNo=" + dr["Period"].ToString());
                if (drAbscentees.Length == 0)
                {
                    drAbscentees = dtStudentBatches.Select("PeriodId=" + dr["Period"].ToString());
                    if (drAbscentees.Length == 0)
                    {
                        drAbscentees = dtClassExchange.Select("Period=" + dr["Period"].ToString());                        
                    }
                }

                if (drAbscentees.Length > 0)
                {
                    // The subject type comes from the first matched row's subject. Types L, Z and
                    // C get a fixed label or the elective area. Any other type lists the short
                    // form of every matched row separated by "/", for example "PHY/CHE".
                    Drs = dtSubjects.Select("SubjectId=" + drAbscentees[0]["SubjectId"].ToString());
                    if (Drs.Length > 0)
                    {
                        SubjectType = Convert.ToChar(Drs[0]["SubjectType"]);
                        SubstituteRemarks = Drs[0]["regulation"].ToString();
                        if (SubjectType == 'L')
                        {
                            sb.Append("<td class='cellBorder' align='center'>-Lab-</td>");
                        }
                        else if (SubjectType == 'Z')
                        {
                            Drs = dtElectives.Select("electiveid=" + Drs[0]["electiveid"].ToString());
                            if (Drs.Length > 0)
                            {
                                sb.Append("<td class='cellBorder' align='center'>" + Drs[0]["electivearea"].ToString() + "</td>");
                            }
                        }
                        else if (SubjectType == 'C')
                        {
                            sb.Append("<td class='cellBorder' align='center'>-Clinic-</td>");
                        }
                        else
                        {
                            // One cell for the period, as each student's row has: the subjects of its batches.
                            sb.Append("<td class='cellBorder' align='center'>");
                            foreach (DataRow drPeriod in drAbscentees)
                            {
                                Drs = dtSubjects.Select("subjectid=" + drPeriod["subjectid"].ToString());
                                sb.Append((drPeriod == drAbscentees[0] ? "" : "/") + (Drs.Length > 0 ? Drs[0]["ShortForm"].ToString() : "-"));
                            }
                            sb.Append("</td>");
                        }
                    }
                }
                // SubjectType stays '-' when no table had rows for the period or the first subject
                // was not found in dtSubjects, and the header then shows "-Not Held-".
                if (SubjectType == '-')
                {
                    sb.Append("<td class='cellBorder' align='center'>-Not Held-</td>");                
                }
                // The stored type is what the student loop checks, by the same pindex, to decide
                // whether the elective rules apply to this period.
                subjectTypes[pindex] = SubjectType;
                substituteRemarks[pindex] = SubstituteRemarks;
                pindex++;
                
            }
            // Copying each subject's type onto the exchange rows lets the extra-class loop check
            // for electives ('Z') without another lookup.
            dtClassexchanges.Columns.Add("subjecttype", typeof(char));
            foreach(DataRow dr in dtClassexchanges.Rows)
            {
                Drs = dtSubjects.Select("subjectid=" + dr["subjectid"].ToString());
                if (Drs.Length > 0)
                {
                    dr["subjecttype"] = Drs[0]["subjecttype"].ToString();
                }
            }
            // Extra classes are the exchange rows with noofperiods above zero, sorted by that
            // value. The header shows noofperiods minus 199, so 201 appears as "(2)".
            DataRow[] drExtraClasses = dtClassexchanges.Select("noofperiods>0", "noofperiods");
            foreach (DataRow drClassex in drExtraClasses)
            {
                Drs = dtSubjects.Select("subjectid=" + drClassex["subjectid"].ToString());
                sb.Append("<td align='center'>Extra Class<br/>");
                if (Drs.Length > 0)
                {
                    sb.Append(Drs[0]["shortform"].ToString());
                }
                sb.Append("(" + (Convert.ToInt16(drClassex["noofperiods"].ToString()) - 199) + ")");
                sb.Append("</td>");
                // An extra class is marked held only if CETBatches has a row whose periodno equals
                // its noofperiods and whose subjectid matches. Only held extra classes can show P
                // or A in student rows.
                Drs = CETBatches.Select("periodno=" + drClassex["noofperiods"].ToString() + " and subjectid=" + drClassex["subjectid"].ToString());
                if (Drs.Length > 0)
                {
                    drClassex["isheld"] = "Y";
                }
            }
            dtClassexchanges.AcceptChanges();
            sb.Append("</tr>");
            int rowIndex = 1;
            // The normalized doa is parsed again here so it can be compared with each student's
            // JoinDate.
            DateTime doaDate = Convert.ToDateTime(General.DateConversion(doa));
            foreach (DataRow rowStudents in Students.Rows)
            {
                // A student who joined after the report date is skipped, and rowIndex is not
                // increased, so serial numbers stay consecutive. An empty JoinDate includes the
                // student.
                if (rowStudents["JoinDate"].ToString() != string.Empty && doaDate < Convert.ToDateTime(rowStudents["JoinDate"]))
                {    continue;}
                sb.Append("<tr class='reportData1'><td class='cellBorder'>" + rowIndex + "</td>");
                sb.Append("<td  align='left' class='cellBorder'>" + rowStudents["RollNo"].ToString() + "</td>");
                sb.Append("<td  align='left' class='cellBorder'>" + rowStudents["StudentName"].ToString() + "</td>");
                                                
                bool isElective;
                char present;
                pindex = 0;
                foreach (DataRow dr in drPeriods)
                {
                    present = '-';
                    // The CETBatches rows for this period are those whose BatchId is 0 or equal to
                    // the student's BatchId. If none match, the cell is "-".
                    drAbscentees = CETBatches.Select("PeriodNo=" + dr["Period"].ToString() + " And (BatchId=0 Or BatchId=" + rowStudents["BatchId"].ToString() + ")");
                    if (drAbscentees.Length > 0)
                    {
                        isElective = false;
                        // For an elective period, the student counts only if dtStudentElectives
                        // has a row whose electiveid equals the subjectid of one of the matched
                        // rows.
                        if (subjectTypes[pindex] == 'Z')
                        {
                            foreach (DataRow drCETBatch in drAbscentees)
                            {
                                Drs = dtStudentElectives.Select("studentid=" + rowStudents["studentid"].ToString() + " and electiveid=" + drCETBatch["subjectid"].ToString());
                                if (Drs.Length > 0)
                                {
                                    isElective = true;
                                    break;
                                }
                            }
                        }
                        if (subjectTypes[pindex]!='Z' || isElective)
                        {
                            if (isElective)
                            {
                                // For an elective, the student is absent when any Abscentees row
                                // exists for that student and period, whatever its subject.
                                drAbscentees = Abscentees.Select("StudentId=" + rowStudents["StudentId"].ToString() + " And PeriodNo=" + dr["Period"].ToString());
                                if (drAbscentees.Length == 0)
                                {
                                    sb.Append("<td class='cellBorder' align='center'>P</td>");
                                }
                                else
                                {
                                    sb.Append("<td class='cellBorder' style='color:Red' align='center'>A</td>");
                                }
                            }
                            else
                            {
                                // For non-elective periods, each matched row whose subject is
                                // found in dtSubjects appends its own cell.
                                foreach (DataRow drPeriod in drAbscentees)
                                {
                                    Drs = dtSubjects.Select("subjectid=" + drPeriod["subjectid"].ToString());
                                    if (Drs.Length > 0)
                                    {
                                        bool CanCheckAbsent = true;
                                        // For a "SUBST" subject, a student with a substitute row
                                        // for it gets "-". For an "SS" subject, a student with no
                                        // substitute row naming it as substitutesubject gets "-".
                                        if (Drs[0]["regulation"].ToString().ToUpper() == "SUBST")
                                        {
                                            Drs = dtSubstituteDetais.Select("studentid=" + rowStudents["studentid"].ToString() + " and regulationsubject=" + drPeriod["subjectid"].ToString());
                                            if (Drs.Length > 0)
                                            {
                                                CanCheckAbsent = false;
                                            }
                                        }
                                        else if (Drs[0]["regulation"].ToString().ToUpper() == "SS")
                                        {
                                            Drs = dtSubstituteDetais.Select("studentid=" + rowStudents["studentid"].ToString() + " and substitutesubject=" + drPeriod["subjectid"].ToString());
                                            if (Drs.Length == 0)
                                            {
                                                CanCheckAbsent = false;
                                            }
                                        }
                                        if (CanCheckAbsent)
                                        {
                                            // Absence here needs an Abscentees row that matches
                                            // the student, the period and the subject together.
                                            Drs = Abscentees.Select("studentid=" + rowStudents["studentid"].ToString() + " and periodno=" + dr["period"].ToString() + " and subjectid=" + drPeriod["subjectid"].ToString());
                                            if (Drs.Length > 0)
                                            {
                                                sb.Append("<td class='cellBorder' style='color:Red' align='center'>A</td>");
                                            }
                                            else
                                            {
                                                sb.Append("<td class='cellBorder' align='center'>P</td>");
                                            }
                                        }
                                        else
                                        {
                                            sb.Append("<td class='cellBorder' align='center'>-</td>");
                                        }
                                    }
                                }
                            }
                        }
                        else if(subjectTypes[pindex]=='Z' && !isElective)
                        {
                            sb.Append("<td class='cellBorder' align='center'>-</td>");
                        }
                    }
                    else
                    {
                        sb.Append("<td class='cellBorder' align='center'>-</td>");
                    }
                    // pindex moves forward for every period, including those shown as "-", so
                    // subjectTypes stays aligned with drPeriods.
                    pindex++;
                }
                
                int batchId;
                // The extra-class cells follow the same sorted drExtraClasses order as the header
                // cells.
                foreach (DataRow dr in drExtraClasses)
                {
                    present = '-';
                    batchId = 0;
                    // A null batchid counts as 0, which the check below accepts for every student.
                    if (dr["batchid"] != DBNull.Value)
                    {
                        batchId = Convert.ToInt16(dr["batchid"]);
                    }
                    if (dr["isheld"].ToString() == "Y")
                    {
                        // An extra class applies to the student when its batch is 0, 100 or the
                        // student's own BatchId. Otherwise the cell stays "-".
                        if (batchId == 0 || batchId == 100 || batchId == Convert.ToInt16(rowStudents["batchid"]))
                        {
                            bool CanCheckAbsent = true;
                            // For an elective extra class, only students with a dtStudentElectives
                            // row for that elective are checked; all others get "-".
                            if (dr["subjecttype"].ToString().ToUpper() == "Z")
                            {
                                Drs = dtStudentElectives.Select("studentid=" + rowStudents["studentid"].ToString() + " and electiveid=" + dr["subjectid"].ToString());
                                if (Drs.Length == 0)
                                {
                                    CanCheckAbsent = false;
                                }
                            }
                            if (CanCheckAbsent)
                            {
                                Drs = Abscentees.Select("studentid=" + rowStudents["studentid"].ToString() + " and periodno=" + dr["noofperiods"].ToString() + " and subjectid=" + dr["subjectid"].ToString());
                                if (Drs.Length > 0)
                                {
                                    present = 'A';
                                }
                                else
                                {
                                    present = 'P';
                                }

                            }
                        }
                    }
                    // present stays '-' when the class was not held, belongs to another batch, or
                    // the student is not enrolled in the elective. 'A' is shown in red.
                    sb.Append("<td align='center' class='cellBorder' " + (present == 'A' ? "style='color:Red'" : "") + ">" + present.ToString() + "</td>");
                }
                sb.Append("</tr>");
                rowIndex++;
            }
            sb.Append("</table>");
            sb.Append("</div></center>");
            sb.Append("<br/>" + General.AppendUtilityButtons(true, "_onCancelClick()"));
        }
        else
        {           
            // Returned in place of the table when the DataSet is null or has fewer than three
            // tables.
            sb.Append("<span class='style24'>No attendance tables/Error while getting details<span>");
        }
        return sb.ToString();
    }  
}
