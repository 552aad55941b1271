/*
 * Builds attendance and performance reports as DataSets. Each public method sends one batch of SQL
 * statements through DBHelper, receives one DataTable per statement, and reshapes them in memory
 * into the layout its summary lists. Per-subject totals become single-row tables with one column
 * per subject short form. Month summaries are numbered through MonthRow, and daily grids come from
 * Pivot. StudentMonth serves the monthly, all-dates and performance reports, so any change to its
 * table order reaches all three. The position of each table in a returned DataSet is what callers
 * index by.
 */
using System;
using System.Data;
using System.Globalization;

namespace NsCAPDAL
{
    /// <summary>Attendance reports, counted from the students' marks: held = marks P or A, attended = P.</summary>
    public partial class CAPAdminDAL
    {
        /// <summary>
        /// The LEFT JOINs keep the student row even when the semester or branch is missing, and
        /// Branch then reads as an empty string. SemesterName is returned twice, once under the
        /// alias Semester.
        /// </summary>
        const string StudentSql = "SELECT s.StudentId, s.RollNo, s.StudentName, s.CourseId, s.BranchId, s.SemesterId, s.SectionId, s.LabBatch AS BatchId,"
            + " sem.SemesterName, sem.SemesterName AS Semester, COALESCE(b.BranchName, '') AS Branch FROM students s"
            + " LEFT JOIN semesters sem ON sem.SemesterId = s.SemesterId LEFT JOIN branches b ON b.BranchId = s.BranchId WHERE s.RollNo = @roll";

        /// <summary>
        /// Lists every subject of the student's course, branch and semester. The status and date
        /// tests sit in the LEFT JOIN rather than in WHERE, so a subject with no marks still gets a
        /// row with Held 0 and Attended 0. COUNT skips the NULLs of unmatched rows, and SUM of the
        /// comparison counts each P as 1. For example, marks P, P, A and L give Held 3 and Attended
        /// 2. An empty ShortForm falls back to SubjectCode.
        /// </summary>
        const string MarksSql = "SELECT sub.SubjectId, IF(sub.ShortForm = '', sub.SubjectCode, sub.ShortForm) AS ShortForm, sub.SubjectType,"
            + " CAST(COUNT(a.Status) AS SIGNED) AS Held, CAST(COALESCE(SUM(a.Status = 'P'), 0) AS SIGNED) AS Attended"
            + " FROM students s JOIN subjects sub ON sub.CourseId = s.CourseId AND sub.BranchId = s.BranchId AND sub.SemesterId = s.SemesterId"
            + " LEFT JOIN attendance a ON a.RollNo = s.RollNo AND a.SubjectId = sub.SubjectId AND a.Status IN ('P', 'A') AND a.DOAttendance BETWEEN @from AND @to"
            + " WHERE s.RollNo = @roll GROUP BY sub.SubjectId, sub.ShortForm, sub.SubjectCode, sub.SubjectType ORDER BY sub.SubjectCode";

        /// <summary>
        /// A student's attendance over a period (dates MM/dd/yyyy): [0] the student (StudentName,
        /// SemesterName, Branch, BatchId), [1] the subjects (SubjectId, ShortName, SubjectType, Held,
        /// BatchId), [2] attended (SubjectId, Attended); null for an unknown roll number.
        /// </summary>
        public DataSet ShowStudentAttendance(string rollNo, string fromDate, string toDate)
        {
            // The two statements return the student as table 0 and the per-subject counts as table
            // 1.
            DataSet ds = DBHelper.GetDataSet(StudentSql + "; " + MarksSql, "@roll", rollNo, "@from", ToDate(fromDate), "@to", ToDate(toDate));
            // Only the student lookup decides the null result. A known student whose course has no
            // subjects still gets a DataSet.
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            DataTable marks = ds.Tables[1];
            // Renamed in place so callers read ShortName in this overload.
            marks.Columns["ShortForm"].ColumnName = "ShortName";
            // Added without values, so every row holds DBNull in BatchId.
            marks.Columns.Add("BatchId", typeof(int));
            // Copies SubjectId and Attended into a new table named "Attended" before the next line
            // drops Attended from marks. Reversing the two lines would leave nothing to copy. With
            // distinct set to false there is one row per subject.
            DataTable attended = marks.DefaultView.ToTable("Attended", false, "SubjectId", "Attended");
            marks.Columns.Remove("Attended");
            ds.Tables.Add(attended);
            return ds;
        }

