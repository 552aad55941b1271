using System;
using System.Collections.Generic;
using System.Data;

namespace NsCAPDAL
{
    /// <summary>Certificates and letters of students, uploaded resources, parents' addresses.</summary>
    public partial class CAPAdminDAL
    {
        /// <summary>Runs a statement that a page builds itself on the site's connection, with its parameters as name, value pairs.</summary>
        public int ExecuteNonQuery(string sql, params object[] parameters)
        {
            return DBHelper.Execute(sql, parameters);
        }

        const string StudentClassSql = " FROM students s JOIN courses c ON c.CourseId = s.CourseId JOIN semesters sem ON sem.SemesterId = s.SemesterId"
            + " LEFT JOIN courseyears y ON y.YearId = sem.YearId LEFT JOIN branches b ON b.BranchId = s.BranchId";

        /// <summary>
        /// [0] the fees (FeeName, Amount, YearId) of the student's year (of every year of the course
        /// without currentYearOnly), [1] the student (studentid, StudentName, Course, Semester,
        /// Branch), [2] the course's years (YearId, YearName).
        /// </summary>
        public DataSet GetStudentFees(string rollNo, bool currentYearOnly)
        {
            return DBHelper.GetDataSet("SELECT f.FeeName, f.Amount, f.YearId FROM fees f JOIN students s ON s.CourseId = f.CourseId JOIN semesters sem ON sem.SemesterId = s.SemesterId"
                + " WHERE s.RollNo = @roll AND (@current = 0 OR f.YearId = sem.YearId) ORDER BY f.YearId, f.FeeName;"
                + " SELECT s.StudentId AS studentid, s.StudentName, c.CourseName AS Course, sem.SemesterName AS Semester, COALESCE(b.BranchName, '') AS Branch" + StudentClassSql
                + " WHERE s.RollNo = @roll;"
                + " SELECT y.YearId, y.YearName FROM courseyears y JOIN students s ON s.CourseId = y.CourseId WHERE s.RollNo = @roll ORDER BY y.YearId",
                "@roll", rollNo, "@current", currentYearOnly);
        }

        /// <summary>
        /// The students of the roll numbers ("R1,R2,"): [0] studentid, StudentName, FatherName, Course,
        /// Branch, YearName, Gender, Batch; [1] the certificates of the type issued to them (rollno,
        /// studentname, issueddates, usernames).
        /// </summary>
        public DataSet GetStudentsByRolenos(string rollNos, string certificateType)
        {
            List<object> parameters = new List<object> { "@type", certificateType };
            string rolls = DBHelper.InList(parameters, Array.FindAll(rollNos.Split(','), r => r.Trim() != ""));
            return DBHelper.GetDataSet("SELECT s.StudentId AS studentid, s.StudentName, s.FatherName, c.CourseName AS Course, COALESCE(b.BranchName, '') AS Branch,"
                + " COALESCE(y.YearName, '') AS YearName, s.Gender, s.Batch" + StudentClassSql + " WHERE s.RollNo IN (" + rolls + ") ORDER BY s.RollNo;"
                + " SELECT s.RollNo AS rollno, s.StudentName AS studentname, GROUP_CONCAT(DATE_FORMAT(i.IssuedOn, '%d/%m/%Y') ORDER BY i.IssuedOn SEPARATOR ', ') AS issueddates,"
                + " GROUP_CONCAT(COALESCE(e.EmployeeName, '') ORDER BY i.IssuedOn SEPARATOR ', ') AS usernames FROM issuedcertificates i JOIN students s ON s.StudentId = i.StudentId"
                + " LEFT JOIN employees e ON e.EmployeeId = i.IssuedBy WHERE s.RollNo IN (" + rolls + ") AND i.CertificateType = @type GROUP BY s.RollNo, s.StudentName",
                parameters.ToArray());
        }

        /// <summary>A student for the estimation letter: Gender, joinedbatch, studentname, fathername, yearname, course, branch, seattype, noofyears.</summary>
        public DataTable GetStudentsByRolenos(string rollNo)
        {
            return DBHelper.GetTable("SELECT s.Gender, COALESCE(s.Batch, 0) AS joinedbatch, s.StudentName AS studentname, s.FatherName AS fathername, COALESCE(y.YearName, '') AS yearname,"
                + " c.CourseName AS course, COALESCE(b.BranchName, '') AS branch, s.SeatType AS seattype, c.NoOfYears AS noofyears" + StudentClassSql + " WHERE s.RollNo = @roll",
                "@roll", rollNo);
        }

        /// <summary>Records certificates issued (studentid, certificatetype, issuedon, issuedby); "" when saved.</summary>
        public string SaveStudentIssuedCertificates(DataTable certificates)
        {
            InTransaction((con, tx) =>
            {
                foreach (DataRow dr in certificates.Rows)
                    Run(con, tx, "INSERT INTO issuedcertificates (StudentId, CertificateType, IssuedOn, IssuedBy) VALUES (@student, @type, @on, @by)",
                        "@student", dr["studentid"], "@type", dr["certificatetype"], "@on", dr["issuedon"], "@by", dr["issuedby"]);
            });
            return "";
        }

        /// <summary>Records an uploaded resource and gives its id (recordId); "" when saved, else the error.</summary>
        public string saveResource(string title, int resourceType, string userId, int courseId, int branchId, string fileExtension, ref int recordId, int semesterId)
        {
            if (title == "")
                return "Please enter the title";
            recordId = Convert.ToInt32(DBHelper.GetTable("INSERT INTO resources (Title, ResourceType, UploadedBy, CourseId, BranchId, SemesterId, FileExtension, UploadedOn)"
                + " VALUES (@title, @type, @user, @course, @branch, @sem, @ext, @now); SELECT LAST_INSERT_ID();",
                "@title", title, "@type", resourceType, "@user", int.Parse(userId), "@course", courseId, "@branch", branchId, "@sem", semesterId, "@ext", fileExtension,
                "@now", General.ConvertUTCTimeToIndianTime()).Rows[0][0]);
            return "";
        }

        /// <summary>The students of a branch and semester (and section when above 0): rollno, StudentName, FatherName, Address.</summary>
        public DataTable GetParentsAddress(int branchId, int semesterId, int section)
        {
            return DBHelper.GetTable("SELECT RollNo AS rollno, StudentName, FatherName, Address FROM students WHERE BranchId = @branch AND SemesterId = @sem AND (@section <= 0 OR SectionId = @section) ORDER BY RollNo",
                "@branch", branchId, "@sem", semesterId, "@section", section);
        }
    }
}
