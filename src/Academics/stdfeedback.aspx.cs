/*
 * Builds a student feedback page. Page_Load fills the term list from the feedback settings for the
 * roll number in Session["UserCode"], and the page's client script calls the Ajax methods.
 * ShowGrades and ShowSubjectsAndQuestions return HTML fragments: a grade legend, a grid with one
 * input per question and subject, and an activities rating table. InsertFeedback receives the
 * ratings as parallel arrays, turns them into three DataTables and passes them to
 * CAPAdminDAL.InsertStudentFeedback in one call. Each Ajax method creates its own CAPAdminDAL and
 * reads the session itself, so nothing is carried between calls.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Ajax;
using System.Data;
using System.Text;
using NsCAPDAL;
using System.Web.SessionState;

public partial class Academics_stdfeedback : System.Web.UI.Page
{
    /// <summary>
    /// Data layer handle. Every method that uses it assigns it first, so no method depends on
    /// another having set it.
    /// </summary>
    NsCAPDAL.CAPAdminDAL objAdmin;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this class's AjaxMethod members with the Ajax library so client script can
        // call them. This runs on every request, postbacks included.
        Utility.RegisterTypeForAjax(typeof(Academics_stdfeedback));

        if (!IsPostBack)
        {
            // Sets _onBodyLoad() as the onload handler of the master page's body element. If the
            // master has no MasterBody control, this step is skipped.
            HtmlGenericControl ctrMasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (ctrMasterBody != null)
            {
                ctrMasterBody.Attributes.Add("onload", "_onBodyLoad()");
            }

            objAdmin = new CAPAdminDAL();
            string RollNo = string.Empty;
            if (Session["UserCode"] != null)
            {
                RollNo = Session["UserCode"].ToString();
            }

            // Without a UserCode in session the term list stays empty, with not even the
            // placeholder item, but the onchange handler below is still attached.
            if (RollNo != string.Empty)
            {
                DataTable dt = objAdmin.GetFeedbackSettings(RollNo);

                // Text and value both come from the term column, so the selected value sent back
                // is the term itself.
                ddlExams.DataTextField = "term";
                ddlExams.DataValueField = "term";
                ddlExams.DataSource = dt;
                ddlExams.DataBind();
                // The placeholder at index 0 has value "0", which marks that no term is chosen.
                ddlExams.Items.Insert(0, new ListItem("-Select Term-", "0"));
            }

            ddlExams.Attributes.Add("onchange", "_onExamSelectionChange()");
        }
    }


    [AjaxMethod]
    public string ShowGrades()
    {
        StringBuilder sb = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataTable dt = objAdmin.GetGradeList();

        sb.Append("<table width='75%' class='popupTable' cellspacing='0' id='tblGrades'>");
        // The header cell spans one column per grade row, so 4 grades give colspan='4' and it
        // lines up with the 4 cells below.
        sb.Append("<tr class='gvHeaderStyle'><td colspan='" + dt.Rows.Count + "'>Instructions</td></tr>");
        sb.Append("<tr>");

        foreach (DataRow dr in dt.Rows)
        {
            // Each grade cell carries its GradeId as the id and its points as the tooltip, and
            // shows the description, a dash and the points.
            sb.Append("<td id='" + dr["GradeId"].ToString() + "' title='" + dr["GradePoints"].ToString() + "'>");
            sb.Append(dr["GradeDesc"].ToString() + "-&nbsp;" + dr["GradePoints"].ToString() + "</td>");
        }

        sb.Append("</tr>");
        sb.Append("</table>");

        return sb.ToString();
    }


    /// <summary>
    /// Read-only session access is enough because the method only reads UserCode.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string ShowSubjectsAndQuestions(int examId)
    {
        StringBuilder sb = new StringBuilder();

        string RollNo = string.Empty;
        if (HttpContext.Current.Session["UserCode"] != null)
        {
            RollNo = HttpContext.Current.Session["UserCode"].ToString();
        }
        if (RollNo != "")
        {
            objAdmin = new CAPAdminDAL();
            string errorMessage = string.Empty;
            

            // The data layer fills errorMessage through ref. An empty string means the lookup
            // succeeded, and any other text is shown to the student unchanged.
            DataTable dtDetails = objAdmin.GetSubjectsAndFacultiesByRollNo(RollNo, examId,ref errorMessage);

            if (errorMessage == "")
            {
                if (dtDetails != null && dtDetails.Rows.Count > 0)
                {


                    // Questions are loaded only after subjects are found, and this order decides
                    // which message the student sees when both are missing.
                    DataTable dtQuestions = objAdmin.GetFeedbackQuestions(true);

                    if (dtQuestions != null && dtQuestions.Rows.Count > 0)
                    {
                        sb.Append("<div style='width:1000px;overflow-x:scroll'>");
                        sb.Append("<table width='98%' class='popupTable' cellspacing='1' id='tblFeedback'>");

                        sb.Append("<tr class='gvHeaderStyle' align='left'><td>Sl.No</td><td>Details/Subjects</td>");

                        // Adds one header column per subject row. The cell id is SubjectId, the
                        // tooltip is the employee name, and the span's name holds EmployeeId, so
                        // each column's subject and staff ids sit in the markup.
                        foreach (DataRow dr in dtDetails.Rows)
                        {
                            sb.Append("<td id='" + dr["SubjectId"].ToString() + "' title='" + dr["EmployeeName"].ToString() + "'><span name='" + dr["EmployeeId"].ToString() + "'>" + dr["SubjectCode"].ToString() + "</span></td>");
                        }

                        sb.Append("</tr>");

                        int i = 1;

                        // Adds one row per question, numbered from 1 by i, with its QuestionId as
                        // the question cell's tooltip. For example, 10 questions and 6 subjects
                        // give 60 one-character inputs.
                        foreach (DataRow dr in dtQuestions.Rows)
                        {
                            sb.Append("<tr align='center'>");
                            sb.Append("<td >" + i + "</td>");
                            sb.Append("<td align='left' title='" + dr["QuestionId"].ToString() + "'>" + dr["Question"].ToString() + "</td>");

                            foreach (DataRow dr1 in dtDetails.Rows)
                            {
                                // Each input takes a single character and calls validate(event) on
                                // every key press.
                                sb.Append("<td><input type='text' style='width:20px' maxlength='1' onkeypress='validate(event)'/></td>");
                            }

                            sb.Append("</tr>");

                            i++;
                        }

                        sb.Append("</table></div><br/>");


                        // The activities table is still emitted when the data layer returns null,
                        // then with only its header row.
                        DataTable dtActivities = objAdmin.GetFeedbackActivities();
                        sb.Append("<table width='50%' class='popupTable' cellspacing='0' id='tblActivities'>");
                        sb.Append("<tr class='gvHeaderStyle' align='left'><td>Sl.No</td><td>Activity</td><td>Rating</td></tr>");

                        if (dtActivities != null)
                        {

                            foreach (DataRow dr in dtActivities.Rows)
                            {
                                sb.Append("<tr align='left'>");
                                sb.Append("<td>" + dr["serialno"].ToString() + "</td><td>" + dr["GeneralDescription"].ToString() + " </td>");
                                sb.Append("<td><input type='text' style='width:20px' maxlength='1' onkeypress='validate(event)'/></td>");
                                sb.Append("</tr>");
                            }
                        }
                        sb.Append("</table>");

                        // The Submit button is added only on this branch, so a student can submit
                        // only when both subjects and questions exist.
                        sb.Append("<br/><input type='button' id='btnfbsave' value='Submit' class='buttonStyle' onclick='_onSaveClick()'/>");
                    }
                    else
                    {
                        sb.Append("<span class='style24'>Sorry, database error/No questions </span>");
                    }
                }
                else
                {
                    sb.Append("<span class='style24'>Sorry, database error/No subjects </span>");
                }
            }
            else
            {
                sb.Append("<span class='style24'>" + errorMessage + "</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, session expires </span>");
        }

        return sb.ToString();
    }


    
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string InsertFeedback(int[] arrSubjectId, int[] arrEmpId, int[] arrQuestionId, string[] arrGradeId, string[] arrGradePoints,int examId,int[] arrActivityId,int[] arrActivityPoints)
    {

        // Receives the data layer's result. It is "SE" instead when the session has no UserId or
        // has a LevelId, and the string is returned unchanged to client script.
        string errorMsg = "";

        //if Student is session out
        if (Session["LevelId"] == null && Session["UserId"] != null)
        {
            // UserId must be stored as a boxed int, because this cast does not convert a string.
            int StudentId = (int)HttpContext.Current.Session["UserId"];

            #region Feedback Data Table
            // Holds one row per subject column. arrEmpId runs parallel to arrSubjectId and must be
            // at least as long.
            DataTable dtFeedback = new DataTable();

            dtFeedback.Columns.Add("SerialNo", typeof(int));
            dtFeedback.Columns.Add("FeedbackDate", typeof(DateTime));
            dtFeedback.Columns.Add("StudentId", typeof(int));
            dtFeedback.Columns.Add("EmployeeId", typeof(Int16));
            dtFeedback.Columns.Add("SubjectId", typeof(Int16));
            // The column types set value ranges: EmployeeId and SubjectId must fit in Int16, and
            // TermId must fit in a byte (0–255).
            dtFeedback.Columns.Add("TermId", typeof(byte));

            // Subject rows get serial numbers -1, -2, ... in array order. The details rows below
            // reuse these numbers to point at the subject they rate.
            int serialNo = -1;

            for (int i = 0; i < arrSubjectId.Length; i++)
            {
                DataRow dr = dtFeedback.NewRow();

                dr["SerialNo"] = serialNo;
                dr["FeedbackDate"] = General.ConvertUTCTimeToIndianTime();
                dr["StudentId"] = StudentId;
                dr["EmployeeId"] = arrEmpId[i];
                dr["SubjectId"] = arrSubjectId[i];
                dr["TermId"] = examId;

                dtFeedback.Rows.Add(dr);

                serialNo--;
            }

            #endregion


            #region FeedbackDetails
            DataTable dtFeedbackDetails = new DataTable();

            dtFeedbackDetails.Columns.Add("SerialNo", typeof(int));
            dtFeedbackDetails.Columns.Add("QuestionId", typeof(Byte));
            dtFeedbackDetails.Columns.Add("GradeId", typeof(Byte));
            dtFeedbackDetails.Columns.Add("GradePoints", typeof(Byte));

            DataRow dr1 = null;

            for (int i = 0; i < arrQuestionId.Length; i++)
            {
                // arrGradeId[i] and arrGradePoints[i] are comma-separated lists with one entry per
                // subject column for question i.
                string[] arrayofGrades = arrGradeId[i].Split(',');
                string[] arrayofGradePoints = arrGradePoints[i].Split(',');

                // Resets for each question so the j-th entry gets serial -(j+1), which matches the
                // j-th subject row of dtFeedback.
                serialNo = -1;

                for (int j = 0; j < arrayofGrades.Length; j++)
                {
                    // Blank entries (unrated cells) add no row, but serialNo still advances below
                    // so later entries keep their subject. For example, "3,,5" gives serial -1
                    // with grade 3 and serial -3 with grade 5.
                    if (arrayofGrades[j] != "")
                    {
                        dr1 = dtFeedbackDetails.NewRow();

                        dr1["SerialNo"] = serialNo;
                        dr1["QuestionId"] = arrQuestionId[i];
                        // Grade strings are converted to the Byte column type when assigned, so
                        // each must be a number from 0 to 255.
                        dr1["GradeId"] = arrayofGrades[j];
                        dr1["GradePoints"] = arrayofGradePoints[j];

                        dtFeedbackDetails.Rows.Add(dr1);
                    }
                    serialNo--;
                }
            }

            #endregion

            #region Activities
            DataTable dtActivities = new DataTable();
            dtActivities.Columns.Add("StudentId", typeof(int));
            dtActivities.Columns.Add("ExamId", typeof(Byte));
            dtActivities.Columns.Add("ActivityId", typeof(Byte));
            dtActivities.Columns.Add("GradePoints", typeof(Byte));

            // arrActivityPoints is read with the same index, so it must be at least as long as
            // arrActivityId.
            for (int i = 0; i < arrActivityId.Length; i++)
            {
                dr1 = dtActivities.NewRow();

                dr1["StudentId"] = StudentId;
                dr1["ExamId"] = examId;
                dr1["ActivityId"] = arrActivityId[i];
                dr1["GradePoints"] = arrActivityPoints[i];

                dtActivities.Rows.Add(dr1);

            }
            #endregion

            objAdmin = new CAPAdminDAL();
            // Sends all three tables to the data layer together. The returned string becomes this
            // method's result.
            errorMsg = objAdmin.InsertStudentFeedback(dtFeedback, dtFeedbackDetails, dtActivities);
        }
        else
        {
            errorMsg = "SE";
        }
        return errorMsg;
    }
}