        /// <summary>A student's attendance of all dates: the first five tables of the monthly one.</summary>
        public DataSet ShowStudentAttendance(string rollNo, string monthYear)
        {
            // monthYear is not used. The range from MinValue to MaxValue covers every date, and
            // daily is false.
            return StudentMonth(rollNo, DateTime.MinValue, DateTime.MaxValue, false);
        }

        /// <summary>
        /// A student's attendance of a month ("MMyyyy"): [0] the student, [1] held and [2] attended
        /// per subject (a column per short form), [3] the subjects, [4] labs (SubjectId, TotalLabs);
        /// with daily, [6] the marks of each day (RollNo, DOA, Day, Period1 ...) and [9] what was held
        /// (DOA, Day, Period1 ..., "-" when not held).
        /// </summary>
        public DataSet ShowStudentAttendance(string rollNo, string monthYear, bool daily)
        {
            // Prefixing "01" turns "MMyyyy" into the first day of that month. Text in any other
            // shape makes ParseExact throw FormatException.
            DateTime from = DateTime.ParseExact("01" + monthYear, "ddMMyyyy", CultureInfo.InvariantCulture);
            // AddMonths(1).AddDays(-1) gives the month's last day. For February of a non-leap year
            // the range runs from the 1st to the 28th.
            return StudentMonth(rollNo, from, from.AddMonths(1).AddDays(-1), daily);
        }

        /// <summary>
        /// Shared by the three report methods. Returns null for an unknown roll number, and the
        /// daily flag adds the two day-by-day grids.
        /// </summary>
        DataSet StudentMonth(string rollNo, DateTime from, DateTime to, bool daily)
        {
            DataSet read = DBHelper.GetDataSet(StudentSql + "; " + MarksSql, "@roll", rollNo, "@from", from, "@to", to);
            if (read.Tables[0].Rows.Count == 0)
                return null;
            DataTable marks = read.Tables[1];
            // held and attended each get one row with one int column per subject. labs lists only
            // the lab subjects.
            DataTable held = new DataTable(), attended = new DataTable(), labs = new DataTable();
            labs.Columns.Add("SubjectId", typeof(int));
            labs.Columns.Add("TotalLabs", typeof(int));
            foreach (DataRow dr in marks.Rows)
            {
                // Short forms must be unique within the class. A repeated one makes Columns.Add
                // throw DuplicateNameException.
                held.Columns.Add(dr["ShortForm"].ToString(), typeof(int));
                attended.Columns.Add(dr["ShortForm"].ToString(), typeof(int));
                // A lab subject's TotalLabs is its Held count over the same date range.
                if (dr["SubjectType"].ToString() == "L")
                    labs.Rows.Add(dr["SubjectId"], dr["Held"]);
            }
            DataRow heldRow = held.Rows.Add(), attendedRow = attended.Rows.Add();
            // Runs after every column exists and fills the single row of each table by short form.
            foreach (DataRow dr in marks.Rows)
            {
                heldRow[dr["ShortForm"].ToString()] = dr["Held"];
                attendedRow[dr["ShortForm"].ToString()] = dr["Attended"];
            }
            // Drops the count columns and keeps one row per subject in MarksSql order.
            DataTable subjects = marks.DefaultView.ToTable(false, "SubjectId", "ShortForm", "SubjectType");
            if (!daily)
                return Tables(read, read.Tables[0], held, attended, subjects, labs);

            // Convert.ToInt32 throws InvalidCastException if any of these columns is DBNull, so
            // the daily grid needs the class fully assigned.
            DataRow student = read.Tables[0].Rows[0];
            // The register name selects this class's rows in attendanceheld.
            string register = RegisterName(Convert.ToInt32(student["CourseId"]), Convert.ToInt32(student["BranchId"]), Convert.ToInt32(student["SemesterId"]), Convert.ToInt32(student["SectionId"]));
            int periods = PeriodCount(Convert.ToInt32(student["CourseId"]), Convert.ToInt32(student["BranchId"]), Convert.ToInt32(student["SemesterId"]), Convert.ToInt32(student["SectionId"]));
            // Both statements format dates as dd/mm/yyyy. The DOA text therefore matches between
            // held days and mark days, and the Select below can join them by that text.
            DataSet days = DBHelper.GetDataSet("SELECT DATE_FORMAT(DOAttendance, '%d/%m/%Y') AS DOA, Period, Held FROM attendanceheld WHERE TableName = @table AND DOAttendance BETWEEN @from AND @to;"
                + " SELECT DATE_FORMAT(DOAttendance, '%d/%m/%Y') AS DOA, Period, Status FROM attendance WHERE RollNo = @roll AND DOAttendance BETWEEN @from AND @to",
                "@table", register, "@roll", rollNo, "@from", from, "@to", to);
            // Pivot receives the period count and a filler for each grid: "-" for the held grid
            // and "N" for the marks grid. "N" is also the letter written below into days that have
            // no marks.
            DataTable heldDays = Pivot(days.Tables[0], "DOA", "Held", periods, "-"), markDays = Pivot(days.Tables[1], "DOA", "Status", periods, "N");
            heldDays.Columns.Add("Day").SetOrdinal(1);
            markDays.Columns.Add("Day").SetOrdinal(1);
            // RollNo goes to position 0, which moves DOA and Day to positions 1 and 2 of the marks
            // grid.
            markDays.Columns.Add("RollNo").SetOrdinal(0);
            // Every held day gets a marks row. A day held for the class with no mark for this
            // student becomes a row of "N" in every period.
            foreach (DataRow day in heldDays.Rows)
            {
                if (markDays.Select("DOA = '" + day["DOA"] + "'").Length == 0)
                {
                    // Rows.Add with no values appends an empty row. Only DOA and the period
                    // columns are filled here.
                    DataRow none = markDays.Rows.Add();
                    none["DOA"] = day["DOA"];
                    for (int p = 1; p <= periods; p++)
                        none["Period" + p] = "N";
                }
            }
            // Runs after the loop above so that the padding rows also carry the roll number.
            foreach (DataRow day in markDays.Rows)
                day["RollNo"] = rollNo;
            days.Tables.Clear();
            // Empty tables fill positions 5, 7 and 8, which puts markDays at index 6 and heldDays
            // at index 9, as the summary lists.
            return Tables(read, read.Tables[0], held, attended, subjects, labs, new DataTable(), markDays, new DataTable(), new DataTable(), heldDays);
        }

