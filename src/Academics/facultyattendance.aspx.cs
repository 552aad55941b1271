/*
 * Builds the faculty attendance grid as an HTML string for client script and passes submitted
 * attendance on to the data layer. Page_Load registers the page class for Ajax calls and, on first
 * load, hooks the master page's body onload. ShowStudents reads the user id from session and
 * fetches one DataSet of students, subjects, periods, per-student marks and lab ranges. From these
 * it renders a table with a subject dropdown row, a batch dropdown row and a checkbox row per
 * student, one column per period. SaveAttendance checks the session, splits the status string and
 * hands every argument to the DAL, returning its reply unchanged.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Academics_facultyattendance : System.Web.UI.Page
{
    /// <summary>
    /// Shared DAL field; each Ajax method assigns a fresh instance before using it, so no state
    /// carries between calls through it.
    /// </summary>
    NsCAPDAL.CAPAdminDAL objAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the client proxies for both Ajax methods
        // are always registered.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_facultyattendance));
        if (!IsPostBack)
        {
            // First load only: if the master page has no MasterBody control, FindControl returns
            // null and the onload hook is skipped.
            System.Web.UI.HtmlControls.HtmlGenericControl body = (System.Web.UI.HtmlControls.HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }

    /// <summary>
    /// Exposed to client script with read-write session access; the method reads UserId from
    /// session.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string ShowStudents(int courseId, int branchId,int semesterId, int section,string doa)
    {
        StringBuilder sbStudents = new StringBuilder();
        // Without a UserId in session the reply is only the text SE, with no markup.
        if (Session["UserId"] != null)
        {
            // The session value must fit in a 16-bit integer, or Convert.ToInt16 throws.
            int UserId = Convert.ToInt16(Session["UserId"]);
            string strError = "";
            doa = General.DateConversion(doa);
            objAdmin = new NsCAPDAL.CAPAdminDAL();
            // The DAL reports failure through strError; any non-empty text is shown in a span
            // instead of the grid.
            DataSet dsdata=objAdmin.GetFacultySubjectsAndStudents(courseId, branchId,semesterId, section, UserId, doa, ref strError);
            if (strError == "")
            {
                // Table roles by position: 0 students, 1 subjects, 2 period slots for the date, 3
                // stored marks per student, 5 lab period ranges.
                DataTable dt = dsdata.Tables[0];
                DataTable dtSubjects = dsdata.Tables[1];
                DataTable dtPeriods = dsdata.Tables[2];
                DataTable dtStuWise = dsdata.Tables[3];
                DataTable dtLabs = dsdata.Tables[5];

                if (dtSubjects.Rows.Count > 0)
                {
                    StringBuilder sbSubjects = new StringBuilder();
                    // Option 0 is the placeholder; each subject option keeps its SubjectType in
                    // the title attribute next to the id.
                    sbSubjects.Append("<option value='0'>-Subject-</option>");
                    
                    foreach (DataRow dtr in dtSubjects.Rows)
                    {
                        sbSubjects.Append("<option value='" + dtr["SubjectId"].ToString() + "'");
                        sbSubjects.Append(" title='" + dtr["SubjectType"].ToString()+ "'>");
                        sbSubjects.Append(dtr["ShortForm"].ToString());
                        sbSubjects.Append("</option>");
                    }
                    if (dt.Rows.Count > 0)
                    {
                        StringBuilder sbBatches = new StringBuilder();
                        // Distinct BatchId values only, so students in batches 1, 1 and 2 give the
                        // options Batch-1 and Batch-2.
                        DataTable dtbatch = dt.DefaultView.ToTable(true, "BatchId");
                        foreach (DataRow dtrBatch in dtbatch.Rows)
                        {
                            sbBatches.Append("<option value='" + dtrBatch["BatchId"].ToString() + "'>Batch-" + dtrBatch["BatchId"].ToString() + "</option>");
                            
                        }

                        sbStudents.Append("<center><div  style='width=1000px;overflow-x:scroll'><table id='tblStudents' width='95%' class='popupTable'>");
                        // Column 0 is skipped; columns 1 to days-1 each become one period column,
                        // so a periods table with 8 columns gives 7 periods.
                        int days = dtPeriods.Columns.Count;
                        sbStudents.Append("<tr class='gvHeaderStyle'>");
                        sbStudents.Append("<td>S.No.</td><td>Roll.No.</td>");
                        for (int i = 1; i < days; i++)
                        {
                            sbStudents.Append("<td title='-'>" + dtPeriods.Columns[i].ColumnName + "</td>");
                        }
                        sbStudents.Append("</tr>");

                        // Only the first periods row is read; with no rows, every period's subject
                        // dropdown stays enabled.
                        DataRow dtrPeriod=null;
                        if (dtPeriods.Rows.Count > 0)
                        {
                            dtrPeriod = dtPeriods.Rows[0];
                        }
                        sbStudents.Append("<tr>");
                        sbStudents.Append("<td>&nbsp;</td><td>&nbsp;</td>");
                        // Index i-1 records whether period i already has a subject; the student
                        // rows read it later to choose checkbox titles.
                        bool[] isSubjDisabled = new bool[days - 1];
                        bool hasSubj=false;
                        for (int i = 1; i < days; i++)
                        {
                            sbStudents.Append("<td>");
                            hasSubj = false;
                            if (dtrPeriod != null)
                            {
                                string strSub = "";
                                // A DBNull slot leaves strSub empty, which is neither "-" nor
                                // "-Lab-", so it counts as having a subject.
                                if (dtrPeriod["Period" + i] != DBNull.Value)
                                {
                                    strSub = dtrPeriod["Period" + i].ToString();
                                }
                                // A "-" slot stays editable; a "-Lab-" slot is locked only when
                                // some lab row covers period i.
                                if (strSub != "-")
                                {
                                    if (strSub != "-Lab-")
                                    {
                                        hasSubj = true;
                                    }
                                    else
                                    {
                                        // For i = 3 the filter is "3>=FromPeriod And 3<=
                                        // ToPeriod", which matches a lab spanning periods 2 to 4.
                                        DataRow[] drLabSubj = dtLabs.Select(i + ">=FromPeriod And " + i + "<= ToPeriod");
                                        if (drLabSubj.Length > 0)
                                        {
                                            hasSubj = true;
                                        }
                                    }
                                    
                                }
                            }
                            // Locked periods get a disabled dropdown with no handler; open ones
                            // pass i+1, the cell index of period i after the S.No. and Roll.No.
                            // cells.
                            if (hasSubj)
                            {
                                sbStudents.Append("<select disabled='disabled' >");
                            }
                            else
                            {
                                sbStudents.Append("<select onchange='_onSubjectChange(this," + Convert.ToString(i+1) + ")'>");
                            }
                            isSubjDisabled[i - 1] = hasSubj;
                            // Every period's dropdown receives the same subject list, with nothing
                            // preselected.
                            sbStudents.Append(sbSubjects.ToString());
                            sbStudents.Append("</select>");
                            sbStudents.Append("</td>");
                        }
                        sbStudents.Append("</tr>");
                        sbStudents.Append("<tr>");
                        sbStudents.Append("<td>&nbsp;</td><td>&nbsp;</td>");
                        for (int i = 1; i < days; i++)
                        {
                            sbStudents.Append("<td>");
                            // Batch dropdowns start disabled; -All- carries value 100 and precedes
                            // the distinct batches, using the same i+1 cell index.
                            sbStudents.Append("<select disabled='disabled' onchange='_onBatchCnahge(this," + Convert.ToString(i + 1) + ")'><option value='100'>-All-</option>");
                            sbStudents.Append(sbBatches.ToString());
                            sbStudents.Append("</select></td>");
                        }
                        sbStudents.Append("</tr>");
                        int sno = 1;
                        foreach (DataRow dr in dt.Rows)
                        {
                            sbStudents.Append("<tr>");
                            sbStudents.Append("<td>" + sno + "</td>");
                            sbStudents.Append("<td title='"+dr["StudentId"].ToString()+"'>" + dr["RollNo"].ToString() + "</td>");
                            // Stored marks are matched by roll number; only the first matching row
                            // is used below.
                            DataRow[] drStu = dtStuWise.Select("RollNo='" + dr["RollNo"].ToString() + "'");
                            for (int i = 1; i < days; i++)
                            {
                                // Each period cell carries the student's BatchId in its title.
                                sbStudents.Append("<td title='"+dr["BatchId"].ToString()+"'>");
                                // For a locked period the checkbox title holds the stored mark for
                                // Period i, or N when there is no row or the value is null; open
                                // periods always get N.
                                if (isSubjDisabled[i - 1])
                                {
                                    if (drStu.Length>0 && drStu[0]["Period" + i] != DBNull.Value)
                                    {
                                        sbStudents.Append("<input type='checkbox' disabled='disabled' title='"+drStu[0]["Period" + i].ToString()+"'/>");
                                    }
                                    else
                                    {
                                        sbStudents.Append("<input type='checkbox' disabled='disabled' title='N'/>");
                                    }
                                }
                                else
                                {
                                    sbStudents.Append("<input type='checkbox' disabled='disabled' title='N'/>");
                                }
                                sbStudents.Append("</td>");
                            }
                            sbStudents.Append("</tr>");
                            sno++;
                        }
                        sbStudents.Append("</table></div>");
                        sbStudents.Append("<br/><input type='button' value='Save' class='buttonStyle' onclick='_onSaveClick()'/>&nbsp;");
                        sbStudents.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'/>");
                        sbStudents.Append("</center>");
                    }
                    else
                    {
                        // Reached only when subjects exist but the student table is empty, since
                        // the subject check comes first.
                        sbStudents.Append("<span class='style24'>No students</span>");
                    }
                }
                else
                {
                    sbStudents.Append("<span class='style24'>No subjects</span>");
                }
            }
            else
            {
                sbStudents.Append("<span class='style24'>" + strError+"</span>");
            }
        }
        else
        {
            sbStudents.Append("SE");
        }

        return sbStudents.ToString();
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string SaveAttendance(int courseId, int branchId, int semesterId, int section,
        string DOA, string strPeriods, string strSubjects,
        string strRollNo, string strStatus, string strStudentIds,
        string strSubjectTypes, string strBatches, string strSubjectIds,
        string[] arrECSubjects, string[] arrECSerialNo, string[] arrECStudentId,
        string[] arrECAttendanceStatus, string[] arrECPeriods, string[] arrECSubjectType)
    {
        // Unlike ShowStudents, an expired session yields a readable message here.
        if (Session["UserId"] == null)
            return "Session expired. Please login again.";
        // Only the status string is split here, so "P|A|P" becomes three entries; the other
        // strings go to the DAL as received.
        string[] arrStrStatus = strStatus.Split('|');
        DOA = General.DateConversion(DOA);


        objAdmin = new NsCAPDAL.CAPAdminDAL();
        return objAdmin.SaveAttendanceByFaculty(courseId, branchId, semesterId, section, DOA, strPeriods,
            strSubjects, strRollNo, arrStrStatus, strStudentIds, strSubjectTypes, strBatches, strSubjectIds,
            arrECSubjects, arrECSerialNo, arrECStudentId, arrECAttendanceStatus, arrECPeriods, arrECSubjectType);

    }
}
