using System;
using System.Data;
using System.Globalization;

namespace NsCAPDAL
{
    public partial class CAPAdminDAL
    {
        /// <summary>Circulars sent to a department or, when departmentId is 0, to the staff code; null on a database error.</summary>
        public DataTable GetCirculars(string staffId, int departmentId)
        {
            try
            {
                return DBHelper.GetTable("SELECT SerialNo, DATE_FORMAT(CDate, '%d/%m/%Y') AS CDate, Circular_Subject, Circular_Description, CFrom, FileExtension FROM circulars"
                    + " WHERE (@dept <> 0 AND DepartmentId = @dept) OR (@dept = 0 AND StaffCode = @staff) ORDER BY circulars.CDate DESC, SerialNo DESC",
                    "@dept", departmentId, "@staff", staffId);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The staff member, else the student, with this code and password: UserId, UserCode, LevelId, DepartmentId (null for students).</summary>
        public DataTable GetLoginUser(string userCode, string password)
        {
            DataTable dt = DBHelper.GetTable("SELECT EmployeeId AS UserId, EmployeeCode AS UserCode, LevelId, DepartmentId FROM employees WHERE EmployeeCode = @code AND Password = @pwd",
                "@code", userCode, "@pwd", password);
            if (dt.Rows.Count == 0)
                dt = DBHelper.GetTable("SELECT StudentId AS UserId, RollNo AS UserCode, NULL AS LevelId, NULL AS DepartmentId FROM students WHERE RollNo = @code AND Password = @pwd",
                    "@code", userCode, "@pwd", password);
            return dt;
        }

        /// <summary>Courses (CourseID, CourseName): all of them, or with activeOnly those that have a batch in some semester.</summary>
        public DataTableCollection GetCourses(bool activeOnly)
        {
            return DBHelper.GetDataSet("SELECT CourseId AS CourseID, CourseName FROM courses"
                + " WHERE @active = 0 OR CourseId IN (SELECT CourseId FROM semesters WHERE Batch IS NOT NULL) ORDER BY CourseName",
                "@active", activeOnly).Tables;
        }

        public DataSet GetBranchesAndSemestersByCourseId(int courseId)
        {
            return GetBranchesAndSemestersByCourseId(courseId, false);
        }

        /// <summary>
        /// Tables of a course: [0] branches (BranchId, BranchName, Branch), [1] semesters (SemesterId,
        /// SemesterName, Batch: the batch now in it), [2] batches of its students (Batch), and with
        /// withSections [3] sections (CourseId, BranchId, Batch, NoOfSections).
        /// </summary>
        public DataSet GetBranchesAndSemestersByCourseId(int courseId, bool withSections)
        {
            return DBHelper.GetDataSet("SELECT BranchId, BranchName, BranchName AS Branch FROM branches WHERE CourseId = @course ORDER BY BranchName;"
                + " SELECT SemesterId, SemesterName, Batch FROM semesters WHERE CourseId = @course ORDER BY SemesterId;"
                + " SELECT DISTINCT Batch FROM students WHERE CourseId = @course AND Batch IS NOT NULL ORDER BY Batch DESC;"
                + (withSections ? " SELECT CourseId, BranchId, Batch, NoOfSections FROM sections WHERE CourseId = @course;" : ""),
                "@course", courseId);
        }

        /// <summary>Projects (ProjectId, ProjectName) that an employee guides; a database error comes back in message.</summary>
        public DataTable GetProjectsByGuideId(int guideId, out string message)
        {
            message = "";
            try
            {
                return DBHelper.GetTable("SELECT ProjectId, ProjectName, FileExtension FROM projects WHERE GuideId = @guide ORDER BY ProjectName", "@guide", guideId);
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return null;
            }
        }

        /// <summary>Reviews an employee wrote (ReviewId, ProjectId, ProjectName, DOR as dd/MM/yyyy, PercentageCompletion, Remarks).</summary>
        public DataTable GetProjectReviews(int employeeId, out string message)
        {
            message = "";
            try
            {
                return DBHelper.GetTable("SELECT r.ReviewId, r.ProjectId, p.ProjectName, DATE_FORMAT(r.DOR, '%d/%m/%Y') AS DOR, r.PercentageCompletion, r.Remarks"
                    + " FROM projectreviews r JOIN projects p ON p.ProjectId = r.ProjectId WHERE r.EmployeeId = @emp ORDER BY r.DOR, r.ReviewId", "@emp", employeeId);
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return null;
            }
        }

        /// <summary>Adds (mode 'I'), changes ('U') or deletes ('D') a review; date is MM/dd/yyyy. Returns the message to show.</summary>
        public string InsertUpdateDeleteProjectReview(int reviewId, int projectId, int employeeId, string date, int percent, string remarks, char mode)
        {
            try
            {
                DateTime reviewDate = DateTime.ParseExact(date, "MM/dd/yyyy", CultureInfo.InvariantCulture);
                switch (mode)
                {
                    case 'I':
                        DBHelper.Execute("INSERT INTO projectreviews (ProjectId, EmployeeId, DOR, PercentageCompletion, Remarks) VALUES (@project, @emp, @date, @percent, @remarks)",
                            "@project", projectId, "@emp", employeeId, "@date", reviewDate, "@percent", percent, "@remarks", remarks);
                        return "Review saved successfully";
                    case 'U':
                        DBHelper.Execute("UPDATE projectreviews SET ProjectId = @project, DOR = @date, PercentageCompletion = @percent, Remarks = @remarks WHERE ReviewId = @review AND EmployeeId = @emp",
                            "@project", projectId, "@emp", employeeId, "@date", reviewDate, "@percent", percent, "@remarks", remarks, "@review", reviewId);
                        return "Review updated successfully";
                    case 'D':
                        DBHelper.Execute("DELETE FROM projectreviews WHERE ReviewId = @review AND EmployeeId = @emp", "@review", reviewId, "@emp", employeeId);
                        return "Review deleted successfully";
                }
                return "Unknown mode";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