        public DataTable GetCastes()
        {
            return DBHelper.GetTable("SELECT CasteId, CasteName FROM castes ORDER BY CasteName");
        }

        /// <summary>
        /// A class's attendance by month ("MM-yyyy", or all months when empty), of the students of a
        /// caste category (its name, "-" for all) and, with scholarship, of scholarship holders only:
        /// [0] students (StudentId, RollNo, StudentName, BatchId), [1] per month (SerialNo, MonthNYear)
        /// the periods held of each subject (a column per short form), [2] per student and month the
        /// periods attended, [3] the subjects, [4] labs held (SubjectId, BatchId, NoOfPeriods, Held: the
        /// month), [5] other periods (none are recorded). numOfBatches: the lab batches.
        /// </summary>
        public DataSet ShowMonthlyAttendance(int courseId, int branchId, int semesterId, int section, string monthYear, out int numOfBatches, string category, bool scholarship)
        {
            // This name keys both attendanceheld and labsheld through their TableName column.
            string register = RegisterName(courseId, branchId, semesterId, section);
            // Prefixing "s." and replacing " AND " with " AND s." qualifies every column of
            // ClassFilter with the students alias. A category of '', '-' or '-All-' skips the
            // caste test, and the LEFT JOIN keeps students who have no caste. A scholarship value
            // of false admits everyone. An empty month admits every month. Six tables come back,
            // ending with the class's highest lab batch.
            DataSet read = DBHelper.GetDataSet("SELECT s.StudentId, s.RollNo, s.StudentName, s.LabBatch AS BatchId FROM students s LEFT JOIN castes c ON c.CasteId = s.CasteId"
                + " WHERE s." + ClassFilter.Replace(" AND ", " AND s.") + " AND s.SectionId = @section AND (@category IN ('', '-', '-All-') OR c.CasteName = @category)"
                + " AND (@scholarship = 0 OR s.Scholarship = 1) ORDER BY s.RollNo;"
                + " SELECT DATE_FORMAT(h.DOAttendance, '%m-%Y') AS MonthNYear, h.SubjectId, COUNT(*) AS Periods FROM attendanceheld h"
                + " WHERE h.TableName = @table AND h.SubjectId IS NOT NULL AND (@month = '' OR DATE_FORMAT(h.DOAttendance, '%m-%Y') = @month) GROUP BY 1, 2;"
                + " SELECT s.StudentId, DATE_FORMAT(a.DOAttendance, '%m-%Y') AS MonthNYear, a.SubjectId, CAST(SUM(a.Status = 'P') AS SIGNED) AS Periods FROM attendance a"
                + " JOIN students s ON s.RollNo = a.RollNo WHERE s." + ClassFilter.Replace(" AND ", " AND s.") + " AND s.SectionId = @section AND a.SubjectId IS NOT NULL"
                + " AND (@month = '' OR DATE_FORMAT(a.DOAttendance, '%m-%Y') = @month) GROUP BY 1, 2, 3;"
                + " " + SubjectsSql + ";"
                + " SELECT SubjectId, BatchId, CAST(SUM(NoOfPeriods) AS SIGNED) AS NoOfPeriods, DATE_FORMAT(DOL, '%m-%Y') AS Held FROM labsheld"
                + " WHERE TableName = @table AND (@month = '' OR DATE_FORMAT(DOL, '%m-%Y') = @month) GROUP BY SubjectId, BatchId, 4;"
                + " SELECT COALESCE(MAX(LabBatch), 1) FROM students WHERE " + ClassFilter + " AND SectionId = @section",
                ClassArgs(courseId, branchId, semesterId, section, "@table", register, "@month", monthYear ?? "", "@category", category ?? "", "@scholarship", scholarship));
            // COALESCE makes the last query return 1 when the class has no students, so this cell
            // is never DBNull.
            numOfBatches = Convert.ToInt32(read.Tables[5].Rows[0][0]);
            DataTable subjects = read.Tables[3];
            // details gets four string columns and no rows.
            DataTable calendar = new DataTable(), attendance = new DataTable(), details = new DataTable();
            calendar.Columns.Add("SerialNo", typeof(int));
            calendar.Columns.Add("MonthNYear");
            attendance.Columns.Add("StudentId", typeof(int));
            attendance.Columns.Add("SerialNo", typeof(int));
            foreach (DataRow subject in subjects.Rows)
            {
                calendar.Columns.Add(subject["ShortForm"].ToString(), typeof(int));
                attendance.Columns.Add(subject["ShortForm"].ToString(), typeof(int));
            }
            foreach (string column in new[] { "StudentId", "RefNo", "Subject", "ClassesHeld" })
                details.Columns.Add(column);
            // A month gets its calendar row the first time it appears. The first month seen gets
            // SerialNo 1 and the next new month gets 2, so the numbers follow query order, not
            // date order.
            foreach (DataRow dr in read.Tables[1].Rows)
            {
                DataRow month = MonthRow(calendar, dr["MonthNYear"].ToString(), null);
                // A SubjectId that is not in the subjects table leaves Select empty, and the [0]
                // index then throws IndexOutOfRangeException.
                month[ShortForm(subjects, dr["SubjectId"])] = dr["Periods"];
            }
            // A month with attendance but no held entries is added to the calendar here, with
            // empty held counts.
            foreach (DataRow dr in read.Tables[2].Rows)
            {
                DataRow month = MonthRow(calendar, dr["MonthNYear"].ToString(), null);
                // Attendance rows are keyed by student and by the calendar's SerialNo, not by
                // month text.
                DataRow row = MonthRow(attendance, month["SerialNo"].ToString(), dr["StudentId"]);
                row[ShortForm(subjects, dr["SubjectId"])] = dr["Periods"];
            }
            return Tables(read, read.Tables[0], calendar, attendance, subjects, read.Tables[4], details);
        }

