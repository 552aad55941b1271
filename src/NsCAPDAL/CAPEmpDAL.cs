/*
 * Lists staff, reads each employee's leave totals for the current year, and records a leave
 * application together with its substitute rows. All queries go through DBHelper, with parameters
 * passed as name, value pairs. InsertUpdateStaffLeave first checks the dates, then counts the
 * days, then rejects overlaps with pending or approved leaves. It then inserts the leave and its
 * substitutes in one transaction on a single open connection, so either all of those rows are
 * stored or none.
 */
using System;
using System.Data;
using System.Globalization;
using MySqlConnector;

namespace NsCAPDAL
{
    public partial class CAPEmpDAL
    {
        /// <summary>Staff of a department (0: all) of one staff type ('0': all) (EmployeeId, EmployeeName, EmployeeCode, Designation).</summary>
        public DataTable GetEmployeeList(int departmentId, char staffType)
        {
            // A departmentId of 0 or a staffType of '0' makes its own condition true for every
            // row, so that filter drops out.
            return DBHelper.GetTable("SELECT EmployeeId, EmployeeName, EmployeeCode, Designation FROM employees WHERE (@dept = 0 OR DepartmentId = @dept) AND (@type = '0' OR StaffType = @type) ORDER BY EmployeeName",
                "@dept", departmentId, "@type", staffType.ToString());
        }

        /// <summary>
        /// Per leave type set for the employee, the days of this calendar year (academicYear):
        /// leaveid, LeaveType, checkeligibility, eligible, applied, approved, pending, declined.
        /// </summary>
        public DataTable ShowStaffLeaves(int employeeId, ref int academicYear)
        {
            // This is set before the query, so the caller gets the year even when null is
            // returned.
            academicYear = General.ConvertUTCTimeToIndianTime().Year;
            try
            {
                // The year test sits in the LEFT JOIN, so a leave type with no leaves still gives
                // a row of zeros. A CASE without ELSE yields NULL, which SUM skips and COALESCE
                // turns into 0. For example, leaves of 2 days 'A', 1 day 'P' and 3 days 'C' give
                // applied 3, approved 2 and pending 1. A leave counts in the year its FromDate
                // falls in.
                return DBHelper.GetTable("SELECT t.LeaveId AS leaveid, t.LeaveType, t.CheckEligibility AS checkeligibility, e.Eligible AS eligible,"
                    + " CAST(COALESCE(SUM(CASE WHEN l.Status <> 'C' THEN l.NoOfDays END), 0) AS DOUBLE) AS applied,"
                    + " CAST(COALESCE(SUM(CASE WHEN l.Status = 'A' THEN l.NoOfDays END), 0) AS DOUBLE) AS approved,"
                    + " CAST(COALESCE(SUM(CASE WHEN l.Status = 'P' THEN l.NoOfDays END), 0) AS DOUBLE) AS pending,"
                    + " CAST(COALESCE(SUM(CASE WHEN l.Status = 'D' THEN l.NoOfDays END), 0) AS DOUBLE) AS declined"
                    + " FROM leaveeligibility e JOIN leavetypes t ON t.LeaveId = e.LeaveId"
                    + " LEFT JOIN staffleaves l ON l.EmployeeId = e.EmployeeId AND l.LeaveId = e.LeaveId AND YEAR(l.FromDate) = @year"
                    + " WHERE e.EmployeeId = @emp GROUP BY t.LeaveId, t.LeaveType, t.CheckEligibility, e.Eligible ORDER BY t.LeaveId",
                    "@emp", employeeId, "@year", academicYear);
            }
            catch (Exception)
            {
                // Any failure becomes null, so callers must check for it.
                return null;
            }
        }

        /// <summary>
        /// Applies for a leave (dates MM/dd/yyyy) with its substitute requests (workOrder, unless
        /// withoutWorkOrder); returns the message to show.
        /// </summary>
        public string InsertUpdateStaffLeave(int slNo, int employeeId, int leaveId, string fromDate, string toDate, string halfDayType, char status,
            DataTable workOrder, string reason, string fileName, bool withoutWorkOrder)
        {
            DateTime from, to;
            // Both dates must match exactly, with two-digit month and day, so "3/5/2024" is
            // rejected.
            if (!DateTime.TryParseExact(fromDate, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out from)
                || !DateTime.TryParseExact(toDate, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out to))
                return "Please enter valid dates";
            if (to < from)
                return "From date should not be greater than To date";
            // Half-day type "F" counts both end days, so 03/01 to 03/03 gives 3. Any other type
            // gives 0.5 whatever the range.
            double days = halfDayType == "F" ? (to - from).TotalDays + 1 : 0.5;
            using (MySqlConnection con = DBHelper.GetConnection())
            {
                con.Open();
                // Two ranges overlap when each starts on or before the other ends. SlNo <> slNo
                // leaves out the row with the given number, and only pending or approved leaves
                // block a new one.
                if (Convert.ToInt32(DBHelper.GetCommand(con, "SELECT COUNT(*) FROM staffleaves WHERE EmployeeId = @emp AND Status IN ('P', 'A') AND SlNo <> @slno AND FromDate <= @to AND ToDate >= @from",
                    "@emp", employeeId, "@slno", slNo, "@from", from, "@to", to).ExecuteScalar()) > 0)
                    return "Leave already applied for these dates";
                using (MySqlTransaction tx = con.BeginTransaction())
                {
                    MySqlCommand cmd = DBHelper.GetCommand(con, "INSERT INTO staffleaves (EmployeeId, LeaveId, FromDate, ToDate, NoOfDays, HalfDayType, Status, Reason, FileName)"
                        + " VALUES (@emp, @leave, @from, @to, @days, @half, @status, @reason, @file); SELECT LAST_INSERT_ID();",
                        "@emp", employeeId, "@leave", leaveId, "@from", from, "@to", to, "@days", days, "@half", halfDayType, "@status", status.ToString(),
                        "@reason", reason ?? "", "@file", fileName ?? "");
                    // MySqlConnector requires every command on a connection with an active
                    // transaction to name that transaction, or it throws.
                    cmd.Transaction = tx;
                    // LAST_INSERT_ID, read on the same connection, gives the new leave's
                    // auto-increment id, which becomes LeaveSlNo of each substitute row.
                    int leaveSlNo = Convert.ToInt32(cmd.ExecuteScalar());
                    if (!withoutWorkOrder && workOrder != null)
                    {
                        foreach (DataRow dr in workOrder.Rows)
                        {
                            cmd = DBHelper.GetCommand(con, "INSERT INTO substitutes (LeaveSlNo, SelectionID, Period, EID, PEID, HODApproval, PrincipalApproval, RDate, AStatus)"
                                + " VALUES (@leave, @selection, @period, @eid, @peid, @hod, @principal, @rdate, @accepted)",
                                "@leave", leaveSlNo, "@selection", dr["SelectionID"], "@period", dr["Period"], "@eid", dr["EID"], "@peid", dr["PEID"],
                                "@hod", dr["HODApproval"], "@principal", dr["PrincipalApproval"], "@rdate", dr["RDate"], "@accepted", dr["AStatus"]);
                            cmd.Transaction = tx;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    // Without this commit, disposing the transaction rolls it back, so an
                    // exception from any insert leaves no rows and reaches the caller.
                    tx.Commit();
                }
            }
            return "Leave request sent successfully";
        }
    }
}
