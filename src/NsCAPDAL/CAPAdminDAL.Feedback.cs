/*
 * Stores feedback terms per branch and semester, lists the grades, questions and activities a
 * feedback form uses, and saves a student's feedback. The read methods each run one query through
 * DBHelper. SaveFeedbackSettings and InsertStudentFeedback write many rows on one connection and
 * one transaction, joining every command to it and committing only at the end. If any command
 * throws, Commit is never reached, so none of those rows are kept. GetSubjectsAndFacultiesByRollNo
 * returns null while the term's feedback already exists for the student's current class.
 */
using System;
using System.Data;
using System.Globalization;
using MySqlConnector;

namespace NsCAPDAL
{
    /// <summary>Feedback terms and the students' feedback.</summary>
    public partial class CAPAdminDAL
    {
        /// <summary>
        /// UpdateFeedbackSetting parses with this culture, so the month comes first: "12/31/2026
        /// 11:59 PM" is read as 31 December.
        /// </summary>
        static readonly CultureInfo PageCulture = CultureInfo.GetCultureInfo("en-US");

        /// <summary>The terms set for the branches and semesters of a course (dates dd/MM/yyyy).</summary>
        public DataTable GetFeedbackSettings(int courseId)
        {
            // Settings are tied to the course through their branch, and inner joins drop any
            // setting whose branch or semester row is missing.
            return DBHelper.GetTable("SELECT f.SemesterId AS semesterid, s.SemesterName AS semestername, f.BranchId AS branchid, b.BranchName AS branch, f.Term AS term,"
                + " DATE_FORMAT(f.FromDate, '%d/%m/%Y') AS fdate, DATE_FORMAT(f.ToDate, '%d/%m/%Y') AS tdate"
                + " FROM tblfeedbacksettings f JOIN branches b ON b.BranchId = f.BranchId JOIN semesters s ON s.SemesterId = f.SemesterId"
                + " WHERE b.CourseId = @course ORDER BY s.SemesterId, b.BranchName, f.Term", "@course", courseId);
        }

        /// <summary>The terms open now for the student's branch and semester (term).</summary>
        public DataTable GetFeedbackSettings(string rollNo)
        {
            // BETWEEN includes both ends, so a term is still open at exactly its ToDate. The
            // section is not compared, so every section of the branch and semester gets the same
            // terms.
            return DBHelper.GetTable("SELECT f.Term AS term FROM tblfeedbacksettings f JOIN students st ON st.BranchId = f.BranchId AND st.SemesterId = f.SemesterId"
                + " WHERE st.RollNo = @roll AND @now BETWEEN f.FromDate AND f.ToDate ORDER BY f.Term", "@roll", rollNo, "@now", General.ConvertUTCTimeToIndianTime());
        }

        /// <summary>Runs the page's delete of the old settings, then adds the new ones, in one transaction.</summary>
        public string SaveFeedbackSettings(string deleteSql, DataTable settings, string semesterIds)
        {
            // The delete and all inserts share this connection so they form one transaction.
            using (MySqlConnection con = DBHelper.GetConnection())
            {
                con.Open();
                using (MySqlTransaction tx = con.BeginTransaction())
                {
                    MySqlCommand cmd = DBHelper.GetCommand(con, deleteSql);
                    // MySqlConnector rejects a command run on a connection with an open
                    // transaction unless its Transaction is set, so every command here sets it.
                    cmd.Transaction = tx;
                    cmd.ExecuteNonQuery();
                    foreach (DataRow dr in settings.Rows)
                    {
                        // The table's columns must be named BranchId, SemesterId, SectionId, Term,
                        // FromDate and ToDate, or the row lookup throws and nothing is saved.
                        cmd = DBHelper.GetCommand(con, "INSERT INTO tblfeedbacksettings (BranchId, SemesterId, SectionId, Term, FromDate, ToDate) VALUES (@branch, @sem, @section, @term, @from, @to)",
                            "@branch", dr["BranchId"], "@sem", dr["SemesterId"], "@section", dr["SectionId"], "@term", dr["Term"], "@from", dr["FromDate"], "@to", dr["ToDate"]);
                        cmd.Transaction = tx;
                        cmd.ExecuteNonQuery();
                    }
                    tx.Commit();
                }
            }
            // Failures are not turned into a message. They surface as exceptions.
            return "Settings saved successfully";
        }

        public string DeleteFeedbackSetting(int branchId, int semesterId, int term)
        {
            // Every section's row for the branch, semester and term is removed, and the same
            // message is returned even when no row matched.
            DBHelper.Execute("DELETE FROM tblfeedbacksettings WHERE BranchId = @branch AND SemesterId = @sem AND Term = @term", "@branch", branchId, "@sem", semesterId, "@term", term);
            return "Setting removed successfully";
        }

        /// <summary>New dates (as the page writes them, e.g. "12/31/2026 11:59 PM") of a term.</summary>
        public string UpdateFeedbackSetting(int branchId, int semesterId, int term, string fromDate, string toDate)
        {
            // A date that does not parse throws before the update runs.
            DBHelper.Execute("UPDATE tblfeedbacksettings SET FromDate = @from, ToDate = @to WHERE BranchId = @branch AND SemesterId = @sem AND Term = @term",
                "@from", DateTime.Parse(fromDate, PageCulture), "@to", DateTime.Parse(toDate, PageCulture), "@branch", branchId, "@sem", semesterId, "@term", term);
            return "Setting updated successfully";
        }