        /// <summary>
        /// Builds the filter by concatenation, so subjectId must be a plain number.
        /// </summary>
        static string ShortForm(DataTable subjects, object subjectId)
        {
            return subjects.Select("SubjectId = " + subjectId)[0]["ShortForm"].ToString();
        }

        /// <summary>The row of a month in the calendar (by MonthNYear), or of a student and month (by SerialNo), added when missing.</summary>
        static DataRow MonthRow(DataTable table, string month, object studentId)
        {
            // Without a student, the lookup is by month text. With a student, month carries a
            // SerialNo, and the filter compares it unquoted as a number.
            DataRow[] found = studentId == null ? table.Select("MonthNYear = '" + month + "'") : table.Select("StudentId = " + studentId + " AND SerialNo = " + month);
            if (found.Length > 0)
                return found[0];
            DataRow row = table.NewRow();
            if (studentId == null)
            {
                // Rows are only added through this method, so Count + 1 numbers calendar months 1,
                // 2, 3 with no gaps.
                row["SerialNo"] = table.Rows.Count + 1;
                row["MonthNYear"] = month;
            }
            else
            {
                row["StudentId"] = studentId;
                // Stores the SerialNo text into the int column, where the DataTable converts it.
                row["SerialNo"] = month;
            }
            table.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// A class's day (date dd/MM/yyyy): [0] periods held (PeriodNo, SubjectId, BatchId: 0 the
        /// class, else the lab batch), [1] absentees (StudentId, PeriodNo, SubjectId), [2] students
        /// (StudentId, RollNo, StudentName, BatchId, JoinDate), [3] the day's periods (Period,
        /// SubjectId), [4] batch periods (none), [5] subjects, [6] extra classes (none), [7]
        /// elective areas, [8] students' electives, [9] substitute subjects (none).
        /// </summary>
        public DataSet GetStudentsDayAttendance(int courseId, int branchId, int semesterId, int section, string date, out string message)
        {
            message = "";
            // DayOfWeek cast to int gives 0 for Sunday through 6 for Saturday, and that number is
            // matched against the timetable's DayId.
            DateTime day = DBHelper.IndianDate(date);
            string s = "s." + ClassFilter.Replace(" AND ", " AND s.") + " AND s.SectionId = @section";
            // A period counts as held when any student has a P or A mark in it. If attendanceheld
            // marks the period as '-Lab-', the marking student's lab batch becomes BatchId;
            // otherwise BatchId is 0. The UNION merges the timetable's periods for this weekday
            // with any recorded for the date and removes duplicates. The WHERE 1 = 0 statements
            // return columns with no rows. Electives are the type 'Z' subjects a student has marks
            // in.
            DataSet read = DBHelper.GetDataSet("SELECT DISTINCT a.Period AS PeriodNo, a.SubjectId, IF(h.Held = '-Lab-', s.LabBatch, 0) AS BatchId FROM attendance a"
                + " JOIN students s ON s.RollNo = a.RollNo JOIN attendanceheld h ON h.TableName = @table AND h.DOAttendance = a.DOAttendance AND h.Period = a.Period"
                + " WHERE " + s + " AND a.DOAttendance = @day AND a.Status IN ('P', 'A') AND a.SubjectId IS NOT NULL;"
                + " SELECT s.StudentId, a.Period AS PeriodNo, a.SubjectId FROM attendance a JOIN students s ON s.RollNo = a.RollNo WHERE " + s + " AND a.DOAttendance = @day AND a.Status = 'A';"
                + " SELECT s.StudentId, s.RollNo, s.StudentName, s.LabBatch AS BatchId, s.JoinDate FROM students s WHERE " + s + " ORDER BY s.RollNo;"
                + " SELECT Period, SubjectId FROM timetable WHERE " + ClassFilter + " AND SectionId = @section AND DayId = @dayid"
                + " UNION SELECT Period, SubjectId FROM attendanceheld WHERE TableName = @table AND DOAttendance = @day AND SubjectId IS NOT NULL;"
                + " SELECT Period AS PeriodId, SubjectId FROM timetable WHERE 1 = 0;"
                + " SELECT SubjectId, IF(ShortForm = '', SubjectCode, ShortForm) AS ShortForm, SubjectType, CAST('' AS CHAR(10)) AS regulation, COALESCE(ElectiveId, 0) AS electiveid"
                + " FROM subjects s WHERE s." + ClassFilter.Replace(" AND ", " AND s.") + ";"
                + " SELECT SubjectId AS subjectid, Period AS noofperiods, BatchId AS batchid, CAST('' AS CHAR(1)) AS isheld FROM timetable WHERE 1 = 0;"
                + " SELECT ElectiveId AS electiveid, ElectiveArea AS electivearea FROM electiveareas;"
                + " SELECT DISTINCT s.StudentId AS studentid, a.SubjectId AS electiveid FROM attendance a JOIN students s ON s.RollNo = a.RollNo"
                + " JOIN subjects sub ON sub.SubjectId = a.SubjectId WHERE " + s + " AND sub.SubjectType = 'Z';"
                + " SELECT SubjectId AS regulationsubject, 0 AS studentid, SubjectId AS substitutesubject FROM subjects WHERE 1 = 0",
                ClassArgs(courseId, branchId, semesterId, section, "@table", RegisterName(courseId, branchId, semesterId, section), "@day", day, "@dayid", (int)day.DayOfWeek));
            // Clears ReadOnly on every column of every table, so any cell of the result can be
            // assigned.
            foreach (DataTable table in read.Tables)
                foreach (DataColumn column in table.Columns)
                    column.ReadOnly = false;
            return read;
        }

        /// <summary>
        /// A class's attendance so far: [0] students (StudentId, RollNo, StudentName, BatchId), [1]
        /// held per month (a column per short form), [2] attended per student, [3] subjects, [4] lab
        /// periods held (SubjectId, BatchId, Held).
        /// </summary>
        public DataSet ShowShortageAttendance(int courseId, int branchId, int semesterId, int section)
        {
            int batches;
            // Reuses the monthly report over all months, with no caste or scholarship filter. The
            // lab batch count is not used.
            DataSet ds = ShowMonthlyAttendance(courseId, branchId, semesterId, section, "", out batches, "-", false);
            // The month column is removed before NoOfPeriods takes the name Held. Renaming first
            // would clash with the existing Held column and throw DuplicateNameException. Lab rows
            // stay one per subject, batch and month, because that query grouped by month.
            ds.Tables[4].Columns.Remove("Held");
            ds.Tables[4].Columns["NoOfPeriods"].ColumnName = "Held";
            // Drops the empty details table, leaving five tables.
            ds.Tables.RemoveAt(5);
            return ds;
        }

        /// <summary>
        /// A class's attendance between two MM/dd/yyyy dates (all when empty): [0] subjects (SubjectId,
        /// ShortName, SubjectType), [1] periods held (SubjectId, BatchId, HeldCount), [2] held per
        /// student (StudentId, SubjectId, HeldCount), [3] students (StudentId, RollNo, StudentName,
        /// BatchId, Hosteller), [4] attended (StudentId, SubjectId, AttendCount).
        /// </summary>
        public DataSet GetClassAttendance(int courseId, int branchId, int semesterId, int section, string fromDate, string toDate)
        {
            // s restricts every query to the class's students, with columns qualified by the s
            // alias.
            string s = "s." + ClassFilter.Replace(" AND ", " AND s.") + " AND s.SectionId = @section";
            // Shared tail of the mark queries. Only rows with a subject and a date inside the
            // range count.
            string marks = " FROM attendance a JOIN students s ON s.RollNo = a.RollNo WHERE " + s + " AND a.SubjectId IS NOT NULL AND a.DOAttendance BETWEEN @from AND @to";
            // Replace inserts the subjects join ahead of the fragment's WHERE. Class HeldCount
            // counts distinct date and period pairs, so a period many students were marked in
            // counts once. Labs are counted per lab batch, and other subjects under a NULL batch.
            // Per-student HeldCount counts that student's P and A marks.
            return DBHelper.GetDataSet("SELECT SubjectId, IF(ShortForm = '', SubjectCode, ShortForm) AS ShortName, SubjectType FROM subjects WHERE " + ClassFilter + " ORDER BY SubjectCode;"
                + " SELECT a.SubjectId, IF(sub.SubjectType = 'L', s.LabBatch, NULL) AS BatchId, COUNT(DISTINCT a.DOAttendance, a.Period) AS HeldCount" + marks.Replace("WHERE", "JOIN subjects sub ON sub.SubjectId = a.SubjectId WHERE")
                + " AND a.Status IN ('P', 'A') GROUP BY 1, 2;"
                + " SELECT s.StudentId, a.SubjectId, COUNT(*) AS HeldCount" + marks + " AND a.Status IN ('P', 'A') GROUP BY 1, 2;"
                + " SELECT s.StudentId, s.RollNo, s.StudentName, s.LabBatch AS BatchId, s.Hosteller FROM students s WHERE " + s + " ORDER BY s.RollNo;"
                + " SELECT s.StudentId, a.SubjectId, CAST(SUM(a.Status = 'P') AS SIGNED) AS AttendCount" + marks + " GROUP BY 1, 2",
                ClassArgs(courseId, branchId, semesterId, section, "@from", fromDate == "" ? DateTime.MinValue : ToDate(fromDate), "@to", toDate == "" ? DateTime.MaxValue : ToDate(toDate)));
        }

        /// <summary>
        /// The attendance of a batch (year of joining) in a past semester: studentid, rollno,
        /// studentname, sectionid, then "attended\held" per subject of that semester; message when
        /// the batch has no students.
        /// </summary>
        public DataTable GetBatchPastAttendance(int courseId, int branchId, int semesterId, int batch, ref string message)
        {
            // Finds the students by joining year and lists them in roll order. Marks are limited
            // to subjects of the given semester, and each student and subject pair yields one Held
            // and Attended pair.
            DataSet read = DBHelper.GetDataSet("SELECT StudentId AS studentid, RollNo AS rollno, StudentName AS studentname, SectionId AS sectionid FROM students"
                + " WHERE CourseId = @course AND BranchId = @branch AND Batch = @batch ORDER BY RollNo;"
                + " " + SubjectsSql + ";"
                + " SELECT s.StudentId, a.SubjectId, COUNT(*) AS Held, CAST(SUM(a.Status = 'P') AS SIGNED) AS Attended FROM attendance a JOIN students s ON s.RollNo = a.RollNo"
                + " JOIN subjects sub ON sub.SubjectId = a.SubjectId WHERE s.CourseId = @course AND s.BranchId = @branch AND s.Batch = @batch AND sub.SemesterId = @sem"
                + " AND a.Status IN ('P', 'A') GROUP BY 1, 2",
                "@course", courseId, "@branch", branchId, "@sem", semesterId, "@batch", batch);
            DataTable students = read.Tables[0];
            // The method still returns the table, empty and with the subject columns added.
            if (students.Rows.Count == 0)
                message = "No students of this batch";
            foreach (DataRow subject in read.Tables[1].Rows)
            {
                string column = subject["ShortForm"].ToString();
                // String columns. A cell reads attended, a backslash, then held, such as 18\20 for
                // 18 of 20. A cell stays DBNull where the student has no marks in that subject.
                students.Columns.Add(column);
                foreach (DataRow student in students.Rows)
                {
                    DataRow[] marks = read.Tables[2].Select("StudentId = " + student["studentid"] + " AND SubjectId = " + subject["SubjectId"]);
                    if (marks.Length > 0)
                        student[column] = marks[0]["Attended"] + "\\" + marks[0]["Held"];
                }
            }
            // Detaches the table from read, so the caller receives it without the other two
            // tables.
            read.Tables.Remove(students);
            return students;
        }

        /// <summary>
        /// A student's performance so far: [0] periods held and [1] attended per subject (a column per
        /// short form), [2] exam marks (ExamId, then a column per short form; 250: absent), [3]
        /// achievements (DOA, Remarks), [4] paper presentations (PresentationDate, Remarks), [5] the
        /// student (StudentName, CourseName, SemesterName, BranchName), [6] subjects, [7] the exams
        /// with marks (ExamId, ExamName), [8] labs (SubjectId, TotalLabs).
        /// </summary>
        public DataSet ShowStudentPresentPerformance(string rollNo)
        {
            // All dates, non-daily. An unknown roll number ends the report with null.
            DataSet attendance = StudentMonth(rollNo, DateTime.MinValue, DateTime.MaxValue, false);
            if (attendance == null)
                return null;
            // Only marks in subjects of the student's current course, branch and semester count.
            // The exam list reuses this fragment, so every exam listed has at least one such mark.
            const string marksOfClass = " FROM exammarks m JOIN students s ON s.StudentId = m.StudentId JOIN subjects sub ON sub.SubjectId = m.SubjectId"
                + " AND sub.CourseId = s.CourseId AND sub.BranchId = s.BranchId AND sub.SemesterId = s.SemesterId WHERE s.RollNo = @roll";
            DataSet read = DBHelper.GetDataSet("SELECT m.ExamId, IF(sub.ShortForm = '', sub.SubjectCode, sub.ShortForm) AS ShortForm, m.Marks" + marksOfClass + ";"
                + " SELECT DATE_FORMAT(a.DOA, '%d/%m/%Y') AS DOA, a.Remarks FROM studentachievements a JOIN students s ON s.StudentId = a.StudentId WHERE s.RollNo = @roll ORDER BY a.DOA;"
                + " SELECT DATE_FORMAT(p.PresentationDate, '%d/%m/%Y') AS PresentationDate, p.Remarks FROM paperpresentations p JOIN students s ON s.StudentId = p.StudentId WHERE s.RollNo = @roll ORDER BY p.PresentationDate;"
                + " SELECT s.StudentName, c.CourseName, sem.SemesterName, COALESCE(b.BranchName, '') AS BranchName, COALESCE(b.BranchName, '') AS Branch FROM students s JOIN courses c ON c.CourseId = s.CourseId"
                + " JOIN semesters sem ON sem.SemesterId = s.SemesterId LEFT JOIN branches b ON b.BranchId = s.BranchId WHERE s.RollNo = @roll;"
                + " SELECT e.ExamId, e.ExamName FROM exams e WHERE e.ExamId IN (SELECT m.ExamId" + marksOfClass + ") ORDER BY e.ExamId", "@roll", rollNo);
            // Keeps held, attended, subjects and labs, and drops the student table, which
            // read.Tables[3] replaces with CourseName added. Clear comes after these references
            // are taken, which releases the tables for the result.
            DataTable[] a = { attendance.Tables[1], attendance.Tables[2], attendance.Tables[3], attendance.Tables[4] };
            attendance.Tables.Clear();
            DataTable marks = new DataTable();
            marks.Columns.Add("ExamId", typeof(int));
            // Short forms use the same fallback here as in the marks query, so every mark below
            // finds its column.
            foreach (DataRow subject in a[2].Rows)
                marks.Columns.Add(subject["ShortForm"].ToString());
            // One row per exam that has marks, in ExamId order.
            foreach (DataRow exam in read.Tables[4].Rows)
                marks.Rows.Add(exam["ExamId"]);
            // The exam row always exists because both queries share the marks filter. If one exam
            // has two marks for a subject, the later one overwrites the earlier.
            foreach (DataRow mark in read.Tables[0].Rows)
                marks.Select("ExamId = " + mark["ExamId"])[0][mark["ShortForm"].ToString()] = mark["Marks"];
            // Held, attended, marks, achievements, presentations, student, subjects, exams and
            // labs, in that order.
            return Tables(read, a[0], a[1], marks, read.Tables[1], read.Tables[2], read.Tables[3], a[2], read.Tables[4], a[3]);
        }

        /// <summary>The sections of a branch of a batch (noofsections).</summary>
        public DataTable GetBranchSections(int courseId, int branchId, int batch)
        {
            return DBHelper.GetTable("SELECT NoOfSections AS noofsections FROM sections WHERE CourseId = @course AND BranchId = @branch AND Batch = @batch",
                "@course", courseId, "@branch", branchId, "@batch", batch);
        }

        /// <summary>
        /// [0] the course's students (of the branch, semester and section when above 0): branchid,
        /// semesterid, sectionid, rollno, deviceid, studentname; [1] their check-ins between two
        /// MM/dd/yyyy dates: userid, checkdate (dd/MM/yyyy), checktime.
        /// </summary>
        public DataSet GetStudentsCheckins(int courseId, int branchId, int semesterId, int section, string fromDate, string toDate)
        {
            // The course is always required. A branch, semester or section of 0 or below leaves
            // that filter out. Students are matched to check-ins through DeviceId.
            const string students = " FROM students s WHERE s.CourseId = @course AND (@branch <= 0 OR s.BranchId = @branch) AND (@sem <= 0 OR s.SemesterId = @sem) AND (@section <= 0 OR s.SectionId = @section)";
            return DBHelper.GetDataSet("SELECT s.BranchId AS branchid, s.SemesterId AS semesterid, s.SectionId AS sectionid, s.RollNo AS rollno, s.DeviceId AS deviceid, s.StudentName AS studentname"
                + students + " ORDER BY s.RollNo;"
                + " SELECT c.UserId AS userid, DATE_FORMAT(c.CheckTime, '%d/%m/%Y') AS checkdate, c.CheckTime AS checktime FROM studentcheckins c"
                + " WHERE c.UserId IN (SELECT s.DeviceId" + students + ") AND c.CheckTime >= @from AND c.CheckTime < @to ORDER BY c.CheckTime",
                ClassArgs(courseId, branchId, semesterId, section, "@from", ToDate(fromDate), "@to", ToDate(toDate).AddDays(1)));
        }
    }
}
