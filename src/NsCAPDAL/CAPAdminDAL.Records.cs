/*
 * Gives the staff pages parameterised reads and writes, through DBHelper, for departments, faculty
 * and student achievements, disciplinary complaints, screen permissions, branches with their
 * semesters, industrial tours and project review reports. Write methods take dates as page strings
 * that PageDate parses month first, and they report their outcome as a message string. Read
 * methods return dates already formatted as day/month/year text. Insert-or-update methods insert
 * when serialNo is 0 and update otherwise. PersonSql is shared by the complaint lookup and the
 * complaint insert, so both resolve a roll number or employee code the same way.
 */
using System;
using System.Data;
using System.Globalization;

namespace NsCAPDAL
{
    /// <summary>Records kept by staff: achievements, disciplinary actions, industrial tours, project reviews.</summary>
    public partial class CAPAdminDAL
    {
        /// <summary>
        /// Parses with the invariant culture, so the slash is literal. Month and day may have one
        /// or two digits and the year needs four. Any other shape throws FormatException, and no
        /// method in this file catches it, so it reaches the caller before anything is written.
        /// </summary>
        static DateTime PageDate(string date)
        {
            return DateTime.ParseExact(date, "M/d/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>All departments, or the one with departmentId when it is above 0.</summary>
        public DataTable GetDepartments(int departmentId)
        {
            // A departmentId of 0 or below makes the first test true for every row, so all
            // departments come back sorted by name.
            return DBHelper.GetTable("SELECT DepartmentId, DepartmentName FROM departments WHERE @dept <= 0 OR DepartmentId = @dept ORDER BY DepartmentName", "@dept", departmentId);
        }

        public string InsertUpdateFacultyAchievement(int serialNo, int employeeId, string description, string date)
        {
            if (serialNo == 0)
            {
                DBHelper.Execute("INSERT INTO facultyachievements (EmployeeId, AchievementDescription, AchieveDate) VALUES (@emp, @desc, @date)",
                    "@emp", employeeId, "@desc", description, "@date", PageDate(date));
                return "Achievement saved successfully";
            }
            // The update matches both SerialNo and EmployeeId, so a serial that belongs to another
            // employee changes no row and gets the sorry message.
            if (DBHelper.Execute("UPDATE facultyachievements SET AchievementDescription = @desc, AchieveDate = @date WHERE SerialNo = @serial AND EmployeeId = @emp",
                "@desc", description, "@date", PageDate(date), "@serial", serialNo, "@emp", employeeId) == 0)
                return "Sorry, the achievement could not be updated";
            return "Achievement updated successfully";
        }

        public DataTable GetFacultyAchievements(int employeeId)
        {
            // The date comes back as dd/mm/yyyy text under the lower-case alias achievedate. Rows
            // are still ordered by the stored date, with SerialNo breaking ties.
            return DBHelper.GetTable("SELECT SerialNo, AchievementDescription, DATE_FORMAT(AchieveDate, '%d/%m/%Y') AS achievedate FROM facultyachievements WHERE EmployeeId = @emp ORDER BY AchieveDate, SerialNo",
                "@emp", employeeId);
        }

        /// <summary>Deletes an achievement, only the employee's own when employeeId is above 0.</summary>
        public string DeleteFacultyAchievement(int serialNo, int employeeId)
        {
            // With employeeId 0 or below the first test is true, so any achievement with this
            // serial is removed. A positive id limits the delete to that employee's own row.
            if (DBHelper.Execute("DELETE FROM facultyachievements WHERE SerialNo = @serial AND (@emp <= 0 OR EmployeeId = @emp)", "@serial", serialNo, "@emp", employeeId) == 0)
                return "Sorry, the achievement could not be deleted";
            return "Achievement deleted successfully";
        }

        public string InsertUpdateStudentAchievement(int serialNo, string rollNo, string date, string remarks)
        {
            // The roll number is resolved first, so an unknown roll returns a message and writes
            // nothing.
            DataTable student = DBHelper.GetTable("SELECT StudentId FROM students WHERE RollNo = @roll", "@roll", rollNo);
            if (student.Rows.Count == 0)
                return "Invalid roll number";
            if (serialNo == 0)
            {
                DBHelper.Execute("INSERT INTO studentachievements (StudentId, DOA, Remarks) VALUES (@student, @date, @remarks)",
                    "@student", student.Rows[0]["StudentId"], "@date", PageDate(date), "@remarks", remarks);
                return "Achievement saved successfully";
            }
            // The row is matched by SerialNo alone. The roll number only has to exist and is not
            // compared with the achievement's student.
            DBHelper.Execute("UPDATE studentachievements SET DOA = @date, Remarks = @remarks WHERE SerialNo = @serial", "@date", PageDate(date), "@remarks", remarks, "@serial", serialNo);
            return "Achievement updated successfully";
        }

        /// <summary>A student's achievements (SerialNo, DOA as dd/MM/yyyy, Remarks); message tells of an unknown roll number.</summary>
        public DataTable getStudentAchievements(string rollNo, ref string message)
        {
            // message is set only for an unknown roll, and the method then returns null, so
            // callers must check for null before reading rows.
            if (DBHelper.GetTable("SELECT StudentId FROM students WHERE RollNo = @roll", "@roll", rollNo).Rows.Count == 0)
            {
                message = "Invalid roll number";
                return null;
            }
            // Joins on RollNo again rather than reusing the StudentId found above.
            return DBHelper.GetTable("SELECT a.SerialNo, DATE_FORMAT(a.DOA, '%d/%m/%Y') AS DOA, a.Remarks FROM studentachievements a JOIN students s ON s.StudentId = a.StudentId"
                + " WHERE s.RollNo = @roll ORDER BY a.DOA, a.SerialNo", "@roll", rollNo);
        }

        public string deleteStudentAchievement(int serialNo)
        {
            DBHelper.Execute("DELETE FROM studentachievements WHERE SerialNo = @serial", "@serial", serialNo);
            return "Achievement deleted successfully";
        }

        const string PersonSql = "SELECT StudentId AS PersonId, StudentName AS Name FROM students WHERE @student = 1 AND RollNo = @code"
            + " UNION ALL SELECT EmployeeId, EmployeeName FROM employees WHERE @student = 0 AND EmployeeCode = @code";

        /// <summary>[0] the student (by roll number) or employee (by code): PersonId, Name; [1] the complaints against them.</summary>
        public DataSet GetDesciplainaryActions(bool isStudent, string code)
        {
            // Returns two result sets. The second embeds PersonSql as a subquery, and LIMIT 1
            // takes one PersonId from it. When no person matches, the subquery yields NULL, the
            // equality is never true, and both tables come back empty. An empty table [0] is how
            // the caller can tell the code is unknown.
            return DBHelper.GetDataSet(PersonSql + "; SELECT d.ComplaintId, DATE_FORMAT(d.ComplaintDate, '%d/%m/%Y') AS ComplaintDate, d.Complainant, d.Complaint, d.ActionTaken"
                + " FROM disciplinaryactions d WHERE d.IsStudent = @student AND d.PersonId = (SELECT PersonId FROM (" + PersonSql + ") p LIMIT 1) ORDER BY d.ComplaintDate, d.ComplaintId",
                "@student", isStudent, "@code", code);
        }

        /// <summary>Records a complaint (date MM/dd/yyyy); returns its id, or the error.</summary>
        public string InsertDesciplinaryAction(string complaint, string date, string complainant, string code, bool isStudent)
        {
            DataTable person = DBHelper.GetTable(PersonSql, "@student", isStudent, "@code", code);
            if (person.Rows.Count == 0)
                return "Wrong " + (isStudent ? "Roll number" : "Employee Code") + " entered";
            // The insert and LAST_INSERT_ID run in one batch, and the first cell of the result is
            // returned as text, for example "42". The caller tells success from failure by whether
            // the string is a number or the "Wrong ..." message.
            return DBHelper.GetTable("INSERT INTO disciplinaryactions (IsStudent, PersonId, ComplaintDate, Complainant, Complaint) VALUES (@student, @person, @date, @by, @complaint); SELECT LAST_INSERT_ID();",
                "@student", isStudent, "@person", person.Rows[0]["PersonId"], "@date", PageDate(date), "@by", complainant, "@complaint", complaint).Rows[0][0].ToString();
        }

        public string UpdateDesciplinaryAction(int complaintId, string actionTaken)
        {
            // ActionTaken is left unset by the insert and filled in here later, matched by
            // ComplaintId.
            DBHelper.Execute("UPDATE disciplinaryactions SET ActionTaken = @action WHERE ComplaintId = @id", "@action", actionTaken, "@id", complaintId);
            return "Action saved successfully";
        }

        public string DeleteDesciplinaryAction(int complaintId)
        {
            DBHelper.Execute("DELETE FROM disciplinaryactions WHERE ComplaintId = @id", "@id", complaintId);
            return "Complaint removed successfully";
        }

        public DataTable GetUserPermissions(int userId, int screenId)
        {
            // Returns an empty table when the user has no permission row for the screen.
            return DBHelper.GetTable("SELECT AllowRead, AllowNew, AllowEdit, AllowDelete, AllowAll FROM userpermissions WHERE UserId = @user AND ScreenId = @screen", "@user", userId, "@screen", screenId);
        }

        /// <summary>[0] the branches of a department with their courses, [1] the semesters of those courses.</summary>
        public DataSet GetBranchesByDepartment(int departmentId)
        {
            // Both queries use @dept. The second lists the semesters of every course that has a
            // branch in the department, linked to table [0] through courseid. The lower-case
            // aliases are the names callers read.
            return DBHelper.GetDataSet("SELECT b.BranchId AS branchid, b.BranchName AS branchname, c.CourseId AS courseid, c.CourseName AS coursename"
                + " FROM branches b JOIN courses c ON c.CourseId = b.CourseId WHERE b.DepartmentId = @dept ORDER BY c.CourseName, b.BranchName;"
                + " SELECT s.CourseId AS courseid, s.SemesterId AS semesterid, s.SemesterName AS semestername FROM semesters s"
                + " WHERE s.CourseId IN (SELECT CourseId FROM branches WHERE DepartmentId = @dept) ORDER BY s.SemesterId", "@dept", departmentId);
        }

        public DataTable GetIndustrailTours(int departmentId)
        {
            // Inner joins drop any tour whose branch, course or semester row is missing.
            // semesterid and branchid are returned so a row can be edited and sent back.
            return DBHelper.GetTable("SELECT t.SerialNo AS serialno, c.CourseName AS coursename, s.SemesterName AS semestername, b.BranchName AS branch, t.IndustryName AS industryname,"
                + " t.PlaceName AS placename, DATE_FORMAT(t.StartDate, '%d/%m/%Y') AS sdate, t.NoOfDays AS noofdays, t.SemesterId AS semesterid, t.BranchId AS branchid, t.Organizer AS organizer"
                + " FROM industrialtours t JOIN branches b ON b.BranchId = t.BranchId JOIN courses c ON c.CourseId = b.CourseId JOIN semesters s ON s.SemesterId = t.SemesterId"
                + " WHERE t.DepartmentId = @dept ORDER BY t.StartDate", "@dept", departmentId);
        }

        public string InsertUpdateIndustrailTour(int serialNo, int departmentId, string industryName, string place, int semesterId, int branchId, string startDate, int noOfDays, int organizer)
        {
            if (serialNo == 0)
            {
                DBHelper.Execute("INSERT INTO industrialtours (DepartmentId, IndustryName, PlaceName, SemesterId, BranchId, StartDate, NoOfDays, Organizer) VALUES (@dept, @industry, @place, @sem, @branch, @date, @days, @org)",
                    "@dept", departmentId, "@industry", industryName, "@place", place, "@sem", semesterId, "@branch", branchId, "@date", PageDate(startDate), "@days", noOfDays, "@org", organizer);
                return "Tour saved successfully";
            }
            // The update is matched by SerialNo only. departmentId is used only when inserting.
            DBHelper.Execute("UPDATE industrialtours SET IndustryName = @industry, PlaceName = @place, SemesterId = @sem, BranchId = @branch, StartDate = @date, NoOfDays = @days, Organizer = @org WHERE SerialNo = @serial",
                "@industry", industryName, "@place", place, "@sem", semesterId, "@branch", branchId, "@date", PageDate(startDate), "@days", noOfDays, "@org", organizer, "@serial", serialNo);
            return "Tour updated successfully";
        }

        /// <summary>Deletes a tour of the department.</summary>
        public string DeleteIndustrailTour(int serialNo, int departmentId)
        {
            // Including the department in the WHERE means a tour of another department is not
            // deleted, and the sorry message is returned instead.
            if (DBHelper.Execute("DELETE FROM industrialtours WHERE SerialNo = @serial AND DepartmentId = @dept", "@serial", serialNo, "@dept", departmentId) == 0)
                return "Sorry, the tour could not be deleted";
            return "Tour deleted successfully";
        }

        /// <summary>
        /// [0] the project, [1] its members, [2] its reviews (ReviewId, EmployeeId, Name, Activity,
        /// ProjectLink, DocumentLink, PostedOn, Remarks), one review only when reviewId is above 0.
        /// </summary>
        public DataSet GetProjectReviewReport(int reviewId, int projectId)
        {
            // Returns three result sets keyed by @project. ProjectLink is built from the project
            // id, guide id and extension: project 12, guide 5 and ".pdf" give
            // "../ProjectReviews/Project_12_5.pdf", and an empty extension gives an empty link.
            // Activity turns 40 into "40% complete". A reviewId of 0 or below returns every review
            // of the project.
            return DBHelper.GetDataSet("SELECT ProjectId, ProjectName, GuideId FROM projects WHERE ProjectId = @project;"
                + " SELECT s.RollNo, s.StudentName FROM projectmembers m JOIN students s ON s.StudentId = m.StudentId WHERE m.ProjectId = @project;"
                + " SELECT r.ReviewId, r.EmployeeId, e.EmployeeName AS Name, CONCAT(r.PercentageCompletion, '% complete') AS Activity,"
                + " IF(p.FileExtension = '', '', CONCAT('../ProjectReviews/Project_', p.ProjectId, '_', p.GuideId, p.FileExtension)) AS ProjectLink, '' AS DocumentLink,"
                + " DATE_FORMAT(r.DOR, '%d/%m/%Y') AS PostedOn, r.Remarks FROM projectreviews r JOIN projects p ON p.ProjectId = r.ProjectId JOIN employees e ON e.EmployeeId = r.EmployeeId"
                + " WHERE r.ProjectId = @project AND (@review <= 0 OR r.ReviewId = @review) ORDER BY r.DOR, r.ReviewId", "@project", projectId, "@review", reviewId);
        }
    }
}
