/*
 * Builds a teaching-plan report for one subject, faculty member and section, plus a day report of
 * topics that all faculty covered on a date; every result is returned as an HTML fragment from an
 * AjaxMethod. FillSubjects gives a subject list and a hidden, parallel faculty list for a course,
 * branch, semester and section. ShowReport and ShowReport_Old take the chosen ids, store them in
 * Session, and combine a download link from FileChecking, the planned units and the topics-covered
 * rows. Page_Load clears those three Session keys on the first load, so they hold values only
 * after a report has been shown. ShowDayReport works on its own and groups one date's covered
 * topics by department.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Ajax;
using NsCAPDAL;

public partial class Academics_teachingplanreport : System.Web.UI.Page
{
    /// <summary>
    /// Replaced with a new CAPEmpDAL in every AjaxMethod before its first data call.
    /// </summary>
    CAPEmpDAL objEmp;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_teachingplanreport));
        // AjaxGeneral is registered as well, so its AjaxMethod members can also be called from
        // this page's client script.
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        if(!IsPostBack)
        {
            HtmlGenericControl MasterBody = (HtmlGenericControl)
            Master.FindControl("MasterBody");
            if (MasterBody != null)
                MasterBody.Attributes.Add("onload", "_onBodyLoad()");
            // Clearing these keys on the first load drops ids left over from an earlier report.
            // The report methods set them again when a report is shown.
            Session["FacultyId"] = null;
            Session["SubjectId"] = null;
            Session["SectionId"] = null;
        }
    }
    [Ajax.AjaxMethod()]
    public string FillSubjects(int CourseId,int BranchId,int SemesterId,int Section)
    {
        StringBuilder sbSubjects = new StringBuilder();
        StringBuilder sbFaculties = new StringBuilder();
        objEmp = new CAPEmpDAL();
        // Each row pairs a subject with its faculty member, so both lists are built side by side
        // from the same rows.
        DataTable dtSubjectFaculties = objEmp.GetSubjectsAndFaculties(CourseId, BranchId, SemesterId, Section);
        // Changing the subject calls the client handler _onCancelClick.
        sbSubjects.Append("<select id='ddlSubject' onchange='_onCancelClick()'><option value='0'>-Select Subject-</option>");
        // The faculty list is hidden and starts with its own placeholder, just as the subject list
        // does. As a result, option n in one list lines up with option n in the other.
        sbFaculties.Append("&nbsp;<select style='display:none' id='ddlFaculty'><option value='0'>-</option>");
        // A null table still yields both lists, holding only their placeholders.
        if (dtSubjectFaculties != null)
            foreach (DataRow dr in dtSubjectFaculties.Rows)
            {
                // The option value packs two numbers as SubjectId|NoOfUnits. For example, "42|5"
                // means subject 42 with five units, so the unit count is available next to the
                // subject id without another call.
                sbSubjects.Append("<option value='" + dr["SubjectId"].ToString() + "|" + dr["NoOfUnits"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["SubjectName"].ToString()) + "</option>");
                sbFaculties.Append("<option value='" + dr["EmployeeId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + " ( " + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()) + " )</option>");
            }
        sbSubjects.Append("</select>&nbsp;<input type='button' id='btnShow' value='Show' class='buttonStyle' onclick='_onShowClick()'/>");
        sbFaculties.Append("</select><br/>");
        // The faculty list is appended after the Show button, so a single fragment carries both
        // controls.
        sbSubjects.Append(sbFaculties.ToString());
        return sbSubjects.ToString();
    }
    /// <summary>
    /// ReadWrite session access is requested because the method writes the selection into Session.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string ShowReport_Old(int EmployeeId, int Section, int SubjectId, string EmployeeName, string SubjectName,
        int NoOfUnits,bool AllowPrint)
    {
        StringBuilder sb = new StringBuilder();
        // These three keys are set before any output is built, which makes the current selection
        // available to later requests in the same session.
        Session["SubjectId"] = SubjectId;
        Session["FacultyId"] = EmployeeId;
        Session["SectionId"] = Section;
        // FileChecking returns the literal string "false" when no plan file exists, so only a real
        // link is prepended.
        string strAttachement = FileChecking(SubjectId, EmployeeId, Section);
        if (strAttachement!="false")
            sb.Append(strAttachement+"</br>");
        sb.Append("<div id='tblReport' style='background-color:White'>");
        sb.Append(General.ReportHead("TEACHING PLAN"));
        sb.Append("<table width='100%' cellspacing='0' cellpadding='2'>");
        sb.Append("<tr><td style='width:50%' align='right' class='reportHeading1'>Subject</td><td style='width:1%'>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(SubjectName) + "</td></tr>");
        sb.Append("<tr><td align='right' class='reportHeading1'>Faculty</td><td>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(EmployeeName) + "</td></tr>");
        sb.Append("<tr><td style='height:10px' colspan='3'></td></tr>");
        sb.Append("</table>");
        objEmp = new CAPEmpDAL();
        // In this variant each unit is matched by a numeric UnitId filter, and the first matching
        // row is shown with the CompletedDate taken from the plan row itself.
        DataTable dtPlan = objEmp.getTeachingPlan(EmployeeId, SubjectId, Section);
        // NoOfUnits is supplied by the caller and fixes how many plan rows are drawn, one for each
        // unit from 1 to NoOfUnits, with dashes for any unit that has no plan row. Zero or less
        // shows the "not entered" message instead.
        if (NoOfUnits > 0)
         {
            sb.Append("<table width='100%' style='background-color:Gray' cellspacing='1' cellpadding='2'>");
            sb.Append("<tr style='background-color:White'  ><td colspan='4' align='left' class='reportHeading1'>PLAN</td></tr>");
            sb.Append("<tr style='background-color:White' class='reportHeading2'><td style='width:5%'>Unit.No</td><td style='width:15%'>Probable Date</td><td style='width:15%'>Complete Date</td><td align='left'>Remarks</td></tr>");

            for (int i = 1; i <= NoOfUnits; i++)
             {
                DataRow[] arrPlans = dtPlan.Select("UnitId=" + i);
                if (arrPlans.Length > 0)
                 {
                    DataRow dr = arrPlans[0];
                    sb.Append("<tr style='background-color:White' class='reportData1'><td>" + i + "</td><td>" + dr["ProbableDate"].ToString() + "</td>");
                    sb.Append("<td>" + (dr["CompletedDate"] != System.DBNull.Value ? dr["CompletedDate"].ToString() : "-") + "</td><td align='left'>" +
                        HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td></tr>");
                }
                else
                    sb.Append("<tr style='background-color:White'><td>" + i + "</td><td>-</td><td>-</td><td>-</td></tr>");
            }
            sb.Append("</table>");
        }
        else
            sb.Append("<span class='reportHeading1'>Teaching plan not entered to this subject !</span></b>");

        // dtPlan is reused for the topics-covered rows. A null or empty result gives the "No
        // topics covered" message.
        dtPlan = objEmp.getUnitsCovered(EmployeeId, SubjectId, Section);
        if (dtPlan != null && dtPlan.Rows.Count > 0)
        {
            sb.Append("<br/><br/><table width='100%' style='background-color:Gray' cellspacing='1' cellpadding='2'>");
            sb.Append("<tr style='background-color:White'><td colspan='5' class='reportHeading1' align='left'>TOPICS COVERED</td></tr>");
            sb.Append("<tr style='background-color:White' class='reportHeading2'><td>Unit.No</td><td >Date</td>");
            sb.Append("<td>No.of<br/>Periods</td><td align='left'>Topics</td><td align='left'>Remarks</td></tr>");
            foreach (DataRow dr in dtPlan.Rows)
            {
                sb.Append("<tr style='background-color:White' class='reportData1'><td>" + dr["Unit"].ToString() + "</td><td>" + dr["DateOfTeach"].ToString() + "</td>");
                sb.Append("<td>" + (dr["NoOfPeriods"] != System.DBNull.Value ? dr["NoOfPeriods"].ToString() : "") + "</td><td align='left'>" +
                    HttpUtility.HtmlEncode(dr["Topics"].ToString()) + "</td>");
                if (dr["Remarks"] != System.DBNull.Value)
                    sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td>");
                else
                    sb.Append("<td align='left'>&nbsp;</td>");
                sb.Append("</tr>");
            }
            sb.Append("</table>");
        }
        else
            sb.Append("<br/><span class='reportHeading1'>-No topics covered !-</span>");
        sb.Append("</div><br/>");
        // The Print button is always emitted, but it is disabled when AllowPrint is false.
        sb.Append("<input type='button' value='Print' onclick='PrintReport()' class='buttonStyle' " + (AllowPrint ? "" : "disabled='disabled'")+" />&nbsp;<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'/>");
        return sb.ToString();
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string ShowReport(int EmployeeId, int Section, int SubjectId, string EmployeeName, string SubjectName,int NoOfUnits, bool AllowPrint)
    {
        StringBuilder sb = new StringBuilder();
        Session["SubjectId"] = SubjectId;
        Session["FacultyId"] = EmployeeId;
        Session["SectionId"] = Section;
        string strAttachement = FileChecking(SubjectId, EmployeeId, Section);
        if (strAttachement!="false")
            sb.Append(strAttachement+"</br>");
        sb.Append("<div id='tblReport' style='background-color:White'>");
        sb.Append(General.ReportHead("TEACHING PLAN"));
        sb.Append("<table width='100%' cellspacing='0' cellpadding='2'>");
        sb.Append("<tr><td style='width:50%' align='right' class='reportHeading1'>Subject</td><td style='width:1%'>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(SubjectName) + "</td></tr>");
        sb.Append("<tr><td align='right' class='reportHeading1'>Faculty</td><td>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(EmployeeName) + "</td></tr>");
        sb.Append("<tr><td style='height:10px' colspan='3'></td></tr>");
        sb.Append("</table>");
        objEmp = new CAPEmpDAL();
        DataTable dtPlan = objEmp.getTeachingPlan(EmployeeId, SubjectId, Section);
        // Topics covered are fetched up front because the plan table needs them for each unit's
        // completion date, not only for the second table.
        DataTable dtTopicsCovered = objEmp.getUnitsCovered(EmployeeId, SubjectId, Section); 
        if (NoOfUnits > 0)
         {
            sb.Append("<table width='100%' cellspacing='0' cellpadding='2'>");
            sb.Append("<tr class='reportHeading2WithBackground'><td colspan='4' align='left' class='headcellBorder'>PLAN</td></tr>");
            sb.Append("<tr class='reportHeading2WithBackground'>");
            sb.Append("<td style='width:5%' class='headcellBorder' align='center'>Unit.No</td>");
            sb.Append("<td style='width:15%' class='headcellBorder' align='center'>Probable Date</td>");
            sb.Append("<td style='width:15%' class='headcellBorder' align='center'>Complete Date</td>");
            sb.Append("<td align='left' class='headcellBorder'>Remarks</td>");
            sb.Append("</tr>");

            // Every unit from 1 to NoOfUnits gets a row, and a unit with no matching plan row
            // shows dashes.
            for (int i = 1; i <= NoOfUnits; i++)
            {
                // A unit matches whether it is stored as the text of i or as the form
                // General.ConvertIntegerToRoman gives for i; both are compared as strings, and the
                // matches are ordered by plandate.
                DataRow[] arrPlans = dtPlan.Select("UnitId='" + i + "' or unitid='"+General.ConvertIntegerToRoman(i)+"'", "plandate");
                if (arrPlans.Length > 0)
                {
                    string strCompletedDate = string.Empty;
                    if (dtTopicsCovered != null)
                    {
                        // The completion date is the latest value in the dot column among
                        // covered-topic rows for this unit, matched in the same two ways. When
                        // none match, Compute returns DBNull and the cell stays empty.
                        object objCompletedDate = dtTopicsCovered.Compute("max(dot)", "unit='" + i + "' or unit='"+General.ConvertIntegerToRoman(i)+"'");
                        if (objCompletedDate != null && objCompletedDate != System.DBNull.Value)
                            strCompletedDate = General.IndianDateFormat(Convert.ToDateTime(objCompletedDate));
                    }
                    // Because the rows are sorted by plandate, the last one is the latest plan,
                    // and its ProbableDate is the one shown.
                    DataRow dr = arrPlans[arrPlans.Length - 1];
                    StringBuilder strbuldRemarks = new StringBuilder();
                    // Every matched row contributes its encoded remark, joined with ", ", and
                    // TrimEnd then removes the trailing separator. Two rows with remarks "a" and
                    // "b" give "a, b".
                    foreach (DataRow drRemarks in arrPlans)
                        strbuldRemarks.Append(HttpUtility.HtmlEncode(drRemarks["Remarks"].ToString())+", ");
                    sb.Append("<tr>");
                    sb.Append("<td class='cellBorder' align='center'>" + i + "</td>");
                    sb.Append("<td class='cellBorder' align='center'>" + dr["ProbableDate"].ToString() + "</td>");
                    sb.Append("<td class='cellBorder' align='center'>" +strCompletedDate + "</td>");
                    sb.Append("<td align='left' class='cellBorder'>"+strbuldRemarks.ToString().TrimEnd(',', ' ')+"</td>");
                    sb.Append("</tr>");
                }
                else
                    sb.Append("<tr><td class='cellBorder'>" + i + "</td><td class='cellBorder'>-</td><td class='cellBorder'>-</td><td class='cellBorder'>-</td></tr>");
            }
            sb.Append("</table>");
        }
        else
            sb.Append("<span class='reportHeading1'>Teaching plan not entered to this subject !</span></b>");
        // Every fetched topics-covered row is listed in table order. Null periods show blank and
        // null remarks show a non-breaking space.
        if (dtTopicsCovered != null && dtTopicsCovered.Rows.Count > 0)
        {
            sb.Append("<br/><br/><table width='100%' cellspacing='0' cellpadding='2'>");
            sb.Append("<tr class='reportHeading2WithBackground'><td colspan='5' class='headcellBorder' align='left'>TOPICS COVERED</td></tr>");
            sb.Append("<tr class='reportHeading2WithBackground'>");
            sb.Append("<td class='headcellBorder'>Unit.No</td>");
            sb.Append("<td class='headcellBorder' align='center'>Date</td>");
            sb.Append("<td class='headcellBorder'>No.of<br/>Periods</td>");
            sb.Append("<td align='left' class='headcellBorder'>Topics</td>");
            sb.Append("<td align='left' class='headcellBorder'>Remarks</td>");
            sb.Append("</tr>");
            foreach (DataRow dr in dtTopicsCovered.Rows)
            {
                sb.Append("<tr>");
                sb.Append("<td class='cellBorder'>" + dr["Unit"].ToString() + "</td>");                
                sb.Append("<td class='cellBorder' align='center'>" + dr["DateOfTeach"].ToString() + "</td>");
                sb.Append("<td class='cellBorder'>" + (dr["NoOfPeriods"] != System.DBNull.Value ? dr["NoOfPeriods"].ToString() : "") + "</td>");
                sb.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Topics"].ToString()) + "</td>");
                if (dr["Remarks"] != System.DBNull.Value)
                   sb.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td>");
                else
                    sb.Append("<td align='left' class='cellBorder'>&nbsp;</td>");
                sb.Append("</tr>");
            }
            sb.Append("</table>");
        }
        else
            sb.Append("<br/><span class='reportHeading1'>-No topics covered !-</span>");
        sb.Append("</div><br/>");
        sb.Append("<input type='button' value='Print' onclick='PrintReport()' class='buttonStyle' " + (AllowPrint ? "" : "disabled='disabled'") + " />&nbsp;<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'/>");
        return sb.ToString();
    }
    [Ajax.AjaxMethod()]
    public string ShowDayReport(string Date)
    {
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        // The string overload of getUnitsCovered receives the date as given. Its rows must carry
        // DepartmentId, Branch and the per-row columns read below.
        DataTable dtUnits = objEmp.getUnitsCovered(Date);
        if (dtUnits != null && dtUnits.Rows.Count > 0)
        {
            // ToTable with distinct set to true yields one row per DepartmentId and Branch pair,
            // and each pair drives one section of the report.
            DataTable dtBranches = dtUnits.DefaultView.ToTable(true, new string[2] { 
                    "DepartmentId",
                    "Branch"
                });
            int iSnoBranch = 1;
            
            //Detailed Report
            sb.Append("<div id='tblReport' style='background-color:White;width:1000px;overflow-x:scroll'>");
            sb.Append(General.ReportHead("FACULTY TOPICS COVERED ON " + HttpUtility.HtmlEncode(Date)));
            sb.Append("<table width='100%' cellspacing='0' cellpadding='2' border='1' >");
            
            foreach (DataRow dr1 in dtBranches.Rows)
            {
                // A section's rows are picked by DepartmentId alone and kept in the table's order.
                DataRow[] btUnits = dtUnits.Select("DepartmentId=" + dr1["DepartmentId"].ToString());
                sb.Append("<tr class='reportHeading2WithBackground'><td align='left' colspan='10'>Department : " + HttpUtility.HtmlEncode(dr1["Branch"].ToString()) + "</td></tr>");
                sb.Append("<tr class='reportHeading1' align='left'><td>Sl.No</td>");
                sb.Append("<td>Emp.Name</td><td>Branch</td><td>Semester</td><td>Section</td>");
                sb.Append("<td>Subject</td><td>Unit</td><td>Periods</td><td>Topics COvered</td><td>Remarks</td></tr>");
                // Serial numbers restart at 1 for each department.
                iSnoBranch = 1;
                foreach (DataRow dr2 in btUnits)
                {
                    sb.Append("<tr align='left' class='reportData1'><td>" + iSnoBranch + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr2["EmployeeName"].ToString()) + "</td><td>" + HttpUtility.HtmlEncode(dr2["Branch"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr2["SemesterName"].ToString()) + "</td><td>" + dr2["SectionId"].ToString() + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr2["SubjectName"].ToString()) + "</td><td>" + dr2["Unit"].ToString() + "</td>");
                    sb.Append("<td>" + dr2["NoOfPeriods"].ToString() + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr2["Topics"].ToString()) + "</td>");
                    if (dr2["Remarks"] != System.DBNull.Value)
                        sb.Append("<td>" + HttpUtility.HtmlEncode(dr2["Remarks"].ToString()) + "</td>");
                    else
                        sb.Append("<td>&nbsp;</td>");
                    sb.Append("</tr>");
                    iSnoBranch += 1;
                }
                // A blank full-width row separates one department from the next. The colspan of 10
                // matches the ten header columns.
                sb.Append("<tr><td colspan='10'>&nbsp;</td></tr>");
            }
            sb.Append("</table>");
            sb.Append("</div>");
            sb.Append("<br/>"+General.AppendUtilityButtons(true, "_onCancelClick()"));
        }
        return sb.ToString();
    }
    /// <summary>
    /// Looks for a plan file named TP_{EmployeeId}_{SubjectId}_{SectionId} in the TeachingPlans
    /// folder one level above this page. It tries .doc, .docx, .rtf, .pdf, .xls and .xlsx in that
    /// order, and the first one that exists wins. For employee 4, subject 17 and section 2, with
    /// only TP_4_17_2.pdf present, the link points at ../TeachingPlans/TP_4_17_2.pdf. The method
    /// returns the link markup, or the string "false" when no extension matches.
    /// </summary>
    private string FileChecking(int SubjectId, int EmployeeId, int SectionId)
    {
        string strAttachement = "false";
        // Two forms of the same name are built: a physical path for File.Exists and a relative URL
        // for the browser link.
        string filename_noext = Server.MapPath("..//TeachingPlans")+"\\TP_" + EmployeeId +"_"+SubjectId+"_"+SectionId+ "";
        string filename_path = "../TeachingPlans/TP_" + EmployeeId + "_" + SubjectId + "_" + SectionId + "";
        bool fileExist = true;
        if (System.IO.File.Exists(filename_noext + ".doc"))
            filename_path += ".doc";
        else if (System.IO.File.Exists(filename_noext + ".docx"))
            filename_path += ".docx";
        else if (System.IO.File.Exists(filename_noext + ".rtf"))
            filename_path += ".rtf";
        else if (System.IO.File.Exists(filename_noext + ".pdf"))
            filename_path += ".pdf";
        else if (System.IO.File.Exists(filename_noext + ".xls"))
            filename_path += ".xls";
        else if (System.IO.File.Exists(filename_noext + ".xlsx"))
            filename_path += ".xlsx";
        else fileExist = false;
        if (fileExist)
            strAttachement = "<div class='gvStyle' id='divPlanFile'>Click<a href='" + filename_path + "' class='spanLink' target='_blank'>&nbsp;here&nbsp;</a>" + "to download teaching plan</div>"; 
        return strAttachement;
    }
}
