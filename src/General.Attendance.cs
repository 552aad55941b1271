/*
 * Builds attendance reports as HTML strings from the data sets that CAPAdminDAL returns: one
 * student's totals per subject, a whole class's table, and a student's performance summary. Class
 * reports are built in two stages. ClassAttendance turns the raw tables into a DataTable with a
 * row per student and "attended/held" text per subject. ClassReport then renders that table either
 * column by column or, in the JNTU format, as held and attended totals split back out of the total
 * column. Caller dates arrive as dd/MM/yyyy and are turned into MM/dd/yyyy with DateConversion
 * before any database call.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using NsCAPDAL;

/// <summary>The attendance reports that General builds.</summary>
public partial class General
{
    /// <summary>
    /// A student's attendance per subject between two dd/MM/yyyy dates: held, attended and
    /// percentage, with the report heading (withHead) and the Print / Cancel buttons (withButtons,
    /// allowPrint); excludeOtherSubjects leaves out subjects of type O (other).
    /// </summary>
    public string ShowStudentAttendance(string rollNo, string fromDate, string toDate, bool withHead, bool withButtons, bool allowPrint, bool excludeOtherSubjects)
    {
        StringBuilder sb = new StringBuilder();
        // DateConversion splits on '/' and swaps day and month, so a date without two slashes
        // throws here, before any report markup is built.
        DataSet ds = new CAPAdminDAL().ShowStudentAttendance(rollNo, DateConversion(fromDate), DateConversion(toDate));
        // The data layer returns null for an unknown roll number. Otherwise table 0 is read as
        // holding the student's row.
        if (ds == null)
            return "<span class='style24'>Invalid roll number</span>";
        DataRow student = ds.Tables[0].Rows[0];
        sb.Append("<div id='tblReport' style='background-color:White'>");
        if (withHead)
            sb.Append(ReportHead("ATTENDANCE OF " + HttpUtility.HtmlEncode(rollNo) + " FROM " + HttpUtility.HtmlEncode(fromDate) + " TO " + HttpUtility.HtmlEncode(toDate)));
        sb.Append("<table width='95%' cellspacing='0' cellpadding='2'>");
        // The branch is added only when the Branch column is non-empty, so a student without a
        // branch reads "Name, Semester".
        sb.Append("<tr><td align='left' class='reportHeading1'>" + HttpUtility.HtmlEncode(student["StudentName"].ToString()) + ", " + HttpUtility.HtmlEncode(student["SemesterName"].ToString())
            + (student["Branch"].ToString() != "" ? ", " + HttpUtility.HtmlEncode(student["Branch"].ToString()) : "") + "</td></tr></table>");
        sb.Append("<table width='95%' cellspacing='0' cellpadding='2' id='tblStudentAttendance'>");
        sb.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder' align='left'>Subject</td><td class='cellBorder'>Held</td><td class='cellBorder'>Attended</td><td class='cellBorder'>%</td></tr>");
        double totalHeld = 0, totalAttended = 0;
        // Table 1 holds one row per subject with its held count. Table 2 holds the attended
        // counts, looked up by SubjectId for each subject.
        foreach (DataRow subject in ds.Tables[1].Rows)
        {
            // A skipped subject counts neither in its own row nor in the totals.
            if (excludeOtherSubjects && subject["SubjectType"].ToString() == "O")
                continue;
            double held = Convert.ToDouble(subject["Held"]);
            // Select returns the matching rows and the first is used, so table 2 must have a row
            // for every subject that table 1 lists, or indexing [0] throws.
            double attended = Convert.ToDouble(ds.Tables[2].Select("SubjectId = " + subject["SubjectId"])[0]["Attended"]);
            totalHeld += held;
            totalAttended += attended;
            sb.Append("<tr><td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(subject["ShortName"].ToString()) + "</td><td class='cellBorder'>" + held + "</td><td class='cellBorder'>" + attended
                + "</td><td class='cellBorder'>" + Percentage(attended, held) + "</td></tr>");
        }
        // The total percentage comes from the summed counts, not from an average of the subject
        // percentages. For example, 30 of 40 and 10 of 10 give 40 of 50, which is 80.00, not
        // 87.50.
        sb.Append("<tr class='reportHeading2'><td class='cellBorder' align='left'>Total</td><td class='cellBorder'>" + totalHeld + "</td><td class='cellBorder'>" + totalAttended
            + "</td><td class='cellBorder'>" + Percentage(totalAttended, totalHeld) + "</td></tr>");
        sb.Append("</table></div>");
        if (withButtons)
            sb.Append(AppendUtilityButtons(allowPrint, "_onCancelClick()"));
        return sb.ToString();
    }

    /// <summary>attended of held as a percentage with two decimals, 0.00 when nothing was held.</summary>
    static string Percentage(double attended, double held)
    {
        // Held is checked first so that a subject never held gives 0.00 rather than NaN. For
        // example, 27 attended of 36 held gives 75.00.
        return (held > 0 ? attended / held * 100 : 0).ToString("0.00");
    }

    /// <summary>
    /// A class's attendance between two dd/MM/yyyy dates (all when empty), of one lab batch (0: all),
    /// hostellers only when asked: a row per student with RollNo, StudentName, then "attended/held"
    /// per subject (from attendancecolindex), total and percent. excludeOtherSubjects leaves out
    /// subjects of type O.
    /// </summary>
    public DataTable GetClassAttendance(int courseId, int branchId, int semesterId, int section, int batchId, string fromDate, string toDate, bool excludeOtherSubjects)
    {
        // This public form never filters to hostellers. Only the hostel reports pass true for the
        // last argument.
        return ClassAttendance(courseId, branchId, semesterId, section, batchId, fromDate, toDate, excludeOtherSubjects, false);
    }

    DataTable ClassAttendance(int courseId, int branchId, int semesterId, int section, int batchId, string fromDate, string toDate, bool excludeOtherSubjects, bool hostellersOnly)
    {
        // Empty dates are passed on as empty instead of going through DateConversion, which would
        // throw on an empty string.
        DataSet ds = new CAPAdminDAL().GetClassAttendance(courseId, branchId, semesterId, section,
            fromDate == "" ? "" : DateConversion(fromDate), toDate == "" ? "" : DateConversion(toDate));
        // Column order is a rule the report relies on: RollNo and StudentName first, so that
        // subjects start at attendancecolindex (2), then one column per subject, then total, then
        // percent. ClassReport takes percent as last and total as second to last.
        DataTable table = new DataTable();
        table.Columns.Add("RollNo");
        table.Columns.Add("StudentName");
        // An empty filter makes Select return every row, so with excludeOtherSubjects false all
        // subjects are kept.
        DataRow[] subjects = ds.Tables[0].Select(excludeOtherSubjects ? "SubjectType <> 'O'" : "");
        foreach (DataRow subject in subjects)
            table.Columns.Add(subject["ShortName"].ToString());
        table.Columns.Add("total");
        // Percent is typed double so it holds the rounded number. The other columns hold text.
        table.Columns.Add("percent", typeof(double));
        // Table 3 lists the students. Table 2 holds held counts and table 4 attended counts, one
        // row per student and subject.
        foreach (DataRow student in ds.Tables[3].Rows)
        {
            // A batchId of 0 or less keeps every lab batch. hostellersOnly drops the students
            // whose Hosteller flag is false.
            if ((batchId > 0 && Convert.ToInt32(student["BatchId"]) != batchId) || (hostellersOnly && !Convert.ToBoolean(student["Hosteller"])))
                continue;
            DataRow row = table.Rows.Add(student["RollNo"], student["StudentName"]);
            double held = 0, attended = 0;
            foreach (DataRow subject in subjects)
            {
                string filter = "StudentId = " + student["StudentId"] + " AND SubjectId = " + subject["SubjectId"];
                DataRow[] h = ds.Tables[2].Select(filter), a = ds.Tables[4].Select(filter);
                // A missing held or attended row counts as 0, so a student with no records for a
                // subject shows 0/0.
                double subjectHeld = h.Length > 0 ? Convert.ToDouble(h[0]["HeldCount"]) : 0, subjectAttended = a.Length > 0 ? Convert.ToDouble(a[0]["AttendCount"]) : 0;
                // Cells hold text such as "18/24", attended first. This is why the JNTU format
                // later splits total on '/'.
                row[subject["ShortName"].ToString()] = subjectAttended + "/" + subjectHeld;
                held += subjectHeld;
                attended += subjectAttended;
            }
            row["total"] = attended + "/" + held;
            // For example, 45 attended of 60 held gives 75. The value is rounded to two decimals
            // and stays 0 when nothing was held.
            row["percent"] = Math.Round(held > 0 ? attended / held * 100 : 0, 2);
        }
        return table;
    }

    public string ShowClassAtendance(int courseId, int branchId, int semesterId, int section, int batchId, string fromDate, string toDate, bool withHead, bool withButtons,
        string course, string branch, string semester, string sectionName, bool allowPrint, bool excludeOtherSubjects)
    {
        // jntuFormat is false here, so every subject column is shown with the total, and printing
        // is landscape.
        return ClassReport(ClassAttendance(courseId, branchId, semesterId, section, batchId, fromDate, toDate, excludeOtherSubjects, false), "CLASS ATTENDANCE",
            fromDate, toDate, course, branch, semester, sectionName, false, withHead, withButtons, allowPrint);
    }

    /// <summary>The class report of the hostellers (hostelId 0: of every hostel; the hostel is not recorded).</summary>
    public string ShowHostlersClassAtendance(int courseId, int branchId, int semesterId, int section, int batchId, string fromDate, string toDate, bool withHead, bool withButtons,
        string course, string branch, string semester, string sectionName, bool allowPrint, bool excludeOtherSubjects, bool hostellersOnly, int hostelId)
    {
        // This matches ShowClassAtendance except for the heading and the hostellersOnly flag,
        // which is passed on to filter the students.
        return ClassReport(ClassAttendance(courseId, branchId, semesterId, section, batchId, fromDate, toDate, excludeOtherSubjects, hostellersOnly), "HOSTELLERS' CLASS ATTENDANCE",
            fromDate, toDate, course, branch, semester, sectionName, false, withHead, withButtons, allowPrint);
    }

    /// <summary>The JNTU format: each student's classes held, attended and percentage over all subjects.</summary>
    public string ShowJNTUClassAttendance(int courseId, int branchId, int semesterId, int section, string fromDate, string toDate, string course, string branch, string semester)
    {
        // All lab batches and all subjects are used, with heading, buttons and Print always on.
        // The section number is turned into its letter, so 1 gives "A".
        return ClassReport(ClassAttendance(courseId, branchId, semesterId, section, 0, fromDate, toDate, false, false), "CLASS ATTENDANCE",
            fromDate, toDate, course, branch, semester, GetSectionName(section), true, true, true, true);
    }

    public string ShowHostelersJNTUClassAttendance(int courseId, int branchId, int semesterId, int section, string fromDate, string toDate, string course, string branch, string semester)
    {
        return ClassReport(ClassAttendance(courseId, branchId, semesterId, section, 0, fromDate, toDate, false, true), "HOSTELLERS' CLASS ATTENDANCE",
            fromDate, toDate, course, branch, semester, GetSectionName(section), true, true, true, true);
    }

    static string ClassReport(DataTable table, string heading, string fromDate, string toDate, string course, string branch, string semester, string sectionName,
        bool jntuFormat, bool withHead, bool withButtons, bool allowPrint)
    {
        StringBuilder sb = new StringBuilder("<div id='tblReport' style='background-color:White'>");
        if (withHead)
            sb.Append(ReportHead(heading + (fromDate != "" ? " FROM " + HttpUtility.HtmlEncode(fromDate) + " TO " + HttpUtility.HtmlEncode(toDate) : "")));
        sb.Append("<table width='95%' cellspacing='0' cellpadding='2'><tr><td align='left' class='reportHeading1'>" + HttpUtility.HtmlEncode(course)
            + (branch != "" ? ", " + HttpUtility.HtmlEncode(branch) : "") + ", " + HttpUtility.HtmlEncode(semester) + ", Section " + HttpUtility.HtmlEncode(sectionName) + "</td></tr></table>");
        // With no student rows, the report ends after the class line, and the div opened above is
        // closed here too.
        if (table.Rows.Count == 0)
            return sb.Append("<span class='style24'>No students</span></div>").ToString();
        sb.Append("<table width='95%' cellspacing='0' cellpadding='2' id='tblClassAttendance'><tr class='reportHeading2WithBackground'><td class='cellBorder'>Sl.No</td>"
            + "<td class='cellBorder' align='left'>Roll.No</td><td class='cellBorder' align='left'>Student Name</td>");
        // totalColumn is the index of total (Count - 2, because percent is last), so the loops
        // below print each subject column and the total. With 3 subjects the table has 7 columns
        // and c runs from 2 to 5.
        int firstSubject = attendancecolindex, totalColumn = table.Columns.Count - 2;
        if (jntuFormat)
            sb.Append("<td class='cellBorder'>Held</td><td class='cellBorder'>Attended</td>");
        else
            for (int c = firstSubject; c <= totalColumn; c++)
                sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(table.Columns[c].ColumnName) + "</td>");
        sb.Append("<td class='cellBorder'>%</td></tr>");
        int sno = 1;
        foreach (DataRow row in table.Rows)
        {
            sb.Append("<tr><td class='cellBorder'>" + sno++ + "</td><td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(row["RollNo"].ToString())
                + "</td><td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(row["StudentName"].ToString()) + "</td>");
            if (jntuFormat)
            {
                // total holds "attended/held", so index 1 is held and index 0 is attended,
                // matching the order of the Held and Attended headers.
                string[] total = row["total"].ToString().Split('/');
                sb.Append("<td class='cellBorder'>" + total[1] + "</td><td class='cellBorder'>" + total[0] + "</td>");
            }
            else
                for (int c = firstSubject; c <= totalColumn; c++)
                    sb.Append("<td class='cellBorder'>" + row[c] + "</td>");
            sb.Append("<td class='cellBorder'>" + Convert.ToDouble(row["percent"]).ToString("0.00") + "</td></tr>");
        }
        sb.Append("</table></div>");
        if (withButtons)
            sb.Append(AppendUtilityButtons(allowPrint, "$('#divAttendance').html('')", !jntuFormat));
        return sb.ToString();
    }

    /// <summary>
    /// A student's performance so far: attendance per subject, exam marks, achievements and paper
    /// presentations, each when asked for, with the Print button when allowPrint.
    /// </summary>
    public string StudentPresentPerformance(string rollNo, bool withAttendance, bool withMarks, bool withAchievements, bool withPapers, bool allowPrint)
    {
        DataSet ds = new CAPAdminDAL().ShowStudentPresentPerformance(rollNo);
        if (ds == null)
            return "<span class='style24'>Invalid roll number</span>";
        // Table 5 holds the student's details. Tables 0 and 1 each hold one row of held and
        // attended counts with a column per subject short form. Table 6 lists the subjects, table
        // 7 the exams, table 2 the marks per exam, and tables 3 and 4 the achievements and paper
        // presentations.
        DataRow student = ds.Tables[5].Rows[0];
        StringBuilder sb = new StringBuilder("<div id='tblReport' style='background-color:White'>");
        sb.Append(ReportHead("STUDENT PERFORMANCE"));
        sb.Append("<table width='100%' cellspacing='0'><tr><td align='left' class='reportHeading2'>" + HttpUtility.HtmlEncode(rollNo) + ", " + HttpUtility.HtmlEncode(student["StudentName"].ToString())
            + "</td><td align='right' class='reportData2'>" + HttpUtility.HtmlEncode(student["CourseName"] + ", " + student["SemesterName"] + (student["Branch"].ToString() != "" ? ", " + student["Branch"] : "")) + "</td></tr></table>");
        if (withAttendance)
        {
            sb.Append("<div class='reportHeading1' align='left'>ATTENDANCE</div><table width='100%' cellspacing='0' cellpadding='2' id='tblPerformance'>");
            sb.Append("<tr class='reportHeading2'><td class='cellBorder' align='left'>Subject</td><td class='cellBorder'>Held</td><td class='cellBorder'>Attended</td><td class='cellBorder'>%</td></tr>");
            double totalHeld = 0, totalAttended = 0;
            foreach (DataRow subject in ds.Tables[6].Rows)
            {
                string name = subject["ShortForm"].ToString();
                // Counts are read by column name from the single row of tables 0 and 1, so each
                // short form in table 6 must be a column there.
                double held = Convert.ToDouble(ds.Tables[0].Rows[0][name]), attended = Convert.ToDouble(ds.Tables[1].Rows[0][name]);
                totalHeld += held;
                totalAttended += attended;
                sb.Append("<tr><td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(name) + "</td><td class='cellBorder'>" + held + "</td><td class='cellBorder'>" + attended
                    + "</td><td class='cellBorder'>" + Percentage(attended, held) + "</td></tr>");
            }
            sb.Append("<tr class='reportHeading2'><td class='cellBorder' align='left'>Total</td><td class='cellBorder'>" + totalHeld + "</td><td class='cellBorder'>" + totalAttended
                + "</td><td class='cellBorder'>" + Percentage(totalAttended, totalHeld) + "</td></tr></table>");
        }
        if (withMarks)
        {
            sb.Append("<div class='reportHeading1' align='left'>MARKS</div>");
            if (ds.Tables[7].Rows.Count == 0)
                sb.Append("<div class='reportData1'>No marks...</div>");
            else
            {
                // The marks table has one column per subject of table 6, in the same order as the
                // cells written per exam below.
                sb.Append("<table width='100%' cellspacing='0' cellpadding='2' id='tblMarks'><tr class='reportHeading2'><td class='cellBorder' align='left'>Exam</td>");
                foreach (DataRow subject in ds.Tables[6].Rows)
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(subject["ShortForm"].ToString()) + "</td>");
                sb.Append("</tr>");
                foreach (DataRow exam in ds.Tables[7].Rows)
                {
                    // A row per exam, a mark per subject; 250 marks the student absent.
                    DataRow marks = ds.Tables[2].Select("ExamId = " + exam["ExamId"])[0];
                    sb.Append("<tr><td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(exam["ExamName"].ToString()) + "</td>");
                    foreach (DataRow subject in ds.Tables[6].Rows)
                    {
                        string mark = marks[subject["ShortForm"].ToString()].ToString();
                        sb.Append("<td class='cellBorder'>" + (mark == "250" ? "A" : mark) + "</td>");
                    }
                    sb.Append("</tr>");
                }
                sb.Append("</table>");
            }
        }
        if (withAchievements)
            sb.Append(Listing("ACHIEVEMENTS", ds.Tables[3], "DOA", "No achievements..."));
        if (withPapers)
            sb.Append(Listing("PAPER PRESENTATIONS", ds.Tables[4], "PresentationDate", "No paper presentations..."));
        sb.Append("</div>");
        // Unlike ShowStudentAttendance, the buttons are always added here; allowPrint controls
        // only the Print button.
        sb.Append(AppendUtilityButtons(allowPrint, "_onCancelClick()"));
        return sb.ToString();
    }

    /// <summary>
    /// Renders a numbered list of dated remarks, or the none text when the table is empty. The
    /// heading and none texts are inserted as given, while the date and Remarks values are
    /// HTML-encoded.
    /// </summary>
    static string Listing(string heading, DataTable rows, string dateColumn, string none)
    {
        StringBuilder sb = new StringBuilder("<div align='left' class='reportHeading1'>" + heading + "</div>");
        if (rows.Rows.Count == 0)
            return sb.Append("<div class='reportData1'>" + none + "</div>").ToString();
        sb.Append("<table width='100%' cellspacing='0'><tr class='reportHeading1'><td style='width:5%' align='left'>Sl.No</td><td style='width:15%' align='left'>Date</td><td align='left'>Description</td></tr>");
        int sno = 1;
        foreach (DataRow dr in rows.Rows)
            sb.Append("<tr class='reportData1'><td>" + sno++ + "</td><td align='left'>" + HttpUtility.HtmlEncode(dr[dateColumn].ToString()) + "</td><td align='left'>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td></tr>");
        return sb.Append("</table>").ToString();
    }
}
