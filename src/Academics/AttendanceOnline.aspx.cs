/*
 * Serves an attendance-entry page whose client script calls three Ajax methods:
 * getStudentsForAttendance builds the HTML grid of students against the day's periods,
 * SaveAttendance turns the grid's posted strings into DataTables for one date, and btnUpldClick
 * imports the same shape of data from an Excel workbook, one worksheet per day. Both save paths
 * pass CAPAdminDAL.InsertAttendance a per-student table and a one-row period-to-subject table,
 * together with course, semester, branch and section. The save and upload methods require
 * Session["UserId"] and report outcomes as returned strings. Date strings go through
 * General.DateConversion before they are parsed.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class AttendanceOnline : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Clears the error label on every request. The rest runs only on the first GET: it registers
    /// the Ajax methods, hooks the master body's onload, and points every course, branch, semester
    /// and section change at the client function AllOnChange, which the generated grid's Cancel
    /// button also calls.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        lblErr.Text = "";
        if (!IsPostBack)
        {
            // Registers this page's [Ajax.AjaxMethod] members so the client script can call them.
            Ajax.Utility.RegisterTypeForAjax(typeof(AttendanceOnline));
            HtmlGenericControl masterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            masterBody.Attributes.Add("onload", "AttendanceOnLoad()");
            radOnLine.Checked = true;
            CourseBranchSemester1.CourseMethods = "AllOnChange()";
            CourseBranchSemester1.SemesterMethods = "AllOnChange()";
            CourseBranchSemester1.BranchMethods = "AllOnChange()";
            CourseBranchSemester1.SectionMethods = "AllOnChange()";
            CourseBranchSemester1.IsShowSection = true;
            // Defaults the attendance date to the current time from
            // General.ConvertUTCTimeToIndianTime, formatted as dd/MM/yyyy.
            txtDate.Value = General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy");
        }
    }

    /// <summary>
    /// Returns one string: the attendance grid's HTML, then a '~', then a subject dropdown's HTML.
    /// Early returns give a single message span with no '~' in four cases: a day GetDayId maps to
    /// 0, an empty DataSet, a single-column error table, or no student rows. Checkbox ids are
    /// zero-based, so period 3 of student 0 becomes chk_0_2 and its held box chkIsClssesHeld2.
    /// AllowNew false disables the held boxes and every student box, and hides Save.
    /// </summary>
    [Ajax.AjaxMethod]
    public string getStudentsForAttendance(int CourseId, int BranchId, int Semester, int Section, string doa, bool AllowNew)
    {
        StringBuilder html = new StringBuilder();
        doa = General.DateConversion(doa);
        DateTime attendanceDate = Convert.ToDateTime(doa);
        // The abbreviated day name picks the timetable day. Anything GetDayId does not list,
        // Sunday included, gives 0 and the Sunday message.
        int dayId = GetDayId(attendanceDate.ToString("ddd"));
        if (dayId <= 0)
        {
            html.Append("<br><br><span class='style24'>Selected day is Sunday...</span>");
            return html.ToString();
        }

        NsCAPDAL.CAPAdminDAL adminDal = new NsCAPDAL.CAPAdminDAL();
        int periodCount = 0;
        string attendanceTable = "";
        // periodCount and attendanceTable come back by ref. The first is the number of period
        // columns to draw; the second is echoed into the hidden spnTable span at the end.
        DataSet data = adminDal.getStudentsAndPeriods(CourseId, BranchId, Semester, Section, dayId, doa, ref periodCount, ref attendanceTable);
        if (data.Tables.Count == 0)
        {
            html.Append("<span class='style24'>Sorry, database error !</span>");
            return html.ToString();
        }

        DataTable students = data.Tables[0];
        // A lone column means the DAL returned a message row instead of students, and its
        // ErrorMessage text is shown as it is.
        if (students.Columns.Count == 1)
        {
            html.Append("<br/><span class='subMainHead'>" + students.Rows[0]["ErrorMessage"].ToString() + "</span>");
            return html.ToString();
        }

        int studentCount = students.Rows.Count;
        if (studentCount == 0)
        {
            html.Append("<span class='style24' style='text-align:center'><b>No students...</b></span>");
            return html.ToString();
        }

        // Empty when new entry is allowed, so the held and student checkboxes stay enabled.
        string disabledAttribute = AllowNew ? "" : "disabled='disabled'";

        html.Append("<table id='tblAttendance' cellpadding='2' cellspacing='0' border='0' class='gvStyle'>");
        StringBuilder subjectRow = new StringBuilder();
        StringBuilder heldRow = new StringBuilder();
        StringBuilder hiddenSubjectRow = new StringBuilder();
        // Three header rows are built alongside the period header: subject captions, one 'classes
        // held' checkbox per period, and a hidden copy of the captions.
        subjectRow.Append("<tr><td class='subMainHead' align='right'>Check</td><td class='subMainHead' align='left'>absentees only</td>");
        heldRow.Append("<tr><td> </td><td> </td>");
        hiddenSubjectRow.Append("</tr><tr style='display:none'><td></td><td></td>");
        html.Append("<tr align='left' class='gvHeaderStyle' >");
        html.Append("<td> Roll.No </td>");
        html.Append("<td> Student Name </td>");

        DataTable timetable = data.Tables[1];
        Hashtable periodsNotHeld = new Hashtable();
        // Periods run from 1 to periodCount. A period with no timetable row is captioned Not Held
        // and recorded in periodsNotHeld, so its column is disabled for every student below.
        for (int period = 1; period <= periodCount; period++)
        {
            html.Append("<td>");
            html.Append("Period" + period);
            html.Append("</td>");

            DataRow[] scheduled = timetable.Select("Period=" + period);
            string subjectCode = "";
            if (scheduled.Length > 0)
            {
                subjectCode = scheduled[0]["SubjectCode"].ToString();
                // Lab periods show -Lab- instead of the subject code, but the held checkbox's
                // title still carries the code.
                string caption = scheduled[0]["SubjectType"].ToString() == "L" ? "-Lab-" : subjectCode;
                subjectRow.Append("<td>" + caption + "</td>");
                hiddenSubjectRow.Append("<td>" + caption + "</td>");
            }
            else
            {
                subjectRow.Append("<td>Not Held</td>");
                hiddenSubjectRow.Append("<td>Not Held</td>");
                periodsNotHeld.Add(period, period);
            }

            heldRow.Append("<td>");
            // Held boxes start checked. The title holds the subject code (empty for a period not
            // held), and the zero-based period index is passed to OnClickHeldCheckBox.
            heldRow.Append("<input type='checkbox' title='" + subjectCode + "' id='chkIsClssesHeld" + (period - 1)
                + "' checked='true' onclick='OnClickHeldCheckBox(" + (period - 1) + ",this)' " + disabledAttribute + "/>");
            heldRow.Append("</td>");
        }
        html.Append("</tr>");
        subjectRow.Append("</tr>");
        heldRow.Append("</tr>");
        // The separator cell spans the roll and name columns plus one column per period, so 6
        // periods give colspan 8.
        hiddenSubjectRow.Append("</tr><tr><td colspan='" + (periodCount + 2) + "'><hr></td></tr>");
        html.Append(subjectRow.ToString());
        html.Append(heldRow.ToString());
        html.Append(hiddenSubjectRow.ToString());

        for (int student = 0; student < studentCount; student++)
        {
            // Roll number and name are HTML-encoded before they go into the markup.
            html.Append("<tr><td align='left'>" + System.Web.HttpUtility.HtmlEncode(students.Rows[student]["RollNo"].ToString()) + "</td>");
            html.Append("<td align='left'>" + System.Web.HttpUtility.HtmlEncode(students.Rows[student]["StudentName"].ToString()) + "</td>");
            for (int period = 0; period < periodCount; period++)
            {
                // A not-held period disables the cell whatever AllowNew says. periodsNotHeld is
                // keyed by the one-based period, hence period + 1.
                string cellAttribute = periodsNotHeld.Contains(period + 1) ? "disabled='disabled'" : disabledAttribute;
                html.Append("<td><input type='checkbox' id='chk_" + student.ToString() + "_" + period.ToString()
                    + "' onclick='OnClickAttendanceCheckBox(this)' " + cellAttribute + " /></td>");
            }
            html.Append("</tr>");
        }

        // Save is shown only when AllowNew is true; Cancel is always shown.
        html.Append("<tr><td><input type='button' class='buttonStyle' id='btnSave' value='Save' onclick='OnAttendanceSaveClick()' style='display:" + (AllowNew ? "block" : "none") + "'/></td>");
        html.Append("<td><input type='button' value='Cancel' class='buttonStyle' onclick='AllOnChange()'/></td></tr>");
        html.Append("</table><span id='spnTable' style='display:none'>" + attendanceTable + "</span>");
        // The '~' joins grid and dropdown into one response string. The dropdown lists each
        // non-lab subject from Tables[2] with its SubjectType as the option value, and ends with a
        // Not Held option.
        html.Append("~<select id='ddlSubjects' style='font-family:Verdana;font-size:x-small' onchange='OnChangeddlSubject(this)'><option value='-1'>Select</option>");
        foreach (DataRow subject in data.Tables[2].Rows)
        {
            char subjectType = Convert.ToChar(subject["SubjectType"]);
            if (subjectType != 'L')
            {
                html.Append("<option value='" + subjectType + "' >" + subject["ShortForm"].ToString() + "</option>");
            }
        }
        html.Append("<option value='Not Held'>Not Held</option>");
        html.Append("</select>");
        return html.ToString();
    }

    /// <summary>
    /// Maps the English abbreviations Mon to Sat onto 1 to 6. Every other input, Sun included,
    /// returns 0.
    /// </summary>
    public int GetDayId(string dayname)
    {
        switch (dayname)
        {
            case "Mon":
                return 1;
            case "Tue":
                return 2;
            case "Wed":
                return 3;
            case "Thu":
                return 4;
            case "Fri":
                return 5;
            case "Sat":
                return 6;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Rebuilds one date's attendance from three delimited strings and hands it to
    /// InsertAttendance, returning that call's result or an exception's message. Each list has its
    /// last item dropped (Length - 1), so it is expected to end with a delimiter. For example,
    /// SubjectCodes "S1,S2," gives 2 periods, and RollNos "R1,R2," gives 2 students.
    /// AttendanceStatus holds one comma list per student, separated by '~' and matched to RollNos
    /// by position.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string SaveAttendance(string TableName, string SubjectCodes, string RollNos, string AttendanceStatus, string DOA, int CourseId, int SemesterId, int BranchId, int Section)
    {
        string result = "";
        // Returns before reading any input when the session has no UserId.
        if (Session["UserId"] == null)
            return "Session expired. Please login again.";
        try
        {
            string[] subjectCodes = SubjectCodes.Split(',');
            string[] rollNos = RollNos.Split(',');
            string[] statuses = AttendanceStatus.Split('~');
            DOA = General.DateConversion(DOA);

            DataTable attendance = new DataTable();
            DataTable periods = new DataTable();
            attendance.Columns.Add("RollNo", typeof(string));
            attendance.Columns.Add("DOAttendance", typeof(DateTime));
            periods.Columns.Add("DOAttendance", typeof(DateTime));

            // One PeriodN column per subject code in both tables: char marks in attendance and
            // subject codes in periods.
            int periodCount = subjectCodes.Length - 1;
            for (int period = 0; period < periodCount; period++)
            {
                string columnName = "Period" + Convert.ToString(period + 1);
                attendance.Columns.Add(columnName, typeof(char));
                periods.Columns.Add(columnName, typeof(string));
            }

            // periods has exactly one row: the date plus, for each PeriodN, the subject code
            // posted for that period.
            DataRow row = periods.NewRow();
            row["DOAttendance"] = Convert.ToDateTime(DOA);
            for (int period = 0; period < periodCount; period++)
            {
                row["Period" + Convert.ToString(period + 1)] = subjectCodes[period];
            }
            periods.Rows.Add(row);

            int studentCount = rollNos.Length - 1;
            for (int student = 0; student < studentCount; student++)
            {
                row = attendance.NewRow();
                row["RollNo"] = rollNos[student];
                row["DOAttendance"] = Convert.ToDateTime(DOA);
                // Marks come from the status segment at the same index as the roll number, and a
                // missing segment throws into the catch. Marks fill Period1 upward; any period
                // without a mark stays DBNull.
                string[] marks = statuses[student].Split(',');
                int markCount = marks.Length - 1;
                for (int mark = 0; mark < markCount; mark++)
                {
                    row["Period" + Convert.ToString(mark + 1)] = marks[mark];
                }
                attendance.Rows.Add(row);
            }

            NsCAPDAL.CAPAdminDAL adminDal = new NsCAPDAL.CAPAdminDAL();
            // The DataTables already hold a DateTime; the string passed separately has '-'
            // replaced by '/'.
            DOA = DOA.Replace('-', '/');
            result = adminDal.InsertAttendance(TableName, attendance, periods, CourseId, SemesterId, DOA, BranchId, Section);
        }
        catch (Exception ex)
        {
            // Any failure is returned to the client as plain text instead of propagating.
            result = ex.Message;
        }
        return result;
    }

    /// <summary>
    /// Imports attendance for every day from frmDt to toDt inclusive from a workbook in
    /// ~/tmpAttachments, with one worksheet per day named in dd-MMM-yyyy form. Each day's outcome
    /// is appended to a single report separated by &lt;br&gt;. Days already recorded are skipped,
    /// and a failing sheet is reported without stopping the rest. An empty file name, or one
    /// without '.xls' after its first character, returns a single message instead.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string btnUpldClick(string tblName, string filname, string frmDt, string toDt, int CourseId, int SemesterId, int BranchId, int Section)
    {
        string result = "";
        if (Session["UserId"] == null)
            return "Session expired. Please login again.";
        if (filname.Length != 0)
        {
            // IndexOf > 0 needs '.xls' after the first character: 'a.xls' passes, '.xls' alone
            // does not, and '.xlsx' also contains it.
            if (filname.IndexOf(".xls") > 0)
            {
                try
                {
                    DateTime fromDate = DateTime.Parse(General.DateConversion(frmDt));
                    DateTime toDate = DateTime.Parse(General.DateConversion(toDt));
                    TimeSpan span = new TimeSpan(toDate.Ticks - fromDate.Ticks);
                    // Inclusive day count: a difference of 2 days between the dates gives 3 sheets
                    // to read.
                    int dayCount = int.Parse(span.TotalDays.ToString()) + 1;

                    OleDbConnectionStringBuilder connectionBuilder = new OleDbConnectionStringBuilder();
                    connectionBuilder.Provider = "Microsoft.Jet.OlEDB.4.0";
                    // A workbook attached to the site (SaveFile.aspx), by its name in the attachments folder.
                    connectionBuilder.DataSource = Path.Combine(System.Web.HttpContext.Current.Server.MapPath("~/tmpAttachments/"), Path.GetFileName(filname));
                    // HDR=YES makes the sheet's first row the column names, so RollNo and the
                    // period headers are addressed by name. IMEX=1 with ImportMixedTypes=text
                    // reads mixed-type columns as text.
                    connectionBuilder["Extended Properties"] = "Excel 8.0;HDR=YES;ImportMixedTypes=text;imex=1";
                    OleDbConnection connection = new OleDbConnection(connectionBuilder.ConnectionString);
                    connection.Open();

                    // fromDate itself advances on each pass; currentDate keeps this pass's value
                    // for the period row.
                    for (int day = 1; day <= dayCount; fromDate = fromDate.AddDays(1d), day++)
                    {
                        DateTime currentDate = fromDate;
                        string sheetName = fromDate.ToString("dd-MMM-yyyy");
                        NsCAPDAL.CAPAdminDAL adminDal = new NsCAPDAL.CAPAdminDAL();
                        // A non-zero result means the table already holds that day, so the sheet
                        // is not read.
                        if (adminDal.CheckAttendanceExisting(tblName.Trim(), sheetName) != 0)
                        {
                            result = result + "Attendance already entered on " + sheetName + "<br>";
                            continue;
                        }

                        try
                        {
                            // A day with no matching worksheet makes this throw, which lands in
                            // the per-sheet catch.
                            OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM [" + sheetName + "$]", connection);
                            DataTable sheet = new DataTable(sheetName);
                            adapter.Fill(sheet);

                            DataTable attendance = new DataTable();
                            DataTable periods = new DataTable();
                            attendance.Columns.Add("RollNo");
                            attendance.Columns.Add("DOAttendence");
                            periods.Columns.Add("DOAttendence");
                            // Column 0 is left out of the period columns. Every later sheet column
                            // becomes a same-named string column in both tables.
                            for (int column = 1; column < sheet.Columns.Count; column++)
                            {
                                string columnName = sheet.Columns[column].ColumnName;
                                attendance.Columns.Add(columnName, typeof(string));
                                periods.Columns.Add(columnName, typeof(string));
                            }

                            DataRow periodRow = periods.NewRow();
                            periodRow["DOAttendence"] = currentDate.ToString();
                            // Below the header, data row 1 gives each period's subject code,
                            // falling back to row 0 when row 1 is blank. Student rows start at
                            // index 2.
                            for (int column = 1; column < sheet.Columns.Count; column++)
                            {
                                if (sheet.Rows[1][column].ToString() == "")
                                {
                                    periodRow[sheet.Columns[column].ColumnName] = sheet.Rows[0][column].ToString();
                                }
                                else
                                {
                                    periodRow[sheet.Columns[column].ColumnName] = sheet.Rows[1][column].ToString();
                                }
                            }
                            periods.Rows.Add(periodRow);

                            for (int rowIndex = 2; rowIndex < sheet.Rows.Count; rowIndex++)
                            {
                                // Rows with a blank RollNo are skipped.
                                if (sheet.Rows[rowIndex]["RollNo"].ToString() == "")
                                {
                                    continue;
                                }
                                DataRow studentRow = attendance.NewRow();
                                studentRow["RollNo"] = sheet.Rows[rowIndex]["RollNo"].ToString();
                                studentRow["DOAttendence"] = sheetName;
                                for (int column = 1; column < sheet.Columns.Count; column++)
                                {
                                    string columnName = sheet.Columns[column].ColumnName;
                                    // A blank mark cell is recorded as 'A'.
                                    if (sheet.Rows[rowIndex][column].ToString() != "")
                                    {
                                        studentRow[columnName] = sheet.Rows[rowIndex][columnName].ToString();
                                    }
                                    else
                                    {
                                        studentRow[columnName] = "A";
                                    }
                                }
                                attendance.Rows.Add(studentRow);
                            }

                            // The sheet name is parsed back to a date and reformatted as
                            // dd/MM/yyyy for the DAL.
                            string attendanceDate = Convert.ToDateTime(sheetName).ToString("dd/MM/yyyy");
                            string error = adminDal.InsertAttendance(tblName.Trim(), attendance, periods, CourseId, SemesterId, attendanceDate, BranchId, Section);
                            // A null or empty return from InsertAttendance counts as success.
                            if (error == "" || error == null)
                            {
                                result = result + "Data of WorkSheet( " + sheetName + ") Successfully Exported<br />";
                            }
                            else
                            {
                                result = result + "Exporing Data from Excel File Failed at WorkSheet(" + sheetName + ") due to " + error + "<br />";
                            }
                            connection.Close();
                        }
                        catch
                        {
                            result = result + "Exporing Data from Excel File Failed at WorkSheet(" + sheetName + ")<br />";
                        }
                    }
                    connection.Close();
                }
                catch
                {
                    // Reached when date parsing, the connection, or opening the workbook fails.
                    // This message replaces any report built so far.
                    result = "This Excel File is not in correct format or Excel file path is wrong";
                }
            }
            else
            {
                result = "The Posted File is not an Excel File";
            }
        }
        else
        {
            result = "Upload Excel file";
        }
        return result;
    }
}
