using System.Data;
using NsCAPDAL;

namespace NsStudents
{
    /// <summary>Reports on students' work.</summary>
    public class clsReport
    {
        /// <summary>[0] the projects guided in a department (SNo, ProjectId, Title, ProjectMembers, Members), only those with reviews when reviewedOnly.</summary>
        public DataSet GetProjectReport(int departmentId, bool reviewedOnly)
        {
            return DBHelper.GetDataSet("SELECT ROW_NUMBER() OVER (ORDER BY p.ProjectName) AS SNo, p.ProjectId, p.ProjectName AS Title,"
                + " COALESCE(GROUP_CONCAT(s.StudentName ORDER BY s.RollNo SEPARATOR ', '), '') AS ProjectMembers, COALESCE(GROUP_CONCAT(s.RollNo ORDER BY s.RollNo), '') AS Members"
                + " FROM projects p JOIN employees g ON g.EmployeeId = p.GuideId LEFT JOIN projectmembers m ON m.ProjectId = p.ProjectId LEFT JOIN students s ON s.StudentId = m.StudentId"
                + " WHERE g.DepartmentId = @dept AND (@reviewed = 0 OR EXISTS (SELECT 1 FROM projectreviews r WHERE r.ProjectId = p.ProjectId))"
                + " GROUP BY p.ProjectId, p.ProjectName ORDER BY p.ProjectName", "@dept", departmentId, "@reviewed", reviewedOnly);
        }
    }
}