        public DataTable GetGradeList()
        {
            return DBHelper.GetTable("SELECT GradeId, GradeDesc, GradePoints FROM feedbackgrades ORDER BY GradeId");
        }

        /// <summary>The questions, only the active ones with activeOnly.</summary>
        public DataTable GetFeedbackQuestions(bool activeOnly)
        {
            // With activeOnly false, the condition is true for every row, so all questions are
            // returned.
            return DBHelper.GetTable("SELECT QuestionId, Question FROM feedbackquestions WHERE @active = 0 OR IsActive = 1 ORDER BY QuestionId", "@active", activeOnly);
        }

        public DataTable GetFeedbackActivities()
        {
            return DBHelper.GetTable("SELECT SerialNo AS serialno, GeneralDescription FROM feedbackactivities ORDER BY SerialNo");
        }

        /// <summary>The subjects of the student's class with their teachers; errorMessage when the term's feedback on them is given already.</summary>
        public DataTable GetSubjectsAndFacultiesByRollNo(string rollNo, int termId, ref string errorMessage)
        {
            // Only feedback on subjects of the student's present course, branch and semester
            // counts, so feedback given in an earlier semester does not block this term.
            if (Convert.ToInt32(DBHelper.GetTable("SELECT COUNT(*) FROM studentfeedback f JOIN students st ON st.StudentId = f.StudentId JOIN subjects sub ON sub.SubjectId = f.SubjectId"
                + " AND sub.CourseId = st.CourseId AND sub.BranchId = st.BranchId AND sub.SemesterId = st.SemesterId WHERE st.RollNo = @roll AND f.TermId = @term",
                "@roll", rollNo, "@term", termId).Rows[0][0]) > 0)
            {
                errorMessage = "You have already given the feedback of this term";
                return null;
            }
            // DISTINCT is needed because the timetable has a row per period, and one subject and
            // teacher pair can fill many periods of the section.
            return DBHelper.GetTable("SELECT DISTINCT sub.SubjectId, sub.SubjectCode, e.EmployeeId, e.EmployeeName FROM students st"
                + " JOIN timetable t ON t.CourseId = st.CourseId AND t.BranchId = st.BranchId AND t.SemesterId = st.SemesterId AND t.SectionId = st.SectionId"
                + " JOIN subjects sub ON sub.SubjectId = t.SubjectId JOIN employees e ON e.EmployeeId = t.EmployeeId WHERE st.RollNo = @roll ORDER BY sub.SubjectCode",
                "@roll", rollNo);
        }

        /// <summary>
        /// Saves a student's feedback: a row per subject and teacher, the grades of each question
        /// (details whose SerialNo is the same negative number as their feedback row) and the activities.
        /// Returns "" when saved, else the error.
        /// </summary>
        public string InsertStudentFeedback(DataTable feedback, DataTable details, DataTable activities)
        {
            using (MySqlConnection con = DBHelper.GetConnection())
            {
                con.Open();
                using (MySqlTransaction tx = con.BeginTransaction())
                {
                    foreach (DataRow dr in feedback.Rows)
                    {
                        // LAST_INSERT_ID runs in the same command, so ExecuteScalar returns the id
                        // of the row just inserted.
                        MySqlCommand cmd = DBHelper.GetCommand(con, "INSERT INTO studentfeedback (FeedbackDate, StudentId, EmployeeId, SubjectId, TermId) VALUES (@date, @student, @emp, @subject, @term); SELECT LAST_INSERT_ID();",
                            "@date", dr["FeedbackDate"], "@student", dr["StudentId"], "@emp", dr["EmployeeId"], "@subject", dr["SubjectId"], "@term", dr["TermId"]);
                        cmd.Transaction = tx;
                        int serialNo = Convert.ToInt32(cmd.ExecuteScalar());
                        // The feedback row's temporary SerialNo picks its details. If row -2 is
                        // stored as id 57, the details with SerialNo -2 are inserted with SerialNo
                        // 57. The value is joined into a DataTable filter expression, so it must
                        // be a number.
                        foreach (DataRow grade in details.Select("SerialNo = " + dr["SerialNo"]))
                        {
                            cmd = DBHelper.GetCommand(con, "INSERT INTO studentfeedbackdetails (SerialNo, QuestionId, GradeId, GradePoints) VALUES (@serial, @question, @grade, @points)",
                                "@serial", serialNo, "@question", grade["QuestionId"], "@grade", grade["GradeId"], "@points", grade["GradePoints"]);
                            cmd.Transaction = tx;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    // Activities do not depend on the feedback rows and are stored as given.
                    foreach (DataRow dr in activities.Rows)
                    {
                        MySqlCommand cmd = DBHelper.GetCommand(con, "INSERT INTO studentfeedbackactivities (StudentId, ExamId, ActivityId, GradePoints) VALUES (@student, @exam, @activity, @points)",
                            "@student", dr["StudentId"], "@exam", dr["ExamId"], "@activity", dr["ActivityId"], "@points", dr["GradePoints"]);
                        cmd.Transaction = tx;
                        cmd.ExecuteNonQuery();
                    }
                    // Nothing is kept until every feedback, detail and activity row has been
                    // inserted.
                    tx.Commit();
                }
            }
            return "";
        }
    }
}
