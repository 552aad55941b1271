using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace NsCAPDAL
{
    /// <summary>Leaves, their cancellation and substitute requests.</summary>
    public partial class CAPAdminDAL
    {
        const string LeaveDates = "DATE_FORMAT(l.FromDate, '%d/%m/%Y') AS FromDate, DATE_FORMAT(l.ToDate, '%d/%m/%Y') AS ToDate";

        /// <summary>
        /// An employee's leaves of one type this year: all ("a"), approved ("g"), pending ("p") or
        /// declined ("d"); cstatus is the HOD's status. approver: 'H', the HOD decides first.
        /// </summary>
        public DataTable getLeaveDetails(int employeeId, int leaveId, string type, ref char approver)
        {
            approver = 'H';
            string status = type == "g" ? "A" : type == "p" ? "P" : type == "d" ? "D" : "";
            return DBHelper.GetTable("SELECT l.SlNo AS slno, " + LeaveDates + ", l.NoOfDays AS NoofDays, l.HODRemarks, l.PrincipalRemarks, l.Status AS status, l.HODStatus AS cstatus"
                + " FROM staffleaves l WHERE l.EmployeeId = @emp AND l.LeaveId = @leave AND YEAR(l.FromDate) = @year AND (@status = '' OR l.Status = @status) ORDER BY l.FromDate",
                "@emp", employeeId, "@leave", leaveId, "@year", General.ConvertUTCTimeToIndianTime().Year, "@status", status);
        }

        /// <summary>
        /// The timetable periods an employee has on the days of a leave (dates MM/dd/yyyy; halfDay 'M'
        /// periods 1 to 4, 'A' from 5, else all): selectionid, ldate, course, branch, semester, section, period, subject.
        /// </summary>
        public DataTable GetEmployeeWorkOrder(int employeeId, string fromDate, string toDate, char halfDay, ref string message)
        {
            DateTime from, to;
            if (!DateTime.TryParseExact(fromDate, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out from)
                || !DateTime.TryParseExact(toDate, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out to))
            {
                message = "Please enter valid dates";
                return null;
            }
            DataTable periods = DBHelper.GetTable("SELECT t.TimeTableId AS selectionid, t.DayId, c.CourseName AS coursename, s.SemesterName AS semestername, b.BranchName AS branchcode,"
                + " t.SectionId AS sectionname, t.Period AS period, sub.SubjectCode AS subjectcode, t.CourseId AS courseid, t.BranchId AS branchid, t.SemesterId AS semesterid"
                + " FROM timetable t JOIN courses c ON c.CourseId = t.CourseId JOIN semesters s ON s.SemesterId = t.SemesterId"
                + " LEFT JOIN branches b ON b.BranchId = t.BranchId JOIN subjects sub ON sub.SubjectId = t.SubjectId"
                + " WHERE t.EmployeeId = @emp AND (@half NOT IN ('M', 'A') OR (@half = 'M' AND t.Period <= 4) OR (@half = 'A' AND t.Period > 4)) ORDER BY t.DayId, t.Period",
                "@emp", employeeId, "@half", halfDay.ToString());
            DataTable workOrder = periods.Clone();
            workOrder.Columns.Add("ldate");
            for (DateTime day = from; day <= to; day = day.AddDays(1))
            {
                foreach (DataRow dr in periods.Select("DayId = " + (int)day.DayOfWeek, "period"))
                {
                    workOrder.ImportRow(dr);
                    workOrder.Rows[workOrder.Rows.Count - 1]["ldate"] = day.ToString("dd/MM/yyyy");
                }
            }
            return workOrder;
        }

        /// <summary>[0] the faculty who teach the class (employeeid, employeename), [1] its subjects.</summary>
        public DataSet GetAssignedFaculty(int courseId, int branchId, int semesterId, int section)
        {
            return DBHelper.GetDataSet("SELECT DISTINCT e.EmployeeId AS employeeid, e.EmployeeName AS employeename FROM timetable t JOIN employees e ON e.EmployeeId = t.EmployeeId"
                + " WHERE t." + ClassFilter.Replace(" AND ", " AND t.") + " AND t.SectionId = @section;"
                + " SELECT SubjectId, SubjectCode, SubjectName FROM subjects WHERE " + ClassFilter,
                ClassArgs(courseId, branchId, semesterId, section));
        }

        /// <summary>
        /// Cancels leaves (by 'S' the employee, 'A' an administrator, 'U' a user), only the employee's
        /// own when employeeId is above 0; returns the message to show.
        /// </summary>
        public string CancelApprovedLeave(int[] slNos, char cancelledBy, int employeeId = 0)
        {
            if (slNos == null || slNos.Length == 0)
                return "Please select the leaves to cancel";
            List<object> parameters = new List<object> { "@by", cancelledBy.ToString(), "@emp", employeeId };
            string ids = DBHelper.InList(parameters, slNos);
            int count = DBHelper.Execute("UPDATE staffleaves SET Status = 'C', CancelledBy = @by WHERE SlNo IN (" + ids + ") AND (@emp <= 0 OR EmployeeId = @emp)", parameters.ToArray());
            return count + " leave(s) cancelled";
        }

        /// <summary>Cancels the leaves whose numbers are given as "1,2,3".</summary>
        public string cancelApprovedLeaves(string slNos)
        {
            return CancelApprovedLeave(slNos == "" ? new int[0] : Array.ConvertAll(slNos.Split(','), int.Parse), 'U');
        }

        /// <summary>The approved leaves of the employee with this code; message tells of an unknown code.</summary>
        public DataTable ShowApprovedLeaves(string employeeCode, int userId, out string message)
        {
            message = "";
            if (DBHelper.GetTable("SELECT EmployeeId FROM employees WHERE EmployeeCode = @code", "@code", employeeCode).Rows.Count == 0)
            {
                message = "Invalid employee code";
                return null;
            }
            return DBHelper.GetTable("SELECT l.SlNo AS slno, e.EmployeeName AS employeename, d.DepartmentName AS departmentname, e.Designation AS designation, t.LeaveType, "
                + LeaveDates + ", l.NoOfDays AS noofdays FROM staffleaves l JOIN employees e ON e.EmployeeId = l.EmployeeId"
                + " JOIN departments d ON d.DepartmentId = e.DepartmentId JOIN leavetypes t ON t.LeaveId = l.LeaveId"
                + " WHERE e.EmployeeCode = @code AND l.Status = 'A' ORDER BY l.FromDate", "@code", employeeCode);
        }

        const string SubstituteColumns = "SELECT s.ID, DATE_FORMAT(s.RDate, '%d/%m/%Y') AS RDate, DATE_FORMAT(s.RDate, '%d/%m/%Y') AS RequestDate, s.Period, s.PSID,"
            + " e.EmployeeName, d.DepartmentName, c.CourseName, c.CourseName AS Course, COALESCE(b.BranchName, '') AS Branch, sem.SemesterName, sem.SemesterName AS Semester,"
            + " t.SectionId AS SectionName, t.SubjectId, sub.SubjectName, pe.EmployeeName AS ProposedFaculty, pd.DepartmentName AS ProposedFacultyDepartment, pd.DepartmentName AS Department,"
            + " COALESCE(ps.SubjectName, '') AS ProposedSubject, IF(s.AStatus, 'Yes', 'No') AS AStatus,"
            + " IF(s.HODApproval, 'Approved', 'Pending') AS ApprovalByHOD, IF(s.PrincipalApproval, 'Approved', 'Pending') AS ApprovalByPrincipal"
            + " FROM substitutes s JOIN staffleaves l ON l.SlNo = s.LeaveSlNo JOIN timetable t ON t.TimeTableId = s.SelectionID"
            + " JOIN employees e ON e.EmployeeId = s.EID JOIN departments d ON d.DepartmentId = e.DepartmentId"
            + " JOIN employees pe ON pe.EmployeeId = s.PEID JOIN departments pd ON pd.DepartmentId = pe.DepartmentId"
            + " JOIN courses c ON c.CourseId = t.CourseId LEFT JOIN branches b ON b.BranchId = t.BranchId JOIN semesters sem ON sem.SemesterId = t.SemesterId"
            + " JOIN subjects sub ON sub.SubjectId = t.SubjectId LEFT JOIN subjects ps ON ps.SubjectId = s.PSID"
            + " WHERE l.Status <> 'C'";

        /// <summary>Substitute requests sent to an employee.</summary>
        public DataTable showSubstituteRequests(int employeeId)
        {
            return DBHelper.GetTable(SubstituteColumns + " AND s.PEID = @emp ORDER BY s.RDate, s.Period", "@emp", employeeId);
        }

        /// <summary>
        /// [0] the user's LevelName and DepartmentId; [1] the substitute requests between the dates
        /// (dd/MM/yyyy) that the user may see: a faculty member's own, a HOD's department's (staffId
        /// picks one), anyone's for others (deptId and staffId narrow them when above 0).
        /// </summary>
        public DataSet showSubstituteRequests(int employeeId, string fromDate, string toDate, int deptId, int staffId)
        {
            const string accessSql = "SELECT v.LevelName, e.DepartmentId FROM employees e JOIN levels v ON v.LevelId = e.LevelId WHERE e.EmployeeId = @emp";
            string level = DBHelper.GetTable(accessSql, "@emp", employeeId).Rows[0]["LevelName"].ToString().ToLower();
            string filter = level == "faculty" ? " AND s.EID = @emp"
                : level == "hod" ? " AND e.DepartmentId = (SELECT DepartmentId FROM employees WHERE EmployeeId = @emp) AND (@staff <= 0 OR s.EID = @staff)"
                : " AND (@dept <= 0 OR e.DepartmentId = @dept) AND (@staff <= 0 OR s.EID = @staff)";
            return DBHelper.GetDataSet(accessSql + "; " + SubstituteColumns + filter + " AND s.RDate BETWEEN @from AND @to ORDER BY s.RDate, s.Period",
                "@emp", employeeId, "@dept", deptId, "@staff", staffId,
                "@from", DBHelper.IndianDate(fromDate),
                "@to", DBHelper.IndianDate(toDate));
        }

        /// <summary>The subjects of the class that the subject belongs to.</summary>
        public DataTable getSubjects(int subjectId)
        {
            return DBHelper.GetTable("SELECT s.SubjectId, s.SubjectName FROM subjects s JOIN subjects o ON o.CourseId = s.CourseId AND o.BranchId = s.BranchId AND o.SemesterId = s.SemesterId"
                + " WHERE o.SubjectId = @subject ORDER BY s.SubjectName", "@subject", subjectId);
        }

        /// <summary>The substitute accepts a request sent to him, holding the given subject.</summary>
        public string acceptRequest(int id, int subjectId, int employeeId)
        {
            if (subjectId <= 0)
                return "Please select the subject";
            if (DBHelper.Execute("UPDATE substitutes SET AStatus = 1, PSID = @subject WHERE ID = @id AND PEID = @emp", "@subject", subjectId, "@id", id, "@emp", employeeId) == 0)
                return "Sorry. This request was not sent to you.";
            return "Request accepted";
        }

        public DataTable showDepartments()
        {
            return DBHelper.GetTable("SELECT DepartmentId, DepartmentName FROM departments ORDER BY DepartmentId");
        }

        /// <summary>Teaching staff of a department (EID, EmployeeName).</summary>
        public DataTable showDeptStaff(int deptId)
        {
            return DBHelper.GetTable("SELECT EmployeeId AS EID, EmployeeName FROM employees WHERE DepartmentId = @dept AND StaffType = 'T' ORDER BY EmployeeName", "@dept", deptId);
        }

        /// <summary>Teaching staff of a department, or of all when deptId is not above 0.</summary>
        public DataTable showAllStaff(int deptId)
        {
            return DBHelper.GetTable("SELECT EmployeeId AS EID, EmployeeName FROM employees WHERE StaffType = 'T' AND (@dept <= 0 OR DepartmentId = @dept) ORDER BY EmployeeName", "@dept", deptId);
        }
    }
}
