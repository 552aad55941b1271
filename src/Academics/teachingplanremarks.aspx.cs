/*
 * Serves a page where a department's teaching staff, one of their subjects and the units they
 * covered are chosen in turn, and remarks are then saved against chosen units. Page_Load binds the
 * department list and registers the page so its AjaxMethod members can be called from client
 * script. Each AjaxMethod builds and returns an HTML fragment whose onchange or onclick attributes
 * name the client handler for the next step: _fillStaff, _showSubjects, _onSubjectChange, then
 * _onSaveClick. Each method creates its own CAPEmpDAL, so only the arguments passed in carry over
 * between calls.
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
using Ajax;
using NsCAPDAL;

public partial class Academics_teachingplanremarks : System.Web.UI.Page
{
    /// <summary>
    /// Replaced with a new instance in every AjaxMethod before its first data call, so no DAL state
    /// carries from one call to the next.
    /// </summary>
    CAPEmpDAL objEmp;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration sits outside the IsPostBack check, so it runs on every request and the
        // client proxies for the AjaxMethod members are emitted each time.
        Utility.RegisterTypeForAjax(typeof(Academics_teachingplanremarks));
        if (!IsPostBack)
        {
            HtmlGenericControl MasterBody = (HtmlGenericControl)
            Master.FindControl("MasterBody");
            if (MasterBody != null)
                MasterBody.Attributes.Add("onload", "_onBodyLoad()");
            int depId = 0;
            // Without a session value depId stays 0. FindByValue then finds nothing unless some
            // department has id 0, IndexOf gives -1, and no department is selected.
            if (Session["DepartmentId"] != null)
                depId = Convert.ToInt16(Session["DepartmentId"]);
            CAPAdminDAL objDAL = new CAPAdminDAL();
            ddlDept.DataTextField = "DepartmentName";
            ddlDept.DataValueField = "DepartmentId";
            ddlDept.DataSource = objDAL.GetDepartments(0);
            ddlDept.DataBind();
            ddlDept.SelectedIndex = ddlDept.Items.IndexOf(ddlDept.Items.FindByValue(depId.ToString()));
            // For any level other than "1" the list is disabled in the browser, which leaves those
            // users on their session department.
            if (Convert.ToString(Session["LevelId"]) != "1")
                ddlDept.Attributes.Add("disabled", "disabled");
            ddlDept.Attributes.Add("onchange", "_fillStaff(this)");
        }
    }
    [Ajax.AjaxMethod()]
    public string FillStaff(int deptId)
    {
        StringBuilder sbStaff = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dtStaff = objEmp.GetEmployeeList(deptId, 'T');
        // A five-row list box whose selection calls the client handler _showSubjects. Names are
        // HTML-encoded, while ids go into the value attribute as they are.
        sbStaff.Append("<select id='ddlStaff' size='5' onchange='_showSubjects(this)'>");
        foreach (DataRow dr in dtStaff.Rows)
            sbStaff.Append("<option value='" + dr["EmployeeId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</option>");
        sbStaff.Append("</select>");
        return sbStaff.ToString();
    }
    [Ajax.AjaxMethod()]
    public string ShowSubjects(int employeeId)
    {
        StringBuilder sbSubjects = new StringBuilder();
        objEmp = new CAPEmpDAL();
        string strEmployeeName = "";
        // The DAL fills strEmployeeName by reference, but the markup built here does not use it.
        DataTable dtSubjects = objEmp.GetEmployeeSubjects(employeeId, ref strEmployeeName);
        sbSubjects.Append("<select id='ddlSubject' onchange='_onSubjectChange(this)'><option value='0'>-Select Subject-</option>");
        foreach (DataRow dr in dtSubjects.Rows)
        {
            // SubjectValue is a '~'-separated record: field 0 is read as the subject id and field
            // 3 as the section id. "12~a~b~3" gives value 12 with title 3. "12" gives value 12
            // with the default section 1. An empty field 0 leaves the subject id at 0, and a
            // non-numeric field makes Int32.Parse throw.
            string[] arrSubjInfo = dr["SubjectValue"].ToString().Split('~');
            int subjectId=0, sectionId=1;
            if (arrSubjInfo.Length>0 && arrSubjInfo[0]!="")
                subjectId = Int32.Parse(arrSubjInfo[0]);
            if (arrSubjInfo.Length > 3 && arrSubjInfo[3]!="")
                sectionId = Int32.Parse(arrSubjInfo[3]);
            // The section id is carried in the title attribute, so one chosen option supplies both
            // the subject and the section.
            sbSubjects.Append("<option value='" + subjectId + "' title='" + sectionId + "'>");
            sbSubjects.Append(HttpUtility.HtmlEncode(dr["Subject"].ToString()));
            sbSubjects.Append("</option>");
        }
        sbSubjects.Append("</select>");
        return sbSubjects.ToString();
    }
    [Ajax.AjaxMethod()]
    public string ShowUnitsDataToSave(int employeeId,int subjectId,int section,string entryDate)
    {
        StringBuilder sbTable = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dtUnitsCovered = null;
        // An empty entryDate picks the overload without a date. Any other value is passed as a
        // string to the dated overload.
        if (entryDate == "")
            dtUnitsCovered = objEmp.GetUnitsCoveredForRemarksEntry(employeeId, subjectId, section);
        else
            dtUnitsCovered = objEmp.GetUnitsCoveredForRemarksEntry(employeeId, subjectId, section,entryDate);
        // There are three outcomes: a null table shows a database error message, an empty table
        // shows "No data found", and otherwise the editable table is shown with a common-remarks
        // box and Save/Cancel buttons.
        if (dtUnitsCovered != null)
        {
            if (dtUnitsCovered.Rows.Count > 0)
            {
                sbTable.Append("<div style='height:200px;overflow-y:scroll' ><table width='90%' cellspacing='0' cellpadding='2' class='popupTable' id='tblUnits'>");
                sbTable.Append("<tr class='gvHeaderStyle' align='left'><td>Sl.No</td>");
                sbTable.Append("<td><input type='checkbox' onclick=\"OnClickHeaderCheckBox('tblUnits',1,this)\"/></td>");
                sbTable.Append("<td>Date</td><td align='center'>Units</td><td align='center'>No.Of.Periods</td><td>Topics Covered</td><td>Remarks</td>");
                sbTable.Append("</tr>");
                int iSno = 1;
                foreach (DataRow dr in dtUnitsCovered.Rows)
                {
                    sbTable.Append("<tr align='left'>");
                    sbTable.Append("<td>" + iSno + "</td>");
                    // Each row's checkbox keeps the record's SerialNo in its title and passes the
                    // 1-based row number to _onCheckboxClick. The row's remarks box starts
                    // disabled.
                    sbTable.Append("<td><input type='checkbox' title='" + dr["SerialNo"].ToString() + "' onclick=\"_onCheckboxClick(this," + iSno + ")\"/></td>");
                    sbTable.Append("<td>" + dr["DateOfTeach"].ToString() + "</td>");
                    sbTable.Append("<td align='center'>" + dr["Unit"].ToString() + "</td>");
                    sbTable.Append("<td align='center'>" + dr["NoOfPeriods"].ToString() + "</td>");
                    sbTable.Append("<td>" + HttpUtility.HtmlEncode(dr["Topics"].ToString()) + "</td>");
                    sbTable.Append("<td><input type='text' maxlength='100' disabled='disabled' value=\"" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "\"/></td>");
                    sbTable.Append("</tr>");
                    iSno += 1;
                }
                sbTable.Append("</table></div>");
                sbTable.Append("<br/>");
                sbTable.Append("<table width='90%'>");
                sbTable.Append("<tr><td style='width:40%'>Enter Remarks (if common to all selected dates)</td>");
                sbTable.Append("<td align='left'><input type='text' id='txtRemarks' style='width:75%' maxlength='100'/></td></tr>");
                sbTable.Append("<tr><td align='right'>");
                sbTable.Append("<input type='button' value='Save' class='buttonStyle' onclick='_onSaveClick()'/></td>");
                sbTable.Append("<td align='left'>");
                sbTable.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'/>");
                sbTable.Append("</td>");
                sbTable.Append("</tr>");
                sbTable.Append("</table>");
            }
            else
                sbTable.Append("<span class='style24'>No data found !</span>");
        }
        else
            sbTable.Append("<span>Sorry, database error !</span>");
        return sbTable.ToString();
    }
    [Ajax.AjaxMethod()]
    public string UpdateRemarks(int[] arrSlNo, string[] arrRemarks)
    {
        StringBuilder sbUpdates = new StringBuilder();
        // arrRemarks is read at the same index as arrSlNo, so it must be at least as long. One
        // UPDATE per serial number is appended to a single batch. With arrSlNo {5,7} and
        // arrRemarks {"ok","~"} the text becomes "Update tblUnitsCovered Set Remarks='ok' Where
        // SerialNo=5 Update tblUnitsCovered Set Remarks=Null Where SerialNo=7 ".
        for (int i = 0; i < arrSlNo.Length; i++)
        {
            sbUpdates.Append("Update tblUnitsCovered Set ");
            // The marker "~" sets the remark to NULL. A null entry is written as an empty string,
            // and single quotes are doubled so the text stays inside the SQL string literal.
            if (arrRemarks[i] != "~")
                sbUpdates.Append("Remarks='" + (arrRemarks[i] ?? "").Replace("'", "''") + "'");
            else
                sbUpdates.Append("Remarks=Null");
            sbUpdates.Append(" Where SerialNo=" + arrSlNo[i] + " ");
        }
        objEmp = new CAPEmpDAL();
        // The whole batch goes to the DAL in one call, and the string it returns is handed back to
        // the client.
        return objEmp.UpdateUnitsCoveredRemarks(sbUpdates.ToString());
    }
}
