using System;
using System.Data;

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
    }
}
