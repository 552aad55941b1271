/*
 * Serves a timetable page whose client script builds the screen in steps through Ajax calls. The
 * first page load fills the course list and wires client handlers. Later calls return, as HTML
 * strings, the semester and branch dropdowns for a course, the elective dropdown for a semester,
 * and for a class both a read-only timetable grid and a hidden edit grid of subject dropdowns. On
 * save, the edited grid comes back as one delimited string and is turned into rows and a delete
 * condition for the data layer. The field _dayId is shared state that the day loops set before
 * each day-name lookup.
 */
using System;
using System.Web;
using System.Data;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using NsCAPDAL;

public partial class Academics_mbaspetimetable : System.Web.UI.Page
{
    /// <summary>
    /// Data-access object. Every method that uses it assigns a new instance first, so none relies
    /// on an instance made by Page_Load or by another method.
    /// </summary>
    private CAPAdminDAL objAdmin;
    /// <summary>
    /// Day number from 1 to 6 that GetDayName reads. The day loops in ShowTimeTable set it just
    /// before each call, so the call order matters.
    /// </summary>
    private byte _dayId;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page class with the Ajax library so client script can call the methods
        // marked AjaxMethod. It runs on every load, postbacks included.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_mbaspetimetable));
        // The course list and the client hooks are set up only on the first request, not on
        // postbacks.
        if (!IsPostBack)
        {
            objAdmin = new CAPAdminDAL();
            ddlCourse.DataTextField = "CourseName";
            ddlCourse.DataValueField = "CourseId";
            ddlCourse.DataSource = objAdmin.GetCourses(false)[0];//get all courses
            ddlCourse.DataBind();
            ddlCourse.Attributes.Add("onchange", "_fillSemesters()");
            // The body element belongs to the master page, so it is looked up there. If the master
            // has no MasterBody control, the onload hook is not added and nothing fails.
            HtmlGenericControl oHtmlBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (oHtmlBody != null)
            {
                oHtmlBody.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    [Ajax.AjaxMethod]
    public string[] FillSemesters(int courseId)
    {
        objAdmin = new CAPAdminDAL();
        StringBuilder strDds = new StringBuilder();
        StringBuilder strSemesters = new StringBuilder();

        // The returned set must hold branches in table 0 and batches in table 1. Indexing a
        // missing table throws.
        DataSet dsAll = objAdmin.GetBranches(courseId);
        //Branches
        DataTable dtBranches = dsAll.Tables[0];
        //Batches

        DataTable dtBat = dsAll.Tables[1];

        // Semester options come from the batch table: one option per row with a non-null Batch,
        // with SemesterId as value and Batch as title. A semester that appears in several batch
        // rows therefore gives several options.
        strSemesters.Append("<select id='ddlSemester' onchange='_showElectives()'>");
        strSemesters.Append("<option value='-1'>-Select-</option>");

        foreach (DataRow row in dtBat.Rows)
        {
            if (row["Batch"] != DBNull.Value)
            {
                // Values are HTML-encoded, and any single quote left is written as &#39; so it
                // cannot close the single-quoted attribute.
                strSemesters.Append("<option value='" + HttpUtility.HtmlEncode(row["SemesterId"].ToString()).Replace("'", "&#39;") + "' title='" + HttpUtility.HtmlEncode(row["Batch"].ToString()).Replace("'", "&#39;") + "'>" + HttpUtility.HtmlEncode(row["SemesterName"].ToString()) + "</option>");
            }
        }
        strSemesters.Append("</select>");
        // With no branch rows, the second array element stays an empty string, so the caller gets
        // no branch dropdown at all.
        if (dtBranches.Rows.Count > 0)
        {
            strDds.Append("<select id='ddlBranch' onchange='_showElectives()'><option value='-1'>-Select Branch-</option>");
            foreach (DataRow row in dtBranches.Rows)
            {
                strDds.Append("<option value='" + HttpUtility.HtmlEncode(row["BranchId"].ToString()).Replace("'", "&#39;") + "'>" + HttpUtility.HtmlEncode(row["BranchName"].ToString()) + "</option>");
            }
            strDds.Append("</select>");
        }
        // Element 0 is the semester select; element 1 is the branch select or an empty string.
        string[] str = { strSemesters.ToString(), strDds.ToString() };
        return str;
    }
     [Ajax.AjaxMethod]
    public string FillBatchElectives(int courseId, int semesterId, int batch, int branchId)
    {
        StringBuilder strElectives = new StringBuilder();
        strElectives.Append("<select id='ddlElective'><option value='-1'>-Select Elective-</option>");
        // The -1 placeholder value of the semester dropdown fails this test. An unset semester
        // therefore yields a select holding only -Select Elective-, and the database is not
        // queried.
        if (semesterId >= 0)
        {
            objAdmin = new CAPAdminDAL();
            DataTable dtBatches = objAdmin.GetBatchElectives(courseId, batch, semesterId, branchId);
            foreach (DataRow row in dtBatches.Rows)
            {
                strElectives.Append("<option value='" + HttpUtility.HtmlEncode(row["ElectiveId"].ToString()).Replace("'", "&#39;") + "'>" + HttpUtility.HtmlEncode(row["ElectiveArea"].ToString()) + "</option>");
            }
        }
        strElectives.Append("</select>");
        return strElectives.ToString();
    }
    [Ajax.AjaxMethod]
    public string ShowTimeTable(int courseId, int branchId, int semesterId, int sectionId, int electiveId, bool AllowNew, bool AllowEdit)
    {
        StringBuilder strTimeTable = new StringBuilder();
        StringBuilder strTable = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        string _SerialNo = string.Empty;
        string _BatchId = string.Empty;
        DataSet ds = objAdmin.GetTimeTableDetails(courseId, branchId, semesterId, sectionId, ref _SerialNo, ref _BatchId);
        // Exactly four tables counts as success. Tables 0 to 2 hold periods, subjects and saved
        // timetable entries; any other count falls to the database error message.
        if (ds.Tables.Count == 4)
        {
            DataTable tmePeriods = ds.Tables[0];
            DataTable dtSubjects = ds.Tables[1];
            DataTable dtTimeTable = ds.Tables[2];
            int periods = tmePeriods.Rows.Count;
            int subjCount = dtSubjects.Rows.Count;
            // A grid needs both periods and subjects. If either is missing, each missing one gets
            // its own message with a link to its admin page instead.
            if (periods > 0 && subjCount > 0)
            {
                // strTable is the edit grid and starts hidden. Its header row, one column per
                // period row in table order, is also reused for the view grid.
                strTable.Append("<table style='display:none' width='100%'  class='innerTable' id='tblEdit'>");
                strTable.Append("<tr class='gvHeaderStyle'><td style='width:15%'>Day of week</td>");
                //Create heaeders
                foreach (DataRow row in tmePeriods.Rows)
                {
                    strTable.Append("<td style='width:10%'>Period " + HttpUtility.HtmlEncode(row["Period"].ToString()) + "<br/>" + HttpUtility.HtmlEncode(row["StartTime"].ToString()) + "<br/>" + HttpUtility.HtmlEncode(row["EndTime"].ToString()) + "</td>");
                }
                strTable.Append("</tr>");
                DropDownList ddlSubjects = new DropDownList();
                // Only subjects of the requested elective become options, between -Select- at
                // index 0 and -Common-. Items added as plain strings get the same text and value,
                // matching tokens that SaveTimeTable skips. This one control is re-rendered for
                // every cell with a different selection.
                DataRow[] drsSubjects = dtSubjects.Select("ElectiveId=" + electiveId);
                ddlSubjects.Items.Add("-Select-");
                foreach (DataRow row in drsSubjects)
                {
                    ListItem liItem = new ListItem(row["ShortForm"].ToString(), row["SubjectId"].ToString());
                    ddlSubjects.Items.Add(liItem);
                }
                ddlSubjects.Items.Add("-Common-");
                if (dtTimeTable.Rows.Count > 0)
                {
                    // The SelectionId of the first saved entry goes into a hidden span in the
                    // returned markup.
                    strTimeTable.Append("<span id='spnSerialNo' style='display:none'>" + HttpUtility.HtmlEncode(dtTimeTable.Rows[0]["SelectionId"].ToString()) + "</span>");
                    strTimeTable.Append("<span id='spnEdit'>Click <a href='#' class='spanLink' onclick='_onEditClick()'>here</a> to edit time table</span><br/>");
                    //Add TT tABLE
                    strTimeTable.Append(strTable.ToString().Replace("tblEdit", "tblShow"));

                    for (byte j = 1; j < 7; j++)
                    {
                        _dayId = j;
                        string day = GetDayName();
                        strTimeTable.Append("<tr><td>" + day + "</td>");
                        strTable.Append("<tr><td>" + day + "</td>");
                        for (byte i = 1; i <= periods; i++)
                        {

                            // Each slot is first looked up regardless of batch. No entry gives a
                            // blank cell. Entries that all have a BatchId give -Lab-. Entries with
                            // a null BatchId are treated as a general class.
                            DataRow[] dr = dtTimeTable.Select("DayId=" + j + " And Period=" + i);
                            // A fresh writer per cell keeps each rendered dropdown separate; a
                            // shared writer would carry earlier cells' markup into later cells.
                            System.IO.StringWriter writer = new System.IO.StringWriter();
                            HtmlTextWriter oHow = new HtmlTextWriter(writer);
                            // Reset so that cells which set no selection render with -Select-
                            // chosen rather than the previous cell's choice.
                            ddlSubjects.SelectedIndex = 0;
                            if (dr.Length > 0)
                            {
                                //General
                                dr = dtTimeTable.Select("DayId=" + j + " And Period=" + i + " And BatchId Is Null");
                                if (dr.Length > 0)
                                {
                                    string subName = "";

                                    // subName is set on the first pass, so only the first general
                                    // entry decides the cell, although the elective search below
                                    // scans all of them.
                                    foreach (DataRow row in dr)
                                    {

                                        if (subName == string.Empty)
                                        {

                                            int subId = Convert.ToInt16(row["SubjectId"]);
                                            DataRow[] drSub = dtSubjects.Select("SubjectId=" + subId);

                                            if (drSub.Length > 0)
                                            {
                                                // check if the subject is theory and elective id is zero
                                                bool _hasItems = false;
                                                // If the first subject has ElectiveId 0, the slot is
                                                // common. Otherwise the cell shows the short form of
                                                // the first general entry whose subject belongs to
                                                // the requested elective. For example, with
                                                // electiveId 3 and entries for subjects of electives
                                                // 2 and 3, the elective-3 subject is shown; if none
                                                // match, -Elective- is shown.
                                                if (drSub[0]["ElectiveId"].ToString() == "0")
                                                {
                                                    strTimeTable.Append("<td>Common</td>");
                                                    subName = "-Common-";
                                                    _hasItems = true;
                                                }
                                                else
                                                {
                                                    subName = "-Elective-";
                                                    foreach (DataRow r in dr)
                                                    {
                                                        drSub = dtSubjects.Select("SubjectId=" + r["SubjectId"].ToString());
                                                        if (drSub.Length > 0 && drSub[0]["ElectiveId"].ToString() == electiveId.ToString())
                                                        {
                                                            subName = drSub[0]["ShortForm"].ToString();
                                                            break;
                                                        }
                                                    }
                                                    strTimeTable.Append("<td>" + HttpUtility.HtmlEncode(subName) + "</td>");
                                                    _hasItems = true;
                                                }

                                                if (_hasItems)
                                                {
                                                    // Selection is by visible text, so the first item
                                                    // with that text wins. -Elective- is not an item, so
                                                    // IndexOf returns -1 for it and the selection is
                                                    // cleared.
                                                    ddlSubjects.SelectedIndex = ddlSubjects.Items.IndexOf(ddlSubjects.Items.FindByText(subName));
                                                    ddlSubjects.RenderControl(oHow);
                                                    strTable.Append("<td>" + oHow.InnerWriter + "</td>");
                                                }
                                            }
                                            else
                                            {

                                                // A subject id with no row in the subjects table
                                                // gives a blank view cell and a dropdown left on
                                                // -Select-.
                                                strTimeTable.Append("<td></td>");
                                                subName = "-";
                                                ddlSubjects.SelectedIndex = 0;
                                                ddlSubjects.RenderControl(oHow);
                                                strTable.Append("<td>" + oHow.InnerWriter + "</td>");
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    //Labs
                                    strTimeTable.Append("<td>-Lab-</td>");
                                    // Batch entries are not resolved to a subject, so the edit
                                    // dropdown stays on -Select-.
                                    ddlSubjects.RenderControl(oHow);
                                    strTable.Append("<td>" + oHow.InnerWriter + "</td>");

                                }
                            }
                            else
                            {
                                strTimeTable.Append("<td></td>");
                                ddlSubjects.RenderControl(oHow);
                                strTable.Append("<td>" + oHow.InnerWriter + "</td>");

                            }
                        }
                        strTimeTable.Append("</tr>");
                        strTable.Append("</tr>");
                    }
                    strTimeTable.Append("</table>");
                    // The footer spans the day column plus one column per period; for example, 7
                    // periods give colspan 8.
                    strTable.Append("<tr><td colspan='" + (periods + 1) + "'>");
                    strTable.Append("<div style='float:left'><input type='button' class='buttonStyle' value='Update' onclick='_onSaveClick(this)'/></div>");
                    strTable.Append("<div style='float:left'><input type='button' class='buttonStyle' value='Cancel' onclick='_onCancelClick()'/></div>");
                    strTable.Append("</td></tr>");
                    strTable.Append("</table>");
                }
                else
                {
                    // When no timetable exists, the view table only holds an edit link and shows
                    // only if AllowEdit is true. The day rows go to the edit grid.
                    strTimeTable.Append("<table width='100%' id='tblShow' style='display:" + (AllowEdit ? "block" : "none") + "'><tr><td>Click <a href='#' class='spanLink' onclick='_onEditClick()'> here </a> to set time table</td></tr></table>");

                    // With no saved entries, every cell gets the dropdown at its first item, since
                    // nothing has changed its selection.
                    for (byte j = 1; j < 7; j++)
                    {
                        _dayId = j;
                        strTable.Append("<tr><td>" + GetDayName() + "</td>");
                        for (byte i = 1; i <= periods; i++)
                        {
                            System.IO.StringWriter writer = new System.IO.StringWriter();
                            HtmlTextWriter oHow = new HtmlTextWriter(writer);
                            ddlSubjects.RenderControl(oHow);
                            strTable.Append("<td>" + oHow.InnerWriter + "</td>");
                        }
                        strTable.Append("</tr>");
                    }
                    strTimeTable.Append("</table>");
                    strTable.Append("<tr><td colspan='" + (periods + 1) + "'>");
                    // When AllowNew is false the Save button is hidden, while Cancel always shows.
                    strTable.Append("<div style='float:left'><input type='button' class='buttonStyle' value='Save' onclick='_onSaveClick(this)' style='display:" + (AllowNew ? "block" : "none") + "'/></div>");
                    strTable.Append("<div style='float:left'><input type='button' class='buttonStyle' value='Cancel' onclick='_onCancelClick()'/></div>");
                    strTable.Append("</td></tr>");
                    strTable.Append("</table>");
                }
            }
            else
            {
                if (periods == 0)
                {
                    strTimeTable.Append("No periods entered. Click <a href='../Admin/periodmaster.aspx' target='capIFrame' class='spanLink'>here</a> to add periods<br/>");
                }
                if (subjCount == 0)
                {
                    strTimeTable.Append("No subjects entered. Click <a href='../Admin/subjects.aspx' target='capIFrame' class='spanLink'>here</a> to add subjects<br/>");
                }
            }
        }
        else
        {
            strTimeTable.Append("<span class='spanLink'>Database error, please contact administrator</span>");
        }
        // The view markup comes first, then the edit grid. Either part may be empty.
        return strTimeTable.ToString() + strTable.ToString();
    }
    [Ajax.AjaxMethod]
    public string SaveTimeTable(int SerialNo, int CourseId, int BranchId, int SemesterId, string timetableSubjects, int ElectiveId, int Section)
    {
        // Columns match the rows handed to the data layer. SelectionId, EmployeeId and BatchId
        // stay null in every row added here.
        DataTable dtTT = new DataTable();
        dtTT.Columns.Add("SelectionId", Type.GetType("System.Int16"));
        dtTT.Columns.Add("SubjectId", Type.GetType("System.Int16"));
        dtTT.Columns.Add("EmployeeId", Type.GetType("System.Int16"));
        dtTT.Columns.Add("DayId", Type.GetType("System.Byte"));
        dtTT.Columns.Add("Period", Type.GetType("System.Byte"));
        dtTT.Columns.Add("BatchId", Type.GetType("System.Byte"));
        dtTT.Columns.Add("ElectiveId", Type.GetType("System.Int16"));

        // The input holds one segment per day, split by '|', each with period values split by '~',
        // and a trailing separator at both levels. The loops stop one short of the split length,
        // so that last piece is skipped. For example, "5~-Select-~|-Common-~7~|" gives subject 5
        // on day 1, period 1, and subject 7 on day 2, period 2.
        string[] allDays = timetableSubjects.Split('|');
        StringBuilder strDelete = new StringBuilder();
        for (int i = 0; i < allDays.Length - 1; i++)
        {
            Boolean isSaved = false;
            string[] timetableSub = allDays[i].Split('~');
            StringBuilder strD = new StringBuilder();
            // Each day's period list starts with 0, so it is well-formed before any real period is
            // appended. A day with no real subject adds no clause at all.
            strD.Append("(DayId=" + Convert.ToString((i + 1)) + " And Period In(0");
            for (int j = 0; j < timetableSub.Length - 1; j++)
            {
                // Placeholder tokens are skipped, so slots left on -Select-, -Common-, -Theory- or
                // -Elective- add no row and are not in that day's delete clause.
                if (timetableSub[j] != "-Theory-" && timetableSub[j] != "-Select-" && timetableSub[j] != "-Common-" && timetableSub[j] != "-Elective-")
                {
                    DataRow dr = dtTT.NewRow();
                    // The string is converted to the Int16 column type on assignment; a
                    // non-numeric piece throws here.
                    dr["SubjectId"] = timetableSub[j];
                    dr["DayId"] = i + 1;
                    dr["Period"] = j + 1;
                    dr["ElectiveId"] = ElectiveId;
                    dtTT.Rows.Add(dr);
                    strD.Append("," + Convert.ToString((j + 1)));
                    isSaved = true;
                }
            }
            if (isSaved)
            {
                // For the example input with ElectiveId 3, this yields "(DayId=1 And Period
                // In(0,1) And (ElectiveId=3 Or ElectiveId Is  Null)) Or(DayId=2 And Period In(0,2)
                // And (ElectiveId=3 Or ElectiveId Is  Null)) Or", trailing Or included, which is
                // passed to the data layer as is.
                strDelete.Append(strD.ToString() + ") And (ElectiveId=" + ElectiveId + " Or ElectiveId Is  Null)) Or");
            }
        }
        objAdmin = new CAPAdminDAL();
        // The data layer's returned string goes back to the client unchanged.
        return objAdmin.SaveTimeTable(SerialNo, CourseId, BranchId, SemesterId, dtTT, 0, Section, strDelete.ToString(),"",8);
    }
    /// <summary>
    /// Maps _dayId 1 to 6 to Mon through Sat, and any other value to an empty string. It reads the
    /// field rather than a parameter, so callers must set _dayId first.
    /// </summary>
    private string GetDayName()
    {
        string dayName = "";
        switch (_dayId)
        {
            case 1: dayName = "Mon"; break;
            case 2: dayName = "Tue"; break;
            case 3: dayName = "Wed"; break;
            case 4: dayName = "Thu"; break;
            case 5: dayName = "Fri"; break;
            case 6: dayName = "Sat"; break;
            default: break;
        }
        return dayName;
    }
}
