using System;
using System.Data;

namespace NsCAPDAL
{
    /// <summary>Class timetables and the electives of MBA batches.</summary>
    public partial class CAPAdminDAL
    {
        /// <summary>[0] a course's branches (BranchId, BranchName, Branch, BranchAbbreviation), [1] its semesters (SemesterId, SemesterName, Batch).</summary>
        public DataSet GetBranches(int courseId)
        {
            return DBHelper.GetDataSet("SELECT BranchId, BranchName, BranchName AS Branch, BranchName AS BranchAbbreviation FROM branches WHERE CourseId = @course ORDER BY BranchName;"
                + " SELECT SemesterId, SemesterName, Batch FROM semesters WHERE CourseId = @course ORDER BY SemesterId", "@course", courseId);
        }

        /// <summary>
        /// A class's timetable: [0] the course's periods (Period, StartTime, EndTime), [1] the class's
        /// subjects (SubjectId, ShortForm, SubjectName, SubjectType, ElectiveId: 0 for common ones),
        /// [2] its slots (SelectionId, DayId, Period, SubjectId, BatchId, ElectiveId, EmployeeId,
        /// noofstudents, substitutesubject), [3] who teaches each subject (SubjectId, EmployeeName);
        /// wef (dd/MM/yyyy) and roomNo of the timetable.
        /// </summary>
        public DataSet GetTimeTableDetails(int courseId, int branchId, int semesterId, int section, ref string wef, ref string roomNo)
        {
            string t = "t." + ClassFilter.Replace(" AND ", " AND t.") + " AND t.SectionId = @section";
            DataSet ds = DBHelper.GetDataSet("SELECT Period, StartTime, EndTime FROM periodtimes WHERE CourseId = @course ORDER BY Period;"
                + " SELECT SubjectId, IF(ShortForm = '', SubjectCode, ShortForm) AS ShortForm, SubjectName, SubjectType, COALESCE(ElectiveId, 0) AS ElectiveId FROM subjects WHERE " + ClassFilter + " ORDER BY SubjectCode;"
                + " SELECT COALESCE(sel.SelectionId, 0) AS SelectionId, t.DayId, t.Period, t.SubjectId, t.BatchId, t.ElectiveId, t.EmployeeId,"
                + " (SELECT COUNT(*) FROM students s WHERE s." + ClassFilter.Replace(" AND ", " AND s.") + " AND s.SectionId = @section AND (t.BatchId IS NULL OR s.LabBatch = t.BatchId)) AS noofstudents,"
                + " CAST(NULL AS SIGNED) AS substitutesubject FROM timetable t LEFT JOIN timetableselection sel ON sel.CourseId = t.CourseId AND sel.BranchId = t.BranchId"
                + " AND sel.SemesterId = t.SemesterId AND sel.SectionId = t.SectionId WHERE " + t + " ORDER BY t.DayId, t.Period;"
                + " SELECT DISTINCT t.SubjectId, e.EmployeeName FROM timetable t JOIN employees e ON e.EmployeeId = t.EmployeeId WHERE " + t + ";"
                + " SELECT DATE_FORMAT(WEF, '%d/%m/%Y') AS WEF, RoomNo FROM timetableselection WHERE " + ClassFilter + " AND SectionId = @section",
                ClassArgs(courseId, branchId, semesterId, section));
            if (ds.Tables[4].Rows.Count > 0)
            {
                wef = ds.Tables[4].Rows[0]["WEF"].ToString();
                roomNo = ds.Tables[4].Rows[0]["RoomNo"].ToString();
            }
            ds.Tables.RemoveAt(4);
            return ds;
        }

        /// <summary>
        /// Saves a class's timetable slots (SubjectId, DayId, Period, BatchId, ElectiveId,
        /// EmployeeId), first removing the slots that deleteWhere, the condition the page builds
        /// (ending in "Or"), names. The timetable takes effect from today when it is new.
        /// </summary>
        public string SaveTimeTable(int serialNo, int courseId, int branchId, int semesterId, DataTable timetable, int batchId, int section, string deleteWhere, string roomNo, int periods)
        {
            InTransaction((con, tx) =>
            {
                Run(con, tx, "INSERT IGNORE INTO timetableselection (CourseId, BranchId, SemesterId, SectionId, WEF, RoomNo) VALUES (@course, @branch, @sem, @section, @today, @room)",
                    ClassArgs(courseId, branchId, semesterId, section, "@today", General.ConvertUTCTimeToIndianTime().Date, "@room", roomNo));
                if (deleteWhere != "")
                    Run(con, tx, "DELETE FROM timetable WHERE " + ClassFilter + " AND SectionId = @section AND (" + deleteWhere + " 1 = 0)", ClassArgs(courseId, branchId, semesterId, section));
                foreach (DataRow dr in timetable.Rows)
                    Run(con, tx, "INSERT INTO timetable (CourseId, BranchId, SemesterId, SectionId, DayId, Period, SubjectId, EmployeeId, BatchId, ElectiveId)"
                        + " VALUES (@course, @branch, @sem, @section, @day, @period, @subject, @emp, @batch, @elective)",
                        ClassArgs(courseId, branchId, semesterId, section, "@day", dr["DayId"], "@period", dr["Period"], "@subject", dr["SubjectId"], "@emp", dr["EmployeeId"],
                            "@batch", dr["BatchId"], "@elective", dr["ElectiveId"]));
            });
            return "Timetable saved successfully";
        }

        public DataTable GetMBAElectiveAreas()
        {
            return DBHelper.GetTable("SELECT ElectiveId, ElectiveArea FROM electiveareas ORDER BY ElectiveArea");
        }

        /// <summary>The elective areas (ElectiveId, ElectiveArea) of a batch of a branch in a semester.</summary>
        public DataTable GetBatchElectives(int courseId, int batch, int semesterId, int branchId)
        {
            return DBHelper.GetTable("SELECT e.ElectiveId, a.ElectiveArea FROM tblMBABatchElectives e JOIN electiveareas a ON a.ElectiveId = e.ElectiveId"
                + " WHERE e.CourseId = @course AND e.Batch = @batch AND e.SemesterId = @sem AND e.BranchId = @branch ORDER BY a.ElectiveArea",
                "@course", courseId, "@batch", batch, "@sem", semesterId, "@branch", branchId);
        }

        /// <summary>Runs the page's delete of a batch's electives, then adds the chosen ones (CourseId, Batch, SemesterId, ElectiveId, BranchId).</summary>
        public string SaveBatchElectives(string deleteSql, DataTable electives)
        {
            InTransaction((con, tx) =>
            {
                Run(con, tx, deleteSql);
                foreach (DataRow dr in electives.Rows)
                    Run(con, tx, "INSERT INTO tblMBABatchElectives (CourseId, Batch, SemesterId, ElectiveId, BranchId) VALUES (@course, @batch, @sem, @elective, @branch)",
                        "@course", dr["CourseId"], "@batch", dr["Batch"], "@sem", dr["SemesterId"], "@elective", dr["ElectiveId"], "@branch", dr["BranchId"]);
            });
            return "Electives saved successfully";
        }
    }
}
