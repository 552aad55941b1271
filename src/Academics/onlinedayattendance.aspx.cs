/*
 * Builds and saves one class's attendance for a single date through three Ajax-callable page
 * methods. ShowTimeTableAndStudents reads a multi-table dataset from the data layer and returns
 * HTML with three parts: a header row with one subject dropdown per period, a row of batch
 * dropdowns, and one checkbox per student per period. After the grid come two hidden tables that
 * list lab batches and elective subjects per period. The client posts the grid back as parallel
 * arrays to InsertOnlineAttendance or UpdateOnlineAttendance. Each rebuilds reference, attendance,
 * lab and elective DataTables, with one column per period name, and hands them to the data layer.
 * Page_Load registers the page with the Ajax library and sets the starting date and selector
 * handlers.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using NsCAPDAL;

public partial class Academics_onlinedayattendance : System.Web.UI.Page
{
    /// <summary>
    /// Data-access object used by the three Ajax methods. Each method assigns a fresh instance
    /// before calling it, so nothing carries over between requests through this field.
    /// </summary>
    CAPAdminDAL objAdmin;

    #region Methods
    
    /// <summary>
    /// Returns either the data layer's message or the attendance grid HTML, followed in both cases
    /// by the hidden lab and elective tables. checkFor chooses which stored status ('P' or 'A') is
    /// rendered checked. allowNew and allowEdit decide whether a Save or an Update button is
    /// emitted.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string ShowTimeTableAndStudents(int courseId, int branchId, int semesterId, int section, string doa, bool allowNew, bool allowEdit,string checkFor)
    {
        // Filled by reference from the data layer and written into the hidden span spnTName at the
        // end of the grid, where client script can read it.
        string strTName = null;
        StringBuilder sbResults = new StringBuilder();
        // Hidden table rows, one per lab period, giving the period number, the comma-terminated
        // batch list and the subject list.
        StringBuilder sblabs = new StringBuilder();
        // Hidden table rows, one per elective period, giving "Period" plus the number and a
        // comma-terminated list of subject ids.
        StringBuilder sbEle = new StringBuilder();
        int productId = 1;
         #region Validations
        if (productId > 0)
        {

            sblabs.Append("<table id='tblLabsHeld' style='display:none'><tr><td>Period</td><td>Batch</td><td>SubjectId</td></tr>");
            sbEle.Append("<table id='tblEleHeld' style='display:none'><tr><td>Period</td><td>SubjectId</td></tr>");

            doa = General.DateConversion(doa);
            string strMessage = "";
            objAdmin = new CAPAdminDAL();
            // The dataset is read by position below, so the data layer must return its tables in
            // exactly that order.
            DataSet ds = objAdmin.ShowStudentsToAttendanceOnLine(courseId, branchId, semesterId, section, doa, ref strTName, ref strMessage,productId);

            // A non-empty message replaces the whole grid. The hidden tables are still closed and
            // appended after it.
            if (strMessage == "")
            {
                if (ds != null && ds.Tables.Count >= 6)
                {
                    // Table 0 holds one row per period to show, and its row order fixes the column
                    // order of every grid row.
                    DataTable dt = ds.Tables[0];
                    // Tables 1 and 2 are the regular and elective timetables, used to guess the
                    // subject of each period when nothing has been saved yet.
                    DataTable dtTT = ds.Tables[1];
                    DataTable dtElectiveTT = ds.Tables[2];
                    DataTable dtSubjects = ds.Tables[3];
                    // Tables 4 to 8 are the students, the saved per-period held-subject row, the
                    // saved per-roll-number statuses, and the saved lab and elective records that
                    // resolve "-Lab-" and "-SPZ-" markers.
                    DataTable dtStudents = ds.Tables[4];
                    DataTable dtReference = ds.Tables[5];
                    DataTable dtAttendance = ds.Tables[6];
                    DataTable dtLTT = ds.Tables[7];
                    DataTable dtEleTT = ds.Tables[8];



                    DataView dv = dtStudents.DefaultView;
                    // Distinct BatchId values among the students; each becomes one option in the
                    // per-period batch dropdown.
                    DataTable dtBatches = dv.ToTable(true, "BatchId");

                    StringBuilder strbBatchStudentSelect = new StringBuilder();
                    // The dropdown starts disabled. Its "-All-" option carries value 100, the same
                    // BatchId that marks a whole-class lab in the lab check further down.
                    strbBatchStudentSelect.Append("<select disabled='disabled' onchange='_onBatchChange(this)'>");
                    strbBatchStudentSelect.Append("<option value='100'>-All-</option>");
                    foreach (DataRow drb in dtBatches.Rows)
                    {
                        strbBatchStudentSelect.Append("<option value='" + drb["BatchId"].ToString() + "'>Batch-" + drb["BatchId"].ToString() + "</option>");
                    }
                    strbBatchStudentSelect.Append("</select>");

                    DataRow drReference = null;
                    // Whether a saved reference row exists decides the mode for the rest of the
                    // method: how each period's title is derived, how the checkboxes render, and
                    // whether Save or Update is offered.
                    if (dtReference.Rows.Count > 0)
                    {
                        drReference = dtReference.Rows[0];
                    }

                    StringBuilder strbSubjectsSelect = new StringBuilder();

                    // The '~' placeholder is replaced per period with that column's index, so each
                    // copy of the dropdown passes its own column number to _disableCheckBoxes.
                    strbSubjectsSelect.Append("<select onchange='_disableCheckBoxes(this,~)'>");
                    strbSubjectsSelect.Append("<option value='-'>-Not Held-</option>");
                    foreach (DataRow dr in dtSubjects.Rows)
                    {
                        // Subject type 'L' gets the option value "-Lab-" and 'Z' gets "-SPZ-".
                        // Every other type uses its ShortForm as the value. The option id carries
                        // SubjectId and the title carries the type letter.
                        char subType = Convert.ToChar(dr["SubjectType"]);
                        if (subType != 'L' && subType != 'Z')
                        {
                            strbSubjectsSelect.Append("<option id='" + dr["SubjectId"].ToString() + "' value='" + dr["ShortForm"].ToString() + "' title='" + subType + "'>" + dr["ShortForm"].ToString() + "</option>");
                        }
                        else if (subType == 'L')
                        {
                            strbSubjectsSelect.Append("<option id='" + dr["SubjectId"].ToString() + "' value='-Lab-' title='" + subType + "'>" + dr["ShortForm"].ToString() + "</option>");
                        }
                        else if (subType == 'Z')
                        {
                            strbSubjectsSelect.Append("<option id='" + dr["SubjectId"].ToString() + "' value='-SPZ-' title='" + subType + "'>-SPZ-</option>");
                        }

                    }

                    sbResults.Append("<div style='width:1000px;overflow-x:scroll'><table width='95%' class='popupTable' cellpadding='0' id='tblStudents' border='1'>");

                    sbResults.Append("<tr class='gvHeaderStyle'><td>Sl.No</td><td>Student Name</td><td>Roll.No</td>");

                    // One header cell per row of table 0, written as "Period" followed by the
                    // stored period number.
                    foreach (DataRow dr in dt.Rows)
                    {
                        sbResults.Append("<td style='white-space:nowrap'>Period" + dr["Period"].ToString() + "</td>");
                    }
                    sbResults.Append("</tr>");

                    sbResults.Append("<tr>");
                    sbResults.Append("<td colspan='3'>&nbsp;</td>");
                    //running indexers
                    DataRow[] drs = null;
                    // indexer holds the current period number read from table 0, not the loop
                    // position. index holds the loop position used for bChecks.
                    int indexer = 0;
                    // Grid columns 0 to 2 are Sl.No, Student Name and Roll.No, so period columns
                    // are numbered from 3.
                    int selectIndex = 3;
                    // Every entry becomes true when a saved reference row exists and false
                    // otherwise. The checkbox code uses it for students who have no saved status
                    // row.
                    bool[] bChecks = new bool[dt.Rows.Count];
                    int index = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The final value becomes the cell's title, and a "-Lab-" or "-SPZ-" value
                        // also adds a matching option to that cell's dropdown.
                        string htPeriodName = "-Not Held-";
                        indexer = Convert.ToInt16(dr["Period"]);
                        if (drReference != null)
                        {
                            bChecks[index] = true;
                            // Saved mode: the reference row has a column named "Period" plus the
                            // number, holding the held subject's short form or a "-Lab-" or
                            // "-SPZ-" marker.
                            htPeriodName = drReference["Period" + indexer].ToString();
                            if (htPeriodName == "-Lab-")
                            {
                                // Finds saved labs whose period range covers this period. For
                                // example, FromPeriod 3 and ToPeriod 4 match periods 3 and 4.
                                drs = dtLTT.Select(indexer + ">=FromPeriod And " + indexer + "<=ToPeriod And NoOfperiods>0");
                                if (drs.Length > 0)
                                {
                                    // When the first matching lab belongs to batch 100 (the
                                    // "-All-" value), the cell shows that lab subject's short form
                                    // instead of the "-Lab-" marker.
                                    if (drs[0]["BatchId"].ToString() == "100")
                                    {
                                        DataRow[] drSubs = dtSubjects.Select("SubjectId=" + drs[0]["SubjectId"].ToString());
                                        if (drSubs.Length > 0)
                                        {
                                            htPeriodName = drSubs[0]["ShortForm"].ToString();
                                        }
                                    }

                                }

                            }
                            else if (htPeriodName == "-SPZ-")
                            {
                                // Gathers every saved elective subject for this period into a
                                // comma-terminated list such as "12,15,", and emits a hidden
                                // elective row only if at least one was found.
                                DataRow[] drSubs = dtEleTT.Select("PeriodNo=" + indexer);
                                string strElective = string.Empty;
                                foreach (DataRow drsub in drSubs)
                                {
                                    strElective += drsub["SubjectId"].ToString() + ",";
                                }
                                if (strElective != string.Empty)
                                {
                                    sbEle.Append("<tr>");
                                    sbEle.Append("<td>Period" + indexer + "</td>");
                                    sbEle.Append("<td>" + strElective + "</td>");
                                    sbEle.Append("</tr>");
                                }
                            }
                        }
                        else
                        {
                            // New mode: the subject comes from the timetables. A match in the
                            // elective timetable wins over the regular one.
                            bChecks[index] = false;
                            int htSubjectId = 0;
                            drs = dtElectiveTT.Select("PeriodId=" + indexer);
                            if (drs.Length > 0)
                            {
                                htSubjectId = Convert.ToInt16(drs[0]["SubjectId"]);
                            }
                            else
                            {
                                // A single regular timetable row names the subject directly.
                                // Several rows mean that batches or electives share the period.
                                drs = dtTT.Select("Period=" + indexer);
                                if (drs.Length == 1)
                                {
                                    htSubjectId = Convert.ToInt16(drs[0]["SubjectId"]);

                                }
                                else if (drs.Length > 1)
                                {
                                    // The first row's subject still decides the title through the
                                    // subject-type switch below.
                                    htSubjectId = Convert.ToInt16(drs[0]["SubjectId"]);

                                    string strBatches = string.Empty;
                                    string strElectives = string.Empty;
                                    // Rows with a BatchId add to both lists, and rows that have
                                    // only an ElectiveId add to the subject list. For example,
                                    // rows (batch 1, subject 40) and (batch 2, subject 41) give
                                    // "1,2," and "40,41,".
                                    foreach (DataRow drLab in drs)
                                    {
                                        if (drLab["BatchId"] != DBNull.Value)
                                        {
                                            strBatches += drLab["BatchId"].ToString() + ",";
                                            strElectives += drLab["SubjectId"].ToString() + ",";
                                        }
                                        else if (drLab["ElectiveId"] != DBNull.Value)
                                        {
                                            strElectives += drLab["SubjectId"].ToString() + ",";
                                        }
                                    }

                                    // Any batch makes this period a lab row in the hidden lab
                                    // table. Subjects without batches make it an elective row
                                    // instead.
                                    if (strBatches != string.Empty && strElectives != string.Empty)
                                    {
                                        sblabs.Append("<tr>");
                                        sblabs.Append("<td>" + indexer + "</td>");
                                        sblabs.Append("<td>" + strBatches + "</td>");
                                        sblabs.Append("<td>" + strElectives + "</td>");
                                        sblabs.Append("</tr>");
                                        htPeriodName = "-Lab-";
                                    }
                                    else if (strElectives != string.Empty)
                                    {
                                        sbEle.Append("<tr>");
                                        sbEle.Append("<td>Period" + indexer + "</td>");
                                        sbEle.Append("<td>" + strElectives + "</td>");
                                        sbEle.Append("</tr>");
                                    }
                                }

                            }
                            // A subject id of 0 means nothing was scheduled, and the title stays
                            // "-Not Held-". Otherwise the subject type decides the title and can
                            // replace a "-Lab-" set just above.
                            if (htSubjectId > 0)
                            {
                                drs = dtSubjects.Select("SubjectId=" + htSubjectId);
                                if (drs.Length > 0)
                                {
                                    char subType = Convert.ToChar(drs[0]["SubjectType"]);
                                    switch (subType)
                                    {
                                        case 'L':
                                        case 'Z':
                                            if (subType == 'L')
                                            {
                                                htPeriodName = "-Lab-";
                                            }
                                            else if (subType == 'Z')
                                            {
                                                htPeriodName = "-SPZ-";
                                            }
                                            break;
                                        default:
                                            htPeriodName = drs[0]["ShortForm"].ToString();
                                            break;
                                    }

                                }
                            }
                        }
                        sbResults.Append("<td title='" + htPeriodName + "'>");
                        // For the first period, selectIndex is 3, so "~" becomes "3" in the
                        // onchange call.
                        sbResults.Append(strbSubjectsSelect.ToString().Replace("~", selectIndex.ToString()));
                        // The marker option is appended after all subject options, so the cell's
                        // dropdown always includes the marker its title names.
                        if (htPeriodName == "-Lab-")
                        {
                            sbResults.Append("<option value='-Lab-'>-Lab-</option>");
                        }
                        else if (htPeriodName == "-SPZ-")
                        {
                            sbResults.Append("<option value='-SPZ-'>-Elective-</option>");
                        }
                        sbResults.Append("</select>");
                        sbResults.Append("</td>");
                        selectIndex++;
                        index++;
                    }
                    sbResults.Append("</tr>");


                    // Third row: one batch dropdown per period. The title holds the same column
                    // index, starting at 3, that the subject dropdowns use.
                    sbResults.Append("<tr><td></td><td></td><td></td>");
                    int bCheckIndex = 3;
                    foreach (DataRow dr in dt.Rows)
                    {
                        sbResults.Append("<td style='white-space:nowrap' title='" + bCheckIndex + "'>" + strbBatchStudentSelect.ToString() + "</td>");
                        bCheckIndex++;
                    }

                    sbResults.Append("</tr>");

                    int studentIndx = 0;
                    // studentIndx gives the 1-based serial number. The roll-number cell's title
                    // holds the student's BatchId, which matches the batch dropdown values.
                    foreach (DataRow dr in dtStudents.Rows)
                    {
                        studentIndx++;
                        sbResults.Append("<tr align='left'><td>" + studentIndx + "</td>");
                        sbResults.Append("<td>" + System.Web.HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                        sbResults.Append("<td title='" + dr["BatchId"].ToString() + "'>" + dr["RollNo"].ToString() + "</td>");
                        index = 0;
                        foreach (DataRow drInner in dt.Rows)
                        {
                            sbResults.Append("<td>");
                            // New mode: every cell gets a plain, enabled, unchecked checkbox.
                            if (drReference == null)
                            {
                                sbResults.Append("<input type='checkbox'/>");
                            }
                            else
                            {
                                // Only the first saved status row for this roll number is used.
                                drs = dtAttendance.Select("RollNo='" + dr["RollNo"].ToString() + "'");
                                if (drs.Length > 0)
                                {
                                    indexer = Convert.ToInt16(drInner["Period"]);
                                    // A null status counts as 'N', and 'N' or any letter other
                                    // than 'P' or 'A' renders as a disabled checkbox.
                                    char htRes = 'N';
                                    if (drs[0]["Period" + indexer] != DBNull.Value)
                                    {
                                        htRes = Convert.ToChar(drs[0]["Period" + indexer]);
                                    }

                                    if (htRes != 'N')
                                    {
                                        // A box is checked only when the stored status equals
                                        // checkFor, and its title keeps the stored letter. For
                                        // example, with checkFor "A", a 'P' student is unchecked
                                        // with title P and an 'A' student is checked with title A.
                                        if (htRes == 'P')
                                        {
                                            if (checkFor == "P")
                                            {
                                                sbResults.Append("<input type='checkbox' checked='checked' title='P'/>");
                                            }
                                            else
                                            {
                                                sbResults.Append("<input type='checkbox' title='P'/>");
                                            }
                                        }
                                        else if (htRes == 'A')
                                        {
                                            if (checkFor == "A")
                                            {
                                                sbResults.Append("<input type='checkbox' checked='checked' title='A'/>");
                                            }
                                            else
                                            {
                                                sbResults.Append("<input type='checkbox' title='A'/>");
                                            }
                                        }
                                        else
                                        {
                                            sbResults.Append("<input type='checkbox' disabled='disabled' title='N'/>");
                                        }
                                    }
                                    else
                                    {
                                        sbResults.Append("<input type='checkbox' disabled='disabled' title='N'/>");
                                    }

                                }
                                else
                                {
                                    // This branch runs only in saved mode, where every bChecks
                                    // entry is true, so a student with no saved row gets an
                                    // enabled, unchecked box.
                                    sbResults.Append("<input type='checkbox' " + (bChecks[index] ? "" : "disabled='disabled'") + "/>");
                                }
                            }

                            sbResults.Append("</td>");
                            index++;
                        }
                        sbResults.Append("</tr>");
                    }

                    sbResults.Append("</table></div><br/>");

                    // New attendance gets Save only with allowNew, and saved attendance gets
                    // Update only with allowEdit. Otherwise only Cancel is shown. Both buttons
                    // call the same client handler.
                    if (allowNew && drReference == null)
                    {
                        sbResults.Append("<input type='button' value='Save' class='buttonStyle' onclick='_onSaveClick(this)'/>");
                    }
                    else if (allowEdit && drReference != null)
                    {
                        sbResults.Append("<input type='button' value='Update' class='buttonStyle' onclick='_onSaveClick(this)'/>");
                    }

                    sbResults.Append("&nbsp;<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'/>");
                    sbResults.Append("<span id='spnTName' style='display:none'>" + strTName + "</span>");

                }

            }
            else
            {
                sbResults.Append("<span class='style24'>" + strMessage + "</span>");
            }

            // The hidden tables are closed here so they are valid HTML whether the grid or the
            // message was written.
            sblabs.Append("</table>");
            sbEle.Append("</table>");

            sbResults.Append(sblabs.ToString());
            sbResults.Append(sbEle.ToString());
        }
        else
        {
            sbResults.Append("Session has expired, please logout and login");
        }
        #endregion

        return sbResults.ToString();
    }

    /// <summary>
    /// arrPeriod holds column names such as "Period4", and arrHeldSubject runs parallel to it.
    /// arrAttendStatus[j] is a '|'-separated list with one status per period, in arrPeriod order,
    /// for arrRollNo[j]. The lab, timetable-lab and elective arrays are each parallel among
    /// themselves.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string InsertOnlineAttendance(string tableName, string[] arrPeriod, string[] arrHeldSubject, string[] arrRollNo, string[] arrAttendStatus, int courseId, int branchId, int semesterId, int sectionId, string doa,
                                        int[] arrLabSubjectId, int[] arrLabPeriod, int[] arrLabBatch,
                                        int[] arrTTLabPeriod, string[] arrTTStrLabBatch, string[] arrTTStrLabSubject, string[] arrElePeriod, string[] arrEleSubject)
    {
        // Without a session user, the method returns a message string instead of building any
        // tables.
        if (Session["UserId"] == null)
            return "Session expired. Please login again.";
        doa = General.DateConversion(doa);
        DataTable dtReference = new DataTable();
        DataTable dtAttendance = new DataTable();
        // Both tables get DOAttendance plus one string column per period name. A repeated period
        // name makes Columns.Add throw.
        dtReference.Columns.Add("DOAttendance", System.Type.GetType("System.DateTime"));
        dtAttendance.Columns.Add("RollNo", System.Type.GetType("System.String"));
        dtAttendance.Columns.Add("DOAttendance", System.Type.GetType("System.DateTime"));
        for (int i = 0; i < arrPeriod.Length; i++)
        {
            dtReference.Columns.Add(arrPeriod[i], System.Type.GetType("System.String"));
            dtAttendance.Columns.Add(arrPeriod[i], System.Type.GetType("System.String"));
        }

        // One row per elective subject held in a period, handed to the data layer together with
        // the attendance.
        DataTable dtELE = new DataTable();
        dtELE.Columns.Add("SubjectId", typeof(Int16));
        dtELE.Columns.Add("HeldDate", typeof(DateTime));
        dtELE.Columns.Add("PeriodNo", typeof(Byte));
        dtELE.Columns.Add("SectionId", typeof(Byte));


        DataRow dr = dtReference.NewRow();
        dr["DOAttendance"] = doa;
        for (int i = 0; i < arrPeriod.Length; i++)
        {
            dr[arrPeriod[i]] = arrHeldSubject[i];
            // Only periods marked "-SPZ-" look at the elective arrays, and elective entries equal
            // to "0" are skipped.
            if (arrHeldSubject[i] == "-SPZ-")
            {
                for (int x = 0; x < arrElePeriod.Length; x++)
                {
                    if (arrElePeriod[x] != "0")
                    {
                        if (arrPeriod[i] == arrElePeriod[x])
                        {
                            // A trailing comma yields an empty last element, which is skipped. For
                            // example, "12,15," on "Period4" gives rows for subjects 12 and 15
                            // with PeriodNo "4", since Substring(6) drops "Period".
                            string[] electives = arrEleSubject[x].Split(',');
                            for (int y = 0; y < electives.Length; y++)
                            {
                                if (electives[y] != string.Empty)
                                {
                                    DataRow dre = dtELE.NewRow();
                                    dre["SubjectId"] = electives[y];
                                    dre["HeldDate"] = doa;
                                    dre["PeriodNo"] = arrPeriod[i].Substring(6);
                                    dre["SectionId"] = sectionId;
                                    dtELE.Rows.Add(dre);
                                }

                            }
                        }
                        else if (Array.IndexOf(arrPeriod, arrElePeriod[x]) < 0 || arrHeldSubject[Array.IndexOf(arrPeriod, arrElePeriod[x])] != "-SPZ-")
                        {
                            // Reached when, while an "-SPZ-" period is processed, an elective
                            // entry names a period that is missing from arrPeriod or is not marked
                            // "-SPZ-". The whole save is rejected before the data layer is called.
                            return "You can't set elective in theory/lab period";
                        }
                    }

                }
            }
        }
        // Exactly one reference row is sent, holding the held subject of every period.
        dtReference.Rows.Add(dr);

        for (int j = 0; j < arrRollNo.Length; j++)
        {
            dr = dtAttendance.NewRow();
            dr["RollNo"] = arrRollNo[j];
            dr["DOAttendance"] = doa;
            // The split must give at least as many parts as arrPeriod has entries, because each
            // part is read by period position.
            string[] strTemp = arrAttendStatus[j].Split('|');

            for (int i = 0; i < arrPeriod.Length; i++)
            {
                dr[arrPeriod[i]] = strTemp[i];

            }
            dtAttendance.Rows.Add(dr);
        }

        // SerialNo is never filled here. ToPeriod stays null for a lab that covers only one
        // period.
        DataTable dtLabs = new DataTable();
        dtLabs.Columns.Add("SerialNo", System.Type.GetType("System.Int32"));
        dtLabs.Columns.Add("DOL", System.Type.GetType("System.DateTime"));
        dtLabs.Columns.Add("SubjectId", System.Type.GetType("System.Int16"));
        dtLabs.Columns.Add("SectionId", System.Type.GetType("System.Int16"));
        dtLabs.Columns.Add("BatchId", System.Type.GetType("System.Int16"));
        dtLabs.Columns.Add("NoOfPeriods", System.Type.GetType("System.Int16"));
        dtLabs.Columns.Add("FromPeriod", System.Type.GetType("System.Int16"));
        dtLabs.Columns.Add("ToPeriod", System.Type.GetType("System.Int16"));

        // Entries for the same subject and batch are merged. The first one creates the row, and
        // each later one adds a period and moves ToPeriod. For example, (40, period 3, batch 1)
        // and (40, period 4, batch 1) become one row with FromPeriod 3, ToPeriod 4 and NoOfPeriods
        // 2. Subject ids of 0 or less are ignored.
        for (int i = 0; i < arrLabSubjectId.Length; i++)
        {
            if (arrLabSubjectId[i] > 0)
            {

                DataRow[] drLabses = dtLabs.Select("SubjectId=" + arrLabSubjectId[i] + " And BatchId=" + arrLabBatch[i]);
                if (drLabses.Length == 0)
                {
                    dr = dtLabs.NewRow();
                    dr["DOL"] = doa;
                    dr["SubjectId"] = arrLabSubjectId[i];
                    dr["SectionId"] = sectionId;
                    dr["BatchId"] = arrLabBatch[i];
                    dr["NoOfPeriods"] = 1;
                    dr["FromPeriod"] = arrLabPeriod[i];
                    dtLabs.Rows.Add(dr);
                }
                else
                {
                    drLabses[0]["NoOfPeriods"] = Convert.ToInt16(drLabses[0]["NoOfPeriods"]) + 1;
                    drLabses[0]["ToPeriod"] = arrLabPeriod[i];
                    dtLabs.AcceptChanges();
                }
            }


        }

        // The timetable-derived lab lists are used only when the explicit lab arrays produced no
        // rows.
        if (dtLabs.Rows.Count == 0)
        {
            for (int i = 0; i < arrTTLabPeriod.Length; i++)
            {
                if (arrTTLabPeriod[i] > 0)
                {
                    string[] strTTBatches = arrTTStrLabBatch[i].Split(',');
                    string[] strTTStrLabSubject = arrTTStrLabSubject[i].Split(',');
                    // The loop stops one short because each comma-terminated list ends in an empty
                    // element. For example, "1,2," splits into three parts but yields batches 1
                    // and 2, each paired with the subject at the same position.
                    for (int j = 0; j < strTTBatches.Length - 1; j++)
                    {
                        DataRow[] drLabses = dtLabs.Select("SubjectId=" + strTTStrLabSubject[j] + " And BatchId=" + strTTBatches[j]);
                        if (drLabses.Length == 0)
                        {
                            dr = dtLabs.NewRow();
                            dr["DOL"] = doa;
                            dr["SubjectId"] = strTTStrLabSubject[j];
                            dr["SectionId"] = sectionId;
                            dr["BatchId"] = strTTBatches[j];
                            dr["NoOfPeriods"] = 1;
                            dr["FromPeriod"] = arrTTLabPeriod[i];
                            dtLabs.Rows.Add(dr);
                        }
                        else
                        {
                            drLabses[0]["NoOfPeriods"] = Convert.ToInt16(drLabses[0]["NoOfPeriods"]) + 1;
                            drLabses[0]["ToPeriod"] = arrTTLabPeriod[i];
                            dtLabs.AcceptChanges();
                        }
                    }

                }

            }
        }

        objAdmin = new CAPAdminDAL();
        // The data layer's returned string goes straight back to the client.
        return objAdmin.InsertOnLineAttendance(tableName, dtAttendance, dtReference, dtLabs, courseId, semesterId, doa, branchId, sectionId, dtELE);
    }

    /// <summary>
    /// Builds the same tables as InsertOnlineAttendance with these differences: the lab table has
    /// no SectionId column, there is no timetable-lab fallback, and a delete statement for elective
    /// rows goes to the data layer. The month-year, weekday and period count are passed along too.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string UpdateOnlineAttendance(string tableName, string[] arrPeriod, string[] arrHeldSubject, string[] arrRollNo, string[] arrAttendStatus, int courseId, int branchId, int semesterId, int sectionId, string doa,
                                        int[] arrLabSubjectId, int[] arrLabPeriod, int[] arrLabBatch, string[] arrElePeriod, string[] arrEleSubject)
    {
        if (Session["UserId"] == null)
            return "Session expired. Please login again.";
        // The converted date fills the DataTables and is parsed below. The raw doa is used in the
        // delete text and passed to the data layer as is.
        String doad = General.DateConversion(doa);
        DataTable dtReference = new DataTable();
        DataTable dtAttendance = new DataTable();
        dtReference.Columns.Add("DOAttendance", System.Type.GetType("System.DateTime"));
        dtAttendance.Columns.Add("RollNo", System.Type.GetType("System.String"));
        dtAttendance.Columns.Add("DOAttendance", System.Type.GetType("System.DateTime"));
        for (int i = 0; i < arrPeriod.Length; i++)
        {
            dtReference.Columns.Add(arrPeriod[i], System.Type.GetType("System.String"));
            dtAttendance.Columns.Add(arrPeriod[i], System.Type.GetType("System.String"));
        }

        DataTable dtELE = new DataTable();
        dtELE.Columns.Add("SubjectId", typeof(Int16));
        dtELE.Columns.Add("HeldDate", typeof(DateTime));
        dtELE.Columns.Add("PeriodNo", typeof(Byte));
        dtELE.Columns.Add("SectionId", typeof(Byte));


        DataRow dr = dtReference.NewRow();
        dr["DOAttendance"] = doad;
        for (int i = 0; i < arrPeriod.Length; i++)
        {
            dr[arrPeriod[i]] = arrHeldSubject[i];
            if (arrHeldSubject[i] == "-SPZ-")
            {
                for (int x = 0; x < arrElePeriod.Length; x++)
                {
                    if (arrElePeriod[x] != "0")
                    {
                        if (arrPeriod[i] == arrElePeriod[x])
                        {
                            string[] electives = arrEleSubject[x].Split(',');
                            for (int y = 0; y < electives.Length; y++)
                            {
                                if (electives[y] != string.Empty)
                                {
                                    DataRow drelec = dtELE.NewRow();
                                    drelec["SubjectId"] = electives[y];
                                    drelec["HeldDate"] = doad;
                                    drelec["PeriodNo"] = arrPeriod[i].Substring(6);
                                    drelec["SectionId"] = sectionId;
                                    dtELE.Rows.Add(drelec);
                                }
                            }
                        }
                        else if (Array.IndexOf(arrPeriod, arrElePeriod[x]) < 0 || arrHeldSubject[Array.IndexOf(arrPeriod, arrElePeriod[x])] != "-SPZ-")
                        {
                            return "You can't set elective in theory/lab period";
                        }
                    }
                }
            }
        }
        dtReference.Rows.Add(dr);

        for (int j = 0; j < arrRollNo.Length; j++)
        {
            dr = dtAttendance.NewRow();
            dr["RollNo"] = arrRollNo[j];
            dr["DOAttendance"] = doad;
            string[] strTemp = arrAttendStatus[j].Split('|');

            for (int i = 0; i < arrPeriod.Length; i++)
            {
                dr[arrPeriod[i]] = strTemp[i];

            }
            dtAttendance.Rows.Add(dr);
        }


        DataTable dtLabs = new DataTable();
        dtLabs.Columns.Add("SerialNo", System.Type.GetType("System.Int32"));
        dtLabs.Columns.Add("DOL", System.Type.GetType("System.DateTime"));
        dtLabs.Columns.Add("SubjectId", System.Type.GetType("System.Int16"));
        dtLabs.Columns.Add("BatchId", System.Type.GetType("System.Int16"));
        dtLabs.Columns.Add("NoOfPeriods", System.Type.GetType("System.Int16"));
        dtLabs.Columns.Add("FromPeriod", System.Type.GetType("System.Int16"));
        dtLabs.Columns.Add("ToPeriod", System.Type.GetType("System.Int16"));

        // The same merge as in insert: one row per subject and batch, with NoOfPeriods counting
        // entries and ToPeriod taking the last period seen.
        for (int i = 0; i < arrLabSubjectId.Length; i++)
        {
            if (arrLabSubjectId[i] > 0)
            {

                DataRow[] drLabses = dtLabs.Select("SubjectId=" + arrLabSubjectId[i] + " And BatchId=" + arrLabBatch[i]);
                if (drLabses.Length == 0)
                {
                    dr = dtLabs.NewRow();
                    dr["DOL"] = doad;
                    dr["SubjectId"] = arrLabSubjectId[i];
                    dr["BatchId"] = arrLabBatch[i];
                    dr["NoOfPeriods"] = 1;
                    dr["FromPeriod"] = arrLabPeriod[i];
                    dtLabs.Rows.Add(dr);
                }
                else
                {
                    drLabses[0]["NoOfPeriods"] = Convert.ToInt16(drLabses[0]["NoOfPeriods"]) + 1;
                    drLabses[0]["ToPeriod"] = arrLabPeriod[i];
                    dtLabs.AcceptChanges();
                }
            }


        }

        objAdmin = new CAPAdminDAL();

        // DateTime.Parse reads the converted string with the current culture. weekDay follows
        // DayOfWeek, where Sunday is 0 and Saturday is 6.
        DateTime objDate = DateTime.Parse(doad);
        // Two-digit month, a hyphen and a four-digit year.
        String strModYear = objDate.ToString("MM-yyyy");
        int weekDay = (int)objDate.DayOfWeek;
        StringBuilder sbDelete = new StringBuilder();
        // Only the first elective entry is tested. When it is "0", no delete text is built and an
        // empty string is passed on.
        if (arrElePeriod[0] != "0")
        {
            // SQL Server style 103 formats HeldDate as dd/mm/yyyy, so the raw doa must arrive in
            // that form, which is the form Page_Load puts in txtDate. Single quotes in doa are
            // doubled.
            sbDelete.Append("Delete From tblElectiveHeld Where Convert(Varchar(10),HeldDate,103)='" + (doa ?? string.Empty).Replace("'", "''") + "' ");
            // The list starts with 0 so it is never empty. Each non-"0" entry adds the digits
            // after "Period".
            sbDelete.Append("And SectionId=" + sectionId + " And PeriodNo In(0");
            for (int x = 0; x < arrElePeriod.Length; x++)
            {
                if (arrElePeriod[x] != "0")
                    sbDelete.Append("," + KeepDigitsAndCommas(arrElePeriod[x].Substring(6)));
            }
            sbDelete.Append(") And SubjectId In(");
            // The filtered subject lists are concatenated and then closed with 0. For example,
            // "12,15," and "20," give "In(12,15,20,0)", so each list must end with a comma to keep
            // the numbers apart.
            for (int y = 0; y < arrEleSubject.Length; y++)
            {
                sbDelete.Append(KeepDigitsAndCommas(arrEleSubject[y]));
            }
            sbDelete.Append("0)");
        }
        return objAdmin.UpdateOnLineAttendance(tableName, dtAttendance, dtReference, dtLabs, courseId, semesterId, doa, branchId, sectionId, strModYear, weekDay, arrPeriod.Length, dtELE, sbDelete.ToString());
    }

    /// <summary>
    /// Removes every character except '0' to '9' and ',', and returns an empty string for null. For
    /// example, "12, 15;" becomes "12,15".
    /// </summary>
    private static string KeepDigitsAndCommas(string value)
    {
        StringBuilder sbValue = new StringBuilder();
        if (value != null)
        {
            foreach (char c in value)
            {
                if ((c >= '0' && c <= '9') || c == ',')
                {
                    sbValue.Append(c);
                }
            }
        }
        return sbValue.ToString();
    }
    #endregion

    #region Events

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every request, postbacks included.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_onlinedayattendance));
        if (!IsPostBack)
        {
            // The master page's body gets an onload handler only if it exposes a control named
            // MasterBody.
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }

            // The default date uses the dd/MM/yyyy form that the delete statement in
            // UpdateOnlineAttendance compares against.
            txtDate.Value = General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy");

            //To avoid wrong method calling while typing
            CourseBranchSemester1.CourseMethods = "_onCancelClick()";
            // All four selectors call the same cancel handler when changed.
            CourseBranchSemester1.BranchMethods = "_onCancelClick()";
            CourseBranchSemester1.SemesterMethods = "_onCancelClick()";
            CourseBranchSemester1.SectionMethods = "_onCancelClick()";
            
        }
    }

    #endregion
}
