/*
 * Reads and updates teaching records: the subjects a teacher takes according to the timetable, the
 * units covered each day and the planned date of each unit. For CAPAdminDAL it also builds a
 * class's syllabus coverage report and the work done on one day. All queries run through DBHelper.
 * Several send a batch of statements whose result sets come back as the tables of one DataSet, in
 * statement order. Getsyllabuscoverage lets SQL group and count, then fills its derived columns in
 * C# by walking the parsed date range. The class conditions of the CAPAdminDAL methods come from
 * ClassArgs and ClassFilter.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace NsCAPDAL
{
    /// <summary>Teaching plans and the units covered.</summary>
    public partial class CAPEmpDAL
    {
        /// <summary>
        /// This is the shared select that callers extend with WHERE and ORDER BY. The date comes
        /// twice: as dd/MM/yyyy text for display, and raw as dot for sorting and comparing.
        /// </summary>
        const string UnitsCovered = "SELECT u.SerialNo, DATE_FORMAT(u.DateOfTeach, '%d/%m/%Y') AS DateOfTeach, u.DateOfTeach AS dot, u.Unit, u.NoOfPeriods, u.Topics, u.Remarks FROM tblUnitsCovered u";

        /// <summary>The subjects an employee teaches (Subject; SubjectValue "SubjectId~CourseId~SemesterId~SectionId"); employeeName is set.</summary>
        public DataTable GetEmployeeSubjects(int employeeId, ref string employeeName)
        {
            // The two statements give Tables[0] (the name) and Tables[1] (the subjects). DISTINCT
            // collapses the timetable's one row per period. CHAR(64 + SectionId) turns section 1
            // into 'A' and 2 into 'B'.
            DataSet ds = DBHelper.GetDataSet("SELECT EmployeeName FROM employees WHERE EmployeeId = @emp;"
                + " SELECT DISTINCT CONCAT(s.SubjectName, ' (', c.CourseName, ', ', sem.SemesterName, ', ', CHAR(64 + t.SectionId), ')') AS Subject,"
                + " CONCAT(s.SubjectId, '~', t.CourseId, '~', t.SemesterId, '~', t.SectionId) AS SubjectValue FROM timetable t JOIN subjects s ON s.SubjectId = t.SubjectId"
                + " JOIN courses c ON c.CourseId = t.CourseId JOIN semesters sem ON sem.SemesterId = t.SemesterId WHERE t.EmployeeId = @emp ORDER BY Subject", "@emp", employeeId);
            // employeeName keeps the caller's value when no employee has that id.
            if (ds.Tables[0].Rows.Count > 0)
                employeeName = ds.Tables[0].Rows[0][0].ToString();
            return ds.Tables[1];
        }

        /// <summary>
        /// Gives all units of one subject and section taught by the employee, oldest first. The
        /// three-argument getUnitsCovered returns this same table.
        /// </summary>
        public DataTable GetUnitsCoveredForRemarksEntry(int employeeId, int subjectId, int section)
        {
            return DBHelper.GetTable(UnitsCovered + " WHERE u.EmployeeId = @emp AND u.SubjectId = @subject AND u.SectionId = @section ORDER BY u.DateOfTeach, u.SerialNo",
                "@emp", employeeId, "@subject", subjectId, "@section", section);
        }

        /// <summary>The units covered on one day (dd/MM/yyyy).</summary>
        public DataTable GetUnitsCoveredForRemarksEntry(int employeeId, int subjectId, int section, string date)
        {
            // IndianDate throws a FormatException on text that is not d/M/yyyy. The day's midnight
            // is compared to DateOfTeach for equality.
            return DBHelper.GetTable(UnitsCovered + " WHERE u.EmployeeId = @emp AND u.SubjectId = @subject AND u.SectionId = @section AND u.DateOfTeach = @day ORDER BY u.SerialNo",
                "@emp", employeeId, "@subject", subjectId, "@section", section, "@day", DBHelper.IndianDate(date));
        }

        /// <summary>
        /// Runs the remarks updates that the page builds, one statement after another (it writes them
        /// without separators), with string literals read as written (no backslash escapes).
        /// </summary>
        public string UpdateUnitsCoveredRemarks(string sql)
        {
            using (MySqlConnection con = DBHelper.GetConnection())
            {
                con.Open();
                // Appending NO_BACKSLASH_ESCAPES to the session mode makes a backslash in the
                // remarks literal. The setting holds for this connection, which runs every
                // statement below.
                DBHelper.GetCommand(con, "SET SESSION sql_mode = CONCAT(@@sql_mode, ',NO_BACKSLASH_ESCAPES')").ExecuteNonQuery();
                // The lookahead splits just before each "Update tblUnitsCovered" and keeps that
                // text at the start of each piece, so "Update tblUnitsCovered set ... Update
                // tblUnitsCovered set ..." gives two statements. A match at the very start yields
                // an empty first piece, which the Trim test skips. The match is case-sensitive.
                foreach (string statement in Regex.Split(sql, @"(?=\bUpdate tblUnitsCovered\b)"))
                    if (statement.Trim() != "")
                        DBHelper.GetCommand(con, statement).ExecuteNonQuery();
            }
            // The statements run one by one with no transaction. If one throws, the ones before it
            // stay applied and this message is not returned.
            return "Remarks saved successfully";
        }

        /// <summary>The subjects of a class with the teacher of each (SubjectId, NoOfUnits, SubjectName, EmployeeId, EmployeeName, DepartmentName).</summary>
        public DataTable GetSubjectsAndFaculties(int courseId, int branchId, int semesterId, int section)
        {
            // DISTINCT removes the timetable's per-period repeats. A subject with two teachers
            // still gives two rows.
            return DBHelper.GetTable("SELECT DISTINCT s.SubjectId, s.NoOfUnits, s.SubjectName, e.EmployeeId, e.EmployeeName, d.DepartmentName FROM timetable t"
                + " JOIN subjects s ON s.SubjectId = t.SubjectId JOIN employees e ON e.EmployeeId = t.EmployeeId JOIN departments d ON d.DepartmentId = e.DepartmentId"
                + " WHERE t.CourseId = @course AND t.BranchId = @branch AND t.SemesterId = @sem AND t.SectionId = @section ORDER BY s.SubjectName",
                "@course", courseId, "@branch", branchId, "@sem", semesterId, "@section", section);
        }

        /// <summary>The plan of a subject: UnitId, plandate, ProbableDate (dd/MM/yyyy), CompletedDate (the last day its unit was covered), Remarks.</summary>
        public DataTable getTeachingPlan(int employeeId, int subjectId, int section)
        {
            // CompletedDate is the latest day the same employee covered that unit in that subject
            // and section. It is NULL while the unit has not been covered. plandate stays raw for
            // sorting.
            return DBHelper.GetTable("SELECT p.UnitId, p.PlanDate AS plandate, DATE_FORMAT(p.PlanDate, '%d/%m/%Y') AS ProbableDate,"
                + " (SELECT DATE_FORMAT(MAX(u.DateOfTeach), '%d/%m/%Y') FROM tblUnitsCovered u WHERE u.EmployeeId = p.EmployeeId AND u.SubjectId = p.SubjectId AND u.SectionId = p.SectionId AND u.Unit = p.UnitId) AS CompletedDate,"
                + " p.Remarks FROM teachingplan p WHERE p.EmployeeId = @emp AND p.SubjectId = @subject AND p.SectionId = @section ORDER BY p.PlanDate",
                "@emp", employeeId, "@subject", subjectId, "@section", section);
        }

        public DataTable getUnitsCovered(int employeeId, int subjectId, int section)
        {
            return GetUnitsCoveredForRemarksEntry(employeeId, subjectId, section);
        }

        /// <summary>What every teacher covered on a day (dd/MM/yyyy), with the department (DepartmentId, Branch) and class.</summary>
        public DataTable getUnitsCovered(string date)
        {
            // The semester is the one of the subject, and the department is the one of the
            // teacher.
            return DBHelper.GetTable("SELECT d.DepartmentId, d.DepartmentName AS Branch, e.EmployeeName, sem.SemesterName, u.SectionId, s.SubjectName, u.Unit, u.NoOfPeriods, u.Topics, u.Remarks"
                + " FROM tblUnitsCovered u JOIN employees e ON e.EmployeeId = u.EmployeeId JOIN departments d ON d.DepartmentId = e.DepartmentId"
                + " JOIN subjects s ON s.SubjectId = u.SubjectId JOIN semesters sem ON sem.SemesterId = s.SemesterId WHERE u.DateOfTeach = @day ORDER BY d.DepartmentName, e.EmployeeName",
                "@day", DBHelper.IndianDate(date));
        }
    }

    public partial class CAPAdminDAL
    {
        /// <summary>
        /// The syllabus coverage of the subjects of a class (section 0: every section) between two
        /// dd/MM/yyyy dates: per subject (and lab batch) its teacher, the periods of a week in the
        /// timetable (nopaspertt), those that fell between the dates (cnopasondate), the periods
        /// engaged (nopengaged), the units planned until the end date (noutobecovered), the units
        /// covered (noucovered) and their percentage of the subject's units, and the last remarks.
        /// </summary>
        public DataSet Getsyllabuscoverage(int courseId, int branchId, int semesterId, int section, string fromDate, string toDate)
        {
            // Both dates throw a FormatException unless they are d/M/yyyy.
            DateTime from = DBHelper.IndianDate(fromDate), to = DBHelper.IndianDate(toDate);
            // Gives one row per section, subject, lab batch and teacher. nopaspertt counts that
            // group's timetable rows, and days lists their DayIds, repeating a day that has
            // several periods. uptodate, cnopasondate and ucoveredpercent are placeholders filled
            // below. facultyremarks stays empty. nopengaged counts only periods between the dates,
            // while noucovered counts distinct units from any date up to the end date. hodremarks
            // is the latest non-empty remark up to the end date.
            DataSet ds = DBHelper.GetDataSet("SELECT b.BranchName AS branchname, sem.SemesterName AS semestername, t.SectionId AS section, d.DepartmentName AS deptname,"
                + " s.SubjectId AS subjectid, s.SubjectName AS subjectname, s.SubjectType AS subjecttype, COALESCE(t.BatchId, 0) AS batchid, MIN(e.EmployeeName) AS empname,"
                + " t.EmployeeId, s.NoOfUnits, COUNT(*) AS nopaspertt, GROUP_CONCAT(t.DayId) AS days, CAST('' AS CHAR(20)) AS uptodate, 0 AS cnopasondate,"
                + " (SELECT COALESCE(SUM(u.NoOfPeriods), 0) FROM tblUnitsCovered u WHERE u.SubjectId = s.SubjectId AND u.SectionId = t.SectionId AND u.EmployeeId = t.EmployeeId AND u.DateOfTeach BETWEEN @from AND @to) AS nopengaged,"
                + " (SELECT COUNT(DISTINCT p.UnitId) FROM teachingplan p WHERE p.SubjectId = s.SubjectId AND p.SectionId = t.SectionId AND p.EmployeeId = t.EmployeeId AND p.PlanDate <= @to) AS noutobecovered,"
                + " (SELECT COUNT(DISTINCT u.Unit) FROM tblUnitsCovered u WHERE u.SubjectId = s.SubjectId AND u.SectionId = t.SectionId AND u.EmployeeId = t.EmployeeId AND u.DateOfTeach <= @to) AS noucovered,"
                + " CAST('' AS CHAR(10)) AS ucoveredpercent, '' AS facultyremarks,"
                + " COALESCE((SELECT u.Remarks FROM tblUnitsCovered u WHERE u.SubjectId = s.SubjectId AND u.SectionId = t.SectionId AND u.EmployeeId = t.EmployeeId AND u.Remarks <> ''"
                + " AND u.DateOfTeach <= @to ORDER BY u.DateOfTeach DESC LIMIT 1), '') AS hodremarks"
                + " FROM timetable t JOIN subjects s ON s.SubjectId = t.SubjectId JOIN employees e ON e.EmployeeId = t.EmployeeId JOIN branches b ON b.BranchId = t.BranchId"
                + " JOIN semesters sem ON sem.SemesterId = t.SemesterId JOIN departments d ON d.DepartmentId = b.DepartmentId"
                + " WHERE t.CourseId = @course AND t.BranchId = @branch AND t.SemesterId = @sem AND (@section <= 0 OR t.SectionId = @section)"
                + " GROUP BY b.BranchName, sem.SemesterName, t.SectionId, d.DepartmentName, s.SubjectId, s.SubjectName, s.SubjectType, t.BatchId, t.EmployeeId, s.NoOfUnits ORDER BY s.SubjectName",
                ClassArgs(courseId, branchId, semesterId, section, "@from", from, "@to", to));
            // Cleared so the loop below can write into the placeholder columns.
            foreach (DataColumn column in ds.Tables[0].Columns)
                column.ReadOnly = false;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int allotted = 0;
                string[] days = dr["days"].ToString().Split(',');
                // Walks every day from the start date to the end date, both included. For each day
                // it counts the entries of days equal to that day's DayOfWeek number (Sunday 0 to
                // Saturday 6), so DayId must follow that numbering. For example, days "1,1,3" over
                // a Monday-to-Sunday week gives 2 + 1 = 3.
                for (DateTime day = from; day <= to; day = day.AddDays(1))
                    allotted += Array.FindAll(days, d => d == ((int)day.DayOfWeek).ToString()).Length;
                dr["uptodate"] = toDate;
                dr["cnopasondate"] = allotted;
                int units = Convert.ToInt32(dr["NoOfUnits"]);
                // For example, 3 covered units of 5 give "60.00". A subject with 0 units gives
                // "0.00" instead of dividing by zero.
                dr["ucoveredpercent"] = (units > 0 ? Convert.ToDouble(dr["noucovered"]) * 100 / units : 0).ToString("0.00");
            }
            return ds;
        }

        /// <summary>
        /// A class's day (date dd/MM/yyyy): [0] what was covered (employeename, subjectname, unit,
        /// noofperiods: the periods' numbers, topics, subjectid, subjecttype), [1] absentees (periodno,
        /// rollno, subjectid, batchid), [2] the periods held (periodno, subjectid, batchid, faculty,
        /// subjectname, subjecttype), [3] students (rollno, batchid), [4] students' electives
        /// (electiveid, studentid); coveredPeriods: the periods of the day; totalStudents.
        /// </summary>
        public DataSet GetDayClassWork(string date, int courseId, int branchId, int semesterId, int section, out int coveredPeriods, out int totalStudents)
        {
            DateTime day = DBHelper.IndianDate(date);
            // Taken from PeriodCount, not from the rows read below.
            coveredPeriods = PeriodCount(courseId, branchId, semesterId, section);
            // Prefixes the first column of ClassFilter directly and each later one through the
            // replace, then adds the section, so every condition applies to the students table.
            string s = "st." + ClassFilter.Replace(" AND ", " AND st.") + " AND st.SectionId = @section";
            // Five statements make five tables. batchid is the student's LabBatch only when the
            // held period is marked '-Lab-', and 0 otherwise. @table, from RegisterName, picks
            // this class's attendanceheld rows. The teacher comes from the timetable entry for
            // that weekday (Sunday 0) and period, and is '' when there is none. The elective query
            // has no date condition.
            DataSet ds = DBHelper.GetDataSet("SELECT e.EmployeeName AS employeename, sub.SubjectName AS subjectname, u.Unit AS unit, u.Periods AS noofperiods, u.Topics AS topics,"
                + " u.SubjectId AS subjectid, sub.SubjectType AS subjecttype FROM tblUnitsCovered u JOIN employees e ON e.EmployeeId = u.EmployeeId JOIN subjects sub ON sub.SubjectId = u.SubjectId"
                + " WHERE sub." + ClassFilter.Replace(" AND ", " AND sub.") + " AND u.SectionId = @section AND u.DateOfTeach = @day;"
                + " SELECT a.Period AS periodno, st.RollNo AS rollno, a.SubjectId AS subjectid, IF(h.Held = '-Lab-', st.LabBatch, 0) AS batchid FROM attendance a JOIN students st ON st.RollNo = a.RollNo"
                + " JOIN attendanceheld h ON h.TableName = @table AND h.DOAttendance = a.DOAttendance AND h.Period = a.Period WHERE " + s + " AND a.DOAttendance = @day AND a.Status = 'A';"
                + " SELECT DISTINCT a.Period AS periodno, a.SubjectId AS subjectid, IF(h.Held = '-Lab-', st.LabBatch, 0) AS batchid, COALESCE(e.EmployeeName, '') AS faculty, sub.SubjectName AS subjectname,"
                + " sub.SubjectType AS subjecttype FROM attendance a JOIN students st ON st.RollNo = a.RollNo JOIN subjects sub ON sub.SubjectId = a.SubjectId"
                + " JOIN attendanceheld h ON h.TableName = @table AND h.DOAttendance = a.DOAttendance AND h.Period = a.Period"
                + " LEFT JOIN timetable t ON t.SubjectId = a.SubjectId AND t.SectionId = st.SectionId AND t.DayId = @dayid AND t.Period = a.Period LEFT JOIN employees e ON e.EmployeeId = t.EmployeeId"
                + " WHERE " + s + " AND a.DOAttendance = @day AND a.Status IN ('P', 'A');"
                + " SELECT st.RollNo AS rollno, st.LabBatch AS batchid FROM students st WHERE " + s + ";"
                + " SELECT DISTINCT a.SubjectId AS electiveid, st.StudentId AS studentid FROM attendance a JOIN students st ON st.RollNo = a.RollNo JOIN subjects sub ON sub.SubjectId = a.SubjectId"
                + " WHERE " + s + " AND sub.SubjectType = 'Z'",
                ClassArgs(courseId, branchId, semesterId, section, "@table", RegisterName(courseId, branchId, semesterId, section), "@day", day, "@dayid", (int)day.DayOfWeek));
            // The count of the class's students, from the fourth table.
            totalStudents = ds.Tables[3].Rows.Count;
            return ds;
        }
    }
}
