/*
 * Reads and writes a class's daily attendance in MySQL through MySqlConnector and DBHelper. A
 * class is identified by course, branch, semester and section. Its register name keys the
 * attendanceheld and labsheld rows, while attendance rows are keyed by roll number, day and
 * period. The read methods return multi-table data sets in which per-period rows are pivoted into
 * Period1 to PeriodN columns, with N taken from the timetable's highest period. Each write method
 * builds a reference row of what was held and a table of student marks, then runs SaveDay or
 * SaveRegister inside one transaction, so labs, electives, held periods and marks are stored
 * together or not at all.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace NsCAPDAL
{
    /// <summary>
    /// Attendance entry. A class's register is named by RegisterName; attendanceheld holds what was
    /// held in each period of a day and attendance each student's mark with the subject it counts for.
    /// </summary>
    public partial class CAPAdminDAL
    {
        const string ClassFilter = "CourseId = @course AND BranchId = @branch AND SemesterId = @sem";
        /// <summary>
        /// These held values mean a period did not take place, and SaveRegister skips such columns.
        /// "-" and "-Not Held-" are also the fillers Pivot writes in the read methods, so a row
        /// read back can be saved without storing them.
        /// </summary>
        static readonly string[] NotHeld = { "", "-", "Not Held", "-Not Held-" };

        static string RegisterName(int courseId, int branchId, int semesterId, int section)
        {
            // For example, course 3, branch 0, semester 5 and section 1 give ATT_3_0_5_1. Callers
            // must send back exactly this name, because the write methods compare against it.
            return "ATT_" + courseId + "_" + branchId + "_" + semesterId + "_" + section;
        }

        static DateTime ToDate(object value)
        {
            // A value already typed DateTime, such as a cell of a DataTable, is used as it is.
            // Text is parsed with PageCulture.
            return value is DateTime ? (DateTime)value : DateTime.Parse(value.ToString(), PageCulture);
        }

        static object[] ClassArgs(int courseId, int branchId, int semesterId, int section, params object[] more)
        {
            // Builds name and value pairs in the flat form DBHelper takes. more appends further
            // pairs such as "@day" followed by the day.
            List<object> args = new List<object> { "@course", courseId, "@branch", branchId, "@sem", semesterId, "@section", section };
            args.AddRange(more);
            return args.ToArray();
        }

        /// <summary>
        /// Returns a one-table, one-row set whose only column is ErrorMessage, in place of the data
        /// tables.
        /// </summary>
        static DataSet ErrorMessage(string message)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add().Columns.Add("ErrorMessage");
            ds.Tables[0].Rows.Add(message);
            return ds;
        }

        /// <summary>The number of periods in a day of the class's timetable.</summary>
        static int PeriodCount(int courseId, int branchId, int semesterId, int section)
        {
            // COALESCE makes a class with no timetable rows give 0, which the callers treat as
            // "timetable not set".
            return Convert.ToInt32(DBHelper.GetTable("SELECT COALESCE(MAX(Period), 0) FROM timetable WHERE " + ClassFilter + " AND SectionId = @section",
                ClassArgs(courseId, branchId, semesterId, section)).Rows[0][0]);
        }

        static bool RegisterHasDay(string register, DateTime day)
        {
            // Only existence matters, so LIMIT 1. Any held row on that day marks the whole day as
            // entered.
            return DBHelper.GetTable("SELECT 1 FROM attendanceheld WHERE TableName = @table AND DOAttendance = @day LIMIT 1", "@table", register, "@day", day).Rows.Count > 0;
        }

        /// <summary>
        /// ShortForm falls back to SubjectCode when it is empty, so every subject has a non-empty
        /// name to match against what was held.
        /// </summary>
        const string SubjectsSql = "SELECT SubjectId, SubjectCode, IF(ShortForm = '', SubjectCode, ShortForm) AS ShortForm, SubjectType FROM subjects WHERE " + ClassFilter + " ORDER BY SubjectCode";

        /// <summary>Rows of a day's marks or held subjects, one column per period (Period1 ...), missing ones filled.</summary>
        static DataTable Pivot(DataTable rows, string keyColumn, string valueColumn, int periods, string missing)
        {
            // With keyColumn null, every row goes into one shared row, used for the day's held
            // periods. With a key, there is one row per distinct key value, used for each
            // student's marks.
            DataTable wide = new DataTable();
            if (keyColumn != null)
                wide.Columns.Add(keyColumn);
            for (int p = 1; p <= periods; p++)
                wide.Columns.Add("Period" + p);
            foreach (DataRow dr in rows.Rows)
            {
                // The key value is quoted for the Select filter with its single quotes doubled, so
                // a value containing a quote still matches its own row.
                DataRow[] found = keyColumn == null ? (wide.Rows.Count > 0 ? new[] { wide.Rows[0] } : new DataRow[0]) : wide.Select(keyColumn + " = '" + dr[keyColumn].ToString().Replace("'", "''") + "'");
                DataRow target = found.Length > 0 ? found[0] : wide.Rows.Add();
                // A new row starts with every period set to missing, so a period with no record
                // shows the filler, such as "N" for marks or "-" for held.
                if (found.Length == 0)
                {
                    if (keyColumn != null)
                        target[keyColumn] = dr[keyColumn];
                    for (int p = 1; p <= periods; p++)
                        target["Period" + p] = missing;
                }
                int period = Convert.ToInt32(dr["Period"]);
                // A period beyond the timetable's count has no column and is dropped. With 6
                // periods, a row for period 7 is ignored.
                if (period <= periods)
                    target["Period" + period] = dr[valueColumn];
            }
            return wide;
        }

        /// <summary>
        /// Stores a day of a register: for each period column of reference (after the first) that was
        /// held, what was held, and each student's mark with its subject: a lab period counts for the
        /// lab of the student's batch, an elective period for its subject when one was held.
        /// </summary>
        static void SaveRegister(MySqlConnection con, MySqlTransaction tx, string register, DateTime day, DataRow reference, DataTable students,
            int courseId, int branchId, int semesterId, int section)
        {
            // Subjects are read through DBHelper on its own connection, outside the transaction.
            // They are used to turn what was held, a short form or a code, into a SubjectId.
            DataTable subjects = DBHelper.GetDataSet(SubjectsSql, ClassArgs(courseId, branchId, semesterId, section)).Tables[0];
            Dictionary<string, int> labBatch = new Dictionary<string, int>();
            // Maps each roll number of the section to its lab batch, for choosing the lab a
            // student's mark counts for.
            foreach (DataRow dr in DBHelper.GetTable("SELECT RollNo, LabBatch FROM students WHERE " + ClassFilter + " AND SectionId = @section",
                ClassArgs(courseId, branchId, semesterId, section)).Rows)
                labBatch[dr["RollNo"].ToString()] = Convert.ToInt32(dr["LabBatch"]);
            // Column 0 of reference is the date, so the period columns start at index 1.
            for (int c = 1; c < reference.Table.Columns.Count; c++)
            {
                string column = reference.Table.Columns[c].ColumnName;
                string held = reference[c].ToString().Trim();
                if (Array.IndexOf(NotHeld, held) >= 0)
                    continue;
                // The period number comes from the digits of the column name, so Period3 gives 3.
                // A name without digits falls back to the column's position.
                string digits = Regex.Match(column, @"\d+").Value;
                int period = digits != "" ? int.Parse(digits) : c;
                // A held value that matches neither a short form nor a code, such as "-Lab-" or
                // "-SPZ-", leaves the subject null.
                DataRow[] subject = subjects.Select("ShortForm = '" + held.Replace("'", "''") + "' OR SubjectCode = '" + held.Replace("'", "''") + "'");
                object subjectId = subject.Length > 0 ? subject[0]["SubjectId"] : DBNull.Value;
                // For an elective period, the subject is taken from tblElectiveHeld only when
                // exactly one elective was held in that period. Otherwise it stays null.
                if (held == "-SPZ-")
                {
                    DataTable electives = Query(con, tx, "SELECT e.SubjectId FROM tblElectiveHeld e JOIN subjects s ON s.SubjectId = e.SubjectId WHERE s." + ClassFilter.Replace(" AND ", " AND s.")
                        + " AND e.HeldDate = @day AND e.PeriodNo = @period AND e.SectionId = @section", ClassArgs(courseId, branchId, semesterId, section, "@day", day, "@period", period));
                    if (electives.Rows.Count == 1)
                        subjectId = electives.Rows[0][0];
                }
                // One held row is stored per period that took place, before the students' marks
                // for it.
                Run(con, tx, "INSERT INTO attendanceheld (TableName, DOAttendance, Period, Held, SubjectId) VALUES (@table, @day, @period, @held, @subject)",
                    "@table", register, "@day", day, "@period", period, "@held", held, "@subject", subjectId);
                foreach (DataRow student in students.Rows)
                {
                    // A student's mark is read from the column of the same name. A blank mark
                    // stores nothing for that student and period.
                    string status = student[column].ToString().Trim();
                    if (status == "")
                        continue;
                    object markSubject = subjectId;
                    int batch;
                    // For a lab period the subject depends on the student's batch: it is the
                    // labsheld row of that batch, or of batch 100 (all), whose FromPeriod to
                    // ToPeriod range covers the period. A student without a lab batch keeps the
                    // period's own subject id.
                    if (held == "-Lab-" && labBatch.TryGetValue(student["RollNo"].ToString(), out batch))
                    {
                        DataTable lab = Query(con, tx, "SELECT SubjectId FROM labsheld WHERE TableName = @table AND DOL = @day AND BatchId IN (@batch, 100)"
                            + " AND @period BETWEEN FromPeriod AND COALESCE(ToPeriod, FromPeriod)", "@table", register, "@day", day, "@batch", batch, "@period", period);
                        markSubject = lab.Rows.Count > 0 ? lab.Rows[0][0] : DBNull.Value;
                    }
                    // REPLACE replaces an existing row that collides on a unique key instead of
                    // failing. Only the first character of the status is stored, so "Present" is
                    // stored as "P".
                    Run(con, tx, "REPLACE INTO attendance (RollNo, DOAttendance, Period, SubjectId, Status) VALUES (@roll, @day, @period, @subject, @status)",
                        "@roll", student["RollNo"], "@day", day, "@period", period, "@subject", markSubject, "@status", status.Substring(0, 1));
                }
            }
        }

        static void Run(MySqlConnection con, MySqlTransaction tx, string sql, params object[] parameters)
        {
            MySqlCommand cmd = DBHelper.GetCommand(con, sql, parameters);
            // MySqlConnector requires a command on a connection with an open transaction to carry
            // that transaction, so each command is enlisted here.
            cmd.Transaction = tx;
            cmd.ExecuteNonQuery();
        }

        static DataTable Query(MySqlConnection con, MySqlTransaction tx, string sql, params object[] parameters)
        {
            MySqlCommand cmd = DBHelper.GetCommand(con, sql, parameters);
            cmd.Transaction = tx;
            DataTable dt = new DataTable();
            // The reader is disposed before the next command runs, because one connection serves
            // only one open reader at a time.
            using (MySqlDataReader reader = cmd.ExecuteReader())
                dt.Load(reader);
            return dt;
        }

        /// <summary>A data set of the tables in this order (taken out of the set they were read in).</summary>
        static DataSet Tables(DataSet read, params DataTable[] tables)
        {
            // A DataTable can belong to only one DataSet, so the tables are removed from the set
            // they were read into before being added to the new one.
            read.Tables.Clear();
            DataSet ds = new DataSet();
            for (int i = 0; i < tables.Length; i++)
            {
                // Tables are renamed Table0, Table1 and so on in the new order, so their names are
                // unique whatever they were called before.
                tables[i].TableName = "Table" + i;
                ds.Tables.Add(tables[i]);
            }
            return ds;
        }

        /// <summary>Runs the steps in one transaction.</summary>
        static void InTransaction(Action<MySqlConnection, MySqlTransaction> steps)
        {
            // If steps throws, Commit is never reached and disposing the transaction rolls it
            // back, so no partial day is stored.
            using (MySqlConnection con = DBHelper.GetConnection())
            {
                con.Open();
                using (MySqlTransaction tx = con.BeginTransaction())
                {
                    steps(con, tx);
                    tx.Commit();
                }
            }
        }

        /// <summary>
        /// For entering a day's attendance (date MM/dd/yyyy): [0] the class's students (RollNo,
        /// StudentName), [1] the day's timetable (Period, SubjectCode, SubjectType), [2] its subjects
        /// (SubjectType, ShortForm); a single ErrorMessage table when the day is entered already or the
        /// class has no timetable.
        /// </summary>
        public DataSet getStudentsAndPeriods(int courseId, int branchId, int semesterId, int section, int dayId, string date, ref int periodCount, ref string attendanceTable)
        {
            attendanceTable = RegisterName(courseId, branchId, semesterId, section);
            DateTime day = ToDate(date);
            // A day already entered is refused before any other query runs.
            if (RegisterHasDay(attendanceTable, day))
                return ErrorMessage("Attendance already entered on " + day.ToString("dd/MM/yyyy"));
            periodCount = PeriodCount(courseId, branchId, semesterId, section);
            if (periodCount == 0)
                return ErrorMessage("Timetable is not set for this class");
            // The three statements return tables 0, 1 and 2 in order. DayId comes from the
            // caller's dayId, not from the date.
            return DBHelper.GetDataSet("SELECT RollNo, StudentName FROM students WHERE " + ClassFilter + " AND SectionId = @section ORDER BY RollNo;"
                + " SELECT t.Period, s.SubjectCode, s.SubjectType FROM timetable t JOIN subjects s ON s.SubjectId = t.SubjectId"
                + " WHERE t." + ClassFilter.Replace(" AND ", " AND t.") + " AND t.SectionId = @section AND t.DayId = @dayid ORDER BY t.Period;"
                + " SELECT DISTINCT SubjectType, IF(ShortForm = '', SubjectCode, ShortForm) AS ShortForm FROM subjects WHERE " + ClassFilter + " ORDER BY ShortForm",
                ClassArgs(courseId, branchId, semesterId, section, "@dayid", dayId));
        }

        /// <summary>1 when the register has attendance on the date (e.g. "14-Dec-2026"), else 0.</summary>
        public int CheckAttendanceExisting(string table, string sheetDate)
        {
            // Gives 1 when any held row exists for the day, else 0.
            return RegisterHasDay(table, ToDate(sheetDate)) ? 1 : 0;
        }

        /// <summary>
        /// Stores a day of a class's register: periods holds the date and what was held in each period
        /// column, attendance each student's RollNo and marks in the same columns. "" when saved.
        /// </summary>
        public string InsertAttendance(string table, DataTable attendance, DataTable periods, int courseId, int semesterId, string date, int branchId, int section)
        {
            // The register name must be the one this class produces, so a name belonging to
            // another class is refused.
            if (table != RegisterName(courseId, branchId, semesterId, section))
                return "Invalid attendance register";
            // The day is taken from the first cell of the first row of periods, not from the date
            // argument.
            DateTime day = ToDate(periods.Rows[0][0]);
            if (RegisterHasDay(table, day))
                return "Attendance already entered on " + day.ToString("dd/MM/yyyy");
            // The whole day is written in one transaction. Reaching the return means it was
            // committed.
            InTransaction((con, tx) => SaveRegister(con, tx, table, day, periods.Rows[0], attendance, courseId, branchId, semesterId, section));
            return "";
        }

        /// <summary>
        /// A day of a class for the online day attendance page (date MM/dd/yyyy): [0] its periods,
        /// [1] its timetable, [2] its elective periods, [3] subjects, [4] students, [5] what was held
        /// (one row, Period1 ...; none when not entered), [6] the marks, [7] labs held, [8] electives held.
        /// </summary>
        public DataSet ShowStudentsToAttendanceOnLine(int courseId, int branchId, int semesterId, int section, string date, ref string tableName, ref string message, int productId)
        {
            tableName = RegisterName(courseId, branchId, semesterId, section);
            DateTime day = ToDate(date);
            int periods = PeriodCount(courseId, branchId, semesterId, section);
            // PeriodCount has already run by the time Sunday is checked. Either check returns null
            // with a message set instead of a data set.
            if (day.DayOfWeek == DayOfWeek.Sunday)
            {
                message = "Selected day is Sunday";
                return null;
            }
            if (periods == 0)
            {
                message = "Timetable is not set for this class";
                return null;
            }
            string t = "t." + ClassFilter.Replace(" AND ", " AND t.") + " AND t.SectionId = @section";
            // The eight statements fill tables 0 to 7 of read in order. @dayid is the date's
            // DayOfWeek number (Sunday 0, Monday 1 and so on), so the timetable's DayId has to
            // follow the same numbering.
            DataSet read = DBHelper.GetDataSet("SELECT Period, SubjectId, BatchId, ElectiveId FROM timetable t WHERE " + t + " AND DayId = @dayid ORDER BY Period;"
                + " SELECT Period AS PeriodId, SubjectId FROM timetable t WHERE " + t + " AND DayId = @dayid AND ElectiveId IS NOT NULL ORDER BY Period;"
                + " " + SubjectsSql + ";"
                + " SELECT StudentName, RollNo, LabBatch AS BatchId FROM students WHERE " + ClassFilter + " AND SectionId = @section ORDER BY RollNo;"
                + " SELECT Period, Held FROM attendanceheld WHERE TableName = @table AND DOAttendance = @day;"
                + " SELECT a.RollNo, a.Period, a.Status FROM attendance a JOIN students s ON s.RollNo = a.RollNo WHERE s." + ClassFilter.Replace(" AND ", " AND s.")
                + " AND s.SectionId = @section AND a.DOAttendance = @day;"
                + " SELECT FromPeriod, COALESCE(ToPeriod, FromPeriod) AS ToPeriod, NoOfPeriods AS NoOfperiods, BatchId, SubjectId FROM labsheld WHERE TableName = @table AND DOL = @day;"
                + " SELECT e.PeriodNo, e.SubjectId FROM tblElectiveHeld e JOIN subjects s ON s.SubjectId = e.SubjectId WHERE s." + ClassFilter.Replace(" AND ", " AND s.")
                + " AND e.HeldDate = @day AND e.SectionId = @section",
                ClassArgs(courseId, branchId, semesterId, section, "@dayid", (int)day.DayOfWeek, "@table", tableName, "@day", day));
            DataTable periodList = new DataTable();
            periodList.Columns.Add("Period", typeof(int));
            // Builds a table of periods 1 to N, one row each, which becomes table 0 of the result.
            for (int p = 1; p <= periods; p++)
                periodList.Rows.Add(p);
            // The result reorders the tables: the period list first, then read tables 0 to 3, then
            // held pivoted into one row ("-Not Held-" for gaps, and no row when the day was not
            // entered), then marks pivoted per RollNo ("N" for gaps), then labs and electives.
            return Tables(read, periodList, read.Tables[0], read.Tables[1], read.Tables[2], read.Tables[3],
                Pivot(read.Tables[4], null, "Held", periods, "-Not Held-"), Pivot(read.Tables[5], "RollNo", "Status", periods, "N"), read.Tables[6], read.Tables[7]);
        }

        /// <summary>Stores a new day of the online day attendance page, with its labs and electives held.</summary>
        public string InsertOnLineAttendance(string tableName, DataTable students, DataTable reference, DataTable labs, int courseId, int semesterId, string date, int branchId, int section, DataTable electives)
        {
            if (tableName != RegisterName(courseId, branchId, semesterId, section))
                return "Invalid attendance register";
            // The day is read from the DOAttendance column of the reference row, not from the date
            // argument.
            DateTime day = ToDate(reference.Rows[0]["DOAttendance"]);
            if (RegisterHasDay(tableName, day))
                return "Attendance already entered on " + day.ToString("dd/MM/yyyy");
            InTransaction((con, tx) => SaveDay(con, tx, tableName, day, students, reference, labs, electives, courseId, branchId, semesterId, section));
            // Success is reported with this message, whereas InsertAttendance returns "".
            return "Attendance saved successfully";
        }

        /// <summary>
        /// Replaces a day of the online day attendance page. deleteSql, built by the page to remove the
        /// day's electives held, is written for SQL Server: its date conversion is given MariaDB's form.
        /// </summary>
        public string UpdateOnLineAttendance(string tableName, DataTable students, DataTable reference, DataTable labs, int courseId, int semesterId, string date, int branchId, int section,
            string modYear, int weekDay, int periodCount, DataTable electives, string deleteSql)
        {
            if (tableName != RegisterName(courseId, branchId, semesterId, section))
                return "Invalid attendance register";
            DateTime day = ToDate(reference.Rows[0]["DOAttendance"]);
            // Deletes the day's held periods, labs, marks and electives, then saves the day anew,
            // all in one transaction, so a failure leaves the previous day in place.
            InTransaction((con, tx) =>
            {
                Run(con, tx, "DELETE FROM attendanceheld WHERE TableName = @table AND DOAttendance = @day", "@table", tableName, "@day", day);
                Run(con, tx, "DELETE FROM labsheld WHERE TableName = @table AND DOL = @day", "@table", tableName, "@day", day);
                // Marks are deleted through a join to the class's students, because attendance
                // rows carry no register name.
                Run(con, tx, "DELETE a FROM attendance a JOIN students s ON s.RollNo = a.RollNo WHERE s." + ClassFilter.Replace(" AND ", " AND s.") + " AND s.SectionId = @section AND a.DOAttendance = @day",
                    ClassArgs(courseId, branchId, semesterId, section, "@day", day));
                if (deleteSql != "")
                    Run(con, tx, deleteSql.Replace("Convert(Varchar(10),HeldDate,103)", "DATE_FORMAT(HeldDate, '%d/%m/%Y')"));
                SaveDay(con, tx, tableName, day, students, reference, labs, electives, courseId, branchId, semesterId, section);
            });
            return "Attendance updated successfully";
        }

        static void SaveDay(MySqlConnection con, MySqlTransaction tx, string register, DateTime day, DataTable students, DataTable reference, DataTable labs, DataTable electives,
            int courseId, int branchId, int semesterId, int section)
        {
            // Labs and electives are inserted before SaveRegister runs. Its lab and elective
            // lookups use the same transaction, so they see these rows.
            foreach (DataRow lab in labs.Rows)
                Run(con, tx, "INSERT INTO labsheld (TableName, DOL, SubjectId, SectionId, BatchId, NoOfPeriods, FromPeriod, ToPeriod) VALUES (@table, @day, @subject, @section, @batch, @count, @from, @to)",
                    "@table", register, "@day", day, "@subject", lab["SubjectId"], "@section", section, "@batch", lab["BatchId"], "@count", lab["NoOfPeriods"], "@from", lab["FromPeriod"], "@to", lab["ToPeriod"]);
            foreach (DataRow elective in electives.Rows)
                Run(con, tx, "INSERT INTO tblElectiveHeld (SubjectId, HeldDate, PeriodNo, SectionId) VALUES (@subject, @day, @period, @section)",
                    "@subject", elective["SubjectId"], "@day", day, "@period", elective["PeriodNo"], "@section", elective["SectionId"]);
            // Only the first row of reference is saved, as the day's held periods.
            SaveRegister(con, tx, register, day, reference.Rows[0], students, courseId, branchId, semesterId, section);
        }

        /// <summary>
        /// For a teacher's attendance of a day (date MM/dd/yyyy): [0] the class's students (StudentId,
        /// RollNo, BatchId), [1] the teacher's subjects in it, [2] what was held (DOAttendance, Period1 ...,
        /// "-" when not held; no row when nothing was), [3] the marks, [4] the lab batches, [5] labs held.
        /// </summary>
        public DataSet GetFacultySubjectsAndStudents(int courseId, int branchId, int semesterId, int section, int employeeId, string date, ref string error)
        {
            DateTime day = ToDate(date);
            // A class without a timetable returns null with error set, before any other query.
            int periods = PeriodCount(courseId, branchId, semesterId, section);
            if (periods == 0)
            {
                error = "Timetable is not set for this class";
                return null;
            }
            string register = RegisterName(courseId, branchId, semesterId, section);
            DataSet read = DBHelper.GetDataSet("SELECT StudentId, RollNo, LabBatch AS BatchId FROM students WHERE " + ClassFilter + " AND SectionId = @section ORDER BY RollNo;"
                + " SELECT DISTINCT s.SubjectId, IF(s.ShortForm = '', s.SubjectCode, s.ShortForm) AS ShortForm, s.SubjectType FROM timetable t JOIN subjects s ON s.SubjectId = t.SubjectId"
                + " WHERE t." + ClassFilter.Replace(" AND ", " AND t.") + " AND t.SectionId = @section AND t.EmployeeId = @emp;"
                + " SELECT Period, Held FROM attendanceheld WHERE TableName = @table AND DOAttendance = @day;"
                + " SELECT a.RollNo, a.Period, a.Status FROM attendance a JOIN students s ON s.RollNo = a.RollNo WHERE s." + ClassFilter.Replace(" AND ", " AND s.")
                + " AND s.SectionId = @section AND a.DOAttendance = @day;"
                + " SELECT DISTINCT LabBatch AS BatchId FROM students WHERE " + ClassFilter + " AND SectionId = @section;"
                + " SELECT FromPeriod, COALESCE(ToPeriod, FromPeriod) AS ToPeriod FROM labsheld WHERE TableName = @table AND DOL = @day",
                ClassArgs(courseId, branchId, semesterId, section, "@emp", employeeId, "@table", register, "@day", day));
            // Held periods are pivoted into one row, with "-" for periods not held. When nothing
            // was held that day, the table has no row.
            DataTable held = Pivot(read.Tables[2], null, "Held", periods, "-");
            // DOAttendance is added as column 0, in the layout SaveRegister expects (date first,
            // then periods). It stays empty here.
            held.Columns.Add("DOAttendance").SetOrdinal(0);
            // The result's tables are, in order: students, the teacher's subjects, held, marks per
            // RollNo ("N" for gaps), lab batches, and labs held.
            return Tables(read, read.Tables[0], read.Tables[1], held, Pivot(read.Tables[3], "RollNo", "Status", periods, "N"), read.Tables[4], read.Tables[5]);
        }

        /// <summary>
        /// Stores the periods a teacher took (date MM/dd/yyyy): periods, subjects (short forms), their
        /// ids, types (L a lab) and batches (100 all) are comma lists, one item per period, and
        /// statuses[i] the comma list of the students' marks (rollNos order) in period i.
        /// </summary>
        public string SaveAttendanceByFaculty(int courseId, int branchId, int semesterId, int section, string date, string periods, string subjects,
            string rollNos, string[] statuses, string studentIds, string subjectTypes, string batches, string subjectIds,
            string[] electiveSubjects, string[] electiveSerialNos, string[] electiveStudentIds, string[] electiveStatuses, string[] electivePeriods, string[] electiveSubjectTypes)
        {
            DateTime day = ToDate(date);
            string register = RegisterName(courseId, branchId, semesterId, section);
            // Trim(',') drops leading and trailing commas, so "1,2," gives two items. The lists
            // are read by position i, so each needs an entry for every period.
            string[] periodList = periods.Trim(',').Split(','), subjectList = subjects.Trim(',').Split(','), idList = subjectIds.Trim(',').Split(',');
            string[] typeList = subjectTypes.Trim(',').Split(','), batchList = batches.Trim(',').Split(','), rolls = rollNos.Trim(',').Split(',');
            DataTable reference = new DataTable();
            reference.Columns.Add("DOAttendance");
            DataTable marks = new DataTable();
            marks.Columns.Add("RollNo");
            foreach (string roll in rolls)
                marks.Rows.Add(roll);
            // The reference table has a single row: the day, then one column per period added in
            // the loop.
            DataRow held = reference.Rows.Add(day);
            DataTable labs = new DataTable();
            foreach (string column in new[] { "SubjectId", "BatchId", "NoOfPeriods", "FromPeriod", "ToPeriod" })
                labs.Columns.Add(column);
            for (int i = 0; i < periodList.Length; i++)
            {
                // Each period is checked separately, so periods can be added to a day that already
                // has others, but not entered twice. Returning here stores nothing from this call.
                if (DBHelper.GetTable("SELECT 1 FROM attendanceheld WHERE TableName = @table AND DOAttendance = @day AND Period = @period",
                    "@table", register, "@day", day, "@period", periodList[i]).Rows.Count > 0)
                    return "Attendance of period " + periodList[i] + " is already entered";
                string column = "Period" + periodList[i];
                reference.Columns.Add(column);
                marks.Columns.Add(column);
                bool lab = typeList[i] == "L";
                // A lab period is stored as "-Lab-", so SaveRegister finds each student's lab
                // through the lab rows added here, each one period long with FromPeriod equal to
                // ToPeriod.
                held[column] = lab ? "-Lab-" : subjectList[i];
                if (lab)
                    labs.Rows.Add(idList[i], batchList[i], 1, periodList[i], periodList[i]);
                string[] studentMarks = statuses[i].Trim(',').Split(',');
                // Marks are matched to roll numbers by position, and anything past the shorter
                // list is ignored. "N" becomes blank, which SaveRegister skips.
                for (int s = 0; s < rolls.Length && s < studentMarks.Length; s++)
                    marks.Rows[s][column] = studentMarks[s] == "N" ? "" : studentMarks[s];
            }
            // The day is saved through SaveDay in one transaction, with an electives table that
            // has no rows.
            InTransaction((con, tx) => SaveDay(con, tx, register, day, marks, reference, labs, new DataTable(), courseId, branchId, semesterId, section));
            return "Attendance saved successfully";
        }
    }
}
