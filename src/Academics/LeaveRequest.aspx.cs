/*
 * Shows the logged-in staff member's leave balances and lists the leaves in each status, with
 * checkboxes to cancel some of them. Also submits new leave requests, either alone or with
 * proposed substitutes for the class periods the leave would cover. Every Ajax method reads UserId
 * from session. The display methods (showLeaves, ShowStaffLeaveDetails, ShowFacultyClasses) return
 * HTML fragments whose buttons and links call client functions. The save and cancel methods return
 * the DAL's result string. ShowFacultyClasses, SaveStaffLeave, SubstituteFacultySave and
 * CancelLeave return "SE" when the session check fails. The one-letter type codes emitted by
 * showLeaves are the ones ShowStaffLeaveDetails accepts.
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
using Ajax;

public partial class Academics_LeaveRequest : System.Web.UI.Page
{
    protected global::System.Web.UI.WebControls.FileUpload ctlfile;
    /// <summary>
    /// Assigned in ShowStaffLeaveDetails and ShowFacultyClasses before use; CancelLeave uses a
    /// local variable of the same name instead.
    /// </summary>
    private CAPAdminDAL objAdmin;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers the page so its AjaxMethod members can be called from client script.
        Utility.RegisterTypeForAjax(typeof(Academics_LeaveRequest));
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string showLeaves()
    {
        StringBuilder sbLeaves = new StringBuilder();
        // Both LevelId and UserId must be in session; otherwise only the expired-session message
        // is returned.
        if ((HttpContext.Current.Session["LevelId"] != null) && (HttpContext.Current.Session["UserId"] != null))
        {
            CAPEmpDAL objEmp = new CAPEmpDAL();
            int employeeId = Convert.ToInt32(HttpContext.Current.Session["UserId"].ToString());
            int academicYear = 0;
            // ShowStaffLeaves also fills academicYear through ref. A year of 0 or less is rejected
            // before the table is examined.
            DataTable dt = objEmp.ShowStaffLeaves(employeeId, ref academicYear);
            // Checks run in this order: invalid year, then a null table (error message), then an
            // empty table (no leaves set up). Only a non-empty table produces the grid.
            if (academicYear > 0)
            {
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        sbLeaves.Append("<table id='tblstaffleaves' class='popupTable' cellpadding='2' cellspacing='1'>");
                        sbLeaves.Append("<tr class = 'gvHeaderStyle'><td colspan='8'><b>Leave History(JANUARY to DECEMBER)-" + academicYear + "</b></td></tr>");
                        sbLeaves.Append("<tr class='gvHeaderStyle'>");
                        sbLeaves.Append("<td align='center' colspan='2'></td>");
                        sbLeaves.Append("<td align='center' colspan='6'>Leave History</td>");
                        sbLeaves.Append("</tr>");
                        sbLeaves.Append("<tr class='gvHeaderStyle'>");
                        sbLeaves.Append("<td align='center'></td>");
                        sbLeaves.Append("<td align='left'>Leave Type</td>");
                        sbLeaves.Append("<td align='center'>Eligible</td>");
                        sbLeaves.Append("<td align='center'>Applied</td>");
                        sbLeaves.Append("<td align='center'>Approved</td>");
                        sbLeaves.Append("<td align='center'>Pending</td>");
                        sbLeaves.Append("<td align='center'>Declined</td>");
                        sbLeaves.Append("<td align='center'>Available</td>");
                        sbLeaves.Append("</tr>");
                        foreach (DataRow dr in dt.Rows)
                        {
                            // The leave ID must fit in a short, or the conversion throws.
                            int leaveid = Convert.ToInt16(dr["leaveid"].ToString());
                            string leavetype = dr["LeaveType"].ToString();
                            // Available is eligible minus approved and pending; applied and
                            // declined counts do not reduce it. For example, eligible 12, approved
                            // 5 and pending 3 give 4. Eligible 12, approved 10 and pending 4 give
                            // -2, which is clamped to 0. For leave ID 1000 the eligible value is
                            // shown as is.
                            double available = Convert.ToDouble(dr["eligible"]) - (Convert.ToDouble(dr["approved"]) + Convert.ToDouble(dr["pending"]));
                            if (leaveid != 1000)
                                available = (available < 0 ? 0 : available);
                            else
                                available = Convert.ToDouble(dr["eligible"]);
                            string applied = dr["applied"].ToString();
                            string approved = dr["approved"].ToString();
                            string pending = dr["pending"].ToString();
                            string declined = dr["declined"].ToString();
                            sbLeaves.Append("<tr>");
                            // The radio button's value carries the leave ID, and its title carries
                            // the row's checkeligibility value for client script.
                            sbLeaves.Append("<td align='center'><input type = 'radio' name = 'rbleave' value='" + leaveid + "' title='" + dr["checkeligibility"].ToString() + "'></td>");
                            sbLeaves.Append("<td >" + leavetype + "</td>");
                            sbLeaves.Append("<td align='center'>" + dr["eligible"].ToString() + "</td>");
                            // A count whose text is exactly "0" is shown plain. Any other count
                            // becomes a link calling showLeaveDetails with the leave ID, a type
                            // letter ('a' applied, 'g' approved, 'p' pending, 'd' declined) and a
                            // popup title.
                            sbLeaves.Append("<td class='lightorange_1' align='center'>" + (applied == "0" ? "0" : "<div class='spanLink' onclick=\"showLeaveDetails(" + leaveid + ",'a','" + leavetype + " applied leaves')\">" + applied + "</div>") + "</td>");
                            sbLeaves.Append("<td class='lightgreen_1' align='center'>" + (approved == "0" ? "0" : "<div class='spanLink' onclick=\"showLeaveDetails(" + leaveid + ",'g','" + leavetype + " approved leaves')\">" + approved + "</div>") + "</td>");
                            sbLeaves.Append("<td class='lightpurple_1' align='center'>" + (pending == "0" ? "0" : "<div class='spanLink' onclick=\"showLeaveDetails(" + leaveid + ",'p','" + leavetype + " pending leaves')\">" + pending + "</div>") + "</td>");
                            sbLeaves.Append("<td class='lightred_1' align='center'>" + (declined == "0" ? "0" : "<div class='spanLink' onclick=\"showLeaveDetails(" + leaveid + ",'d','" + leavetype + " declined leaves')\">" + declined + "</div>") + "</td>");
                            sbLeaves.Append("<td class='lightred_1' align='center' name='available'>" + available + "</td>");
                            sbLeaves.Append("</tr>");
                        }
                        // The Request Leave button appears only when at least one leave row was
                        // listed.
                        sbLeaves.Append("<tr><td colspan='8' align='center'><input type = 'button' class = 'buttonStyle' value = 'Request Leave' onclick='onRequestLeaveClick()'/></td></tr>");
                        sbLeaves.Append("</table>");
                    }
                    else
                        sbLeaves.Append("<span class = 'style24'> Sorry. Leaves are not set for you. Please contact HR department.</span>");
                }
                else
                    sbLeaves.Append("<span class = 'style24'> Sorry. Error while getting staff leaves.</span>");
            }
            else
                sbLeaves.Append("<span class = 'style24'>Invalid academic year</span>");
        }
        else
            sbLeaves.Append("<span class = 'style24'>Sorry. Your session is expired. Please login again.</span>");
        return sbLeaves.ToString();
    }

    /// <summary>
    /// Lists the individual leave entries for one leave ID and one status letter. Only applied
    /// ('a') listings can offer cancel checkboxes.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string ShowStaffLeaveDetails(int lid, string type)
    {
        StringBuilder sbDetails = new StringBuilder();
        if (HttpContext.Current.Session["UserId"] != null)
        {
            int employeeId = Convert.ToInt32(HttpContext.Current.Session["UserId"].ToString());
            // Only the four letters produced by showLeaves are processed; any other type adds no
            // rows and no table opening tag.
            if ((type == "a") || (type == "g") || (type == "d") || (type == "p"))
            {
                // Starts as '-' and is overwritten through ref by getLeaveDetails. The value 'H'
                // widens which applied rows can be cancelled.
                char approver = '-';
                objAdmin = new CAPAdminDAL();
                sbDetails.Append("<table id = 'tblDetails' cellpadding='2' cellspaing='0' class='popupTable' width='100%'>");
                DataTable dt = objAdmin.getLeaveDetails(employeeId, lid, type, ref approver);
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    int i = 1;
                    sbDetails.Append("<tr class='gvHeaderStyle'>");
                    sbDetails.Append("<td>Sl.No</td>");
                    sbDetails.Append("<td>From Date</td>");
                    sbDetails.Append("<td>To Date</td>");
                    sbDetails.Append("<td>No of Days</td>");
                    sbDetails.Append("<td>HOD's Remarks</td>");
                    sbDetails.Append("<td>Principal's Remarks</td>");
                    sbDetails.Append("<td>Cancel</td>");
                    sbDetails.Append("</tr>");
                    bool atleastone = false;
                    foreach (DataRow dr in dt.Rows)
                    {
                        string cstatus = dr["cstatus"].ToString();
                        string status = dr["status"].ToString();
                        // Rows with an empty cstatus are skipped and do not use up a serial
                        // number.
                        if (cstatus != "")
                        {
                            sbDetails.Append("<tr>");
                            sbDetails.Append("<td>" + i + "</td>");
                            sbDetails.Append("<td>" + dr["FromDate"].ToString() + "</td>");
                            sbDetails.Append("<td>" + dr["ToDate"].ToString() + "</td>");
                            sbDetails.Append("<td>" + dr["NoofDays"].ToString() + "</td>");
                            sbDetails.Append("<td>" + HttpUtility.HtmlEncode(dr["HODRemarks"].ToString()) + "</td>");
                            sbDetails.Append("<td>" + HttpUtility.HtmlEncode(dr["PrincipalRemarks"].ToString()) + "</td>");
                            sbDetails.Append("<td align='center'>");
                            // Status "C" or "D" shows Cancelled. Otherwise, in an applied listing,
                            // a row is cancellable when cstatus is "P", or when approver is 'H'
                            // and status is "P". All other rows leave the cell empty.
                            if ((status == "C") || (status == "D"))
                                sbDetails.Append("Cancelled");
                            else if (type == "a")
                            {
                                if ((cstatus == "P") || ((approver == 'H') && (status == "P")))
                                {
                                    // The checkbox value is the entry's slno, the same kind of
                                    // number CancelLeave takes in arrslno.
                                    sbDetails.Append("<input type='checkbox' value='" + dr["slno"].ToString() + "' name='leaveslno'>");
                                    atleastone = true;
                                }
                            }
                            sbDetails.Append("</td>");
                            sbDetails.Append("</tr>");
                            i++;
                        }
                    }
                    // The Cancel button is added only when at least one checkbox was written.
                    if (atleastone)
                        sbDetails.Append("<tr><td align='center' colspan='7'><input type='button' value='Cancel' class='buttonStyle' onclick='onStaffLeaveCancelClick()'/></td></tr>");
                }
                else
                    sbDetails.Append("<tr><td colspan='6' class = 'style24'> Sorry. Data could not be retrieved. Please try again.</td></tr>");
            }
        }
        else
            sbDetails.Append("<tr><td colspan='6' class = 'style24'> Sorry. Session expired. Please login again.</td></tr>");
        sbDetails.Append("</table>");
        return sbDetails.ToString();
    }

    /// <summary>
    /// Stores a leave request without substitute arrangements: the work-order table is null and the
    /// last flag is true, unlike SubstituteFacultySave. It returns the DAL's string, or "SE" when
    /// UserId is missing.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string SaveStaffLeave(int leaveId, string leaveFrom, string leaveTo, string halfdaytype, string leavereason, string filename)
    {
        string result = string.Empty;
        if (HttpContext.Current.Session["UserId"] != null)
        {
            CAPEmpDAL objEmp = new CAPEmpDAL();
            // Empty dates are passed through unconverted; non-empty ones go through
            // General.DateConversion.
            if (leaveTo != "")
                leaveTo = General.DateConversion(leaveTo);
            if (leaveFrom != "")
                leaveFrom = General.DateConversion(leaveFrom);
            result = objEmp.InsertUpdateStaffLeave(0, Convert.ToInt32(Session["UserId"]), leaveId, leaveFrom, leaveTo, halfdaytype, 'P', null, leavereason, filename, true);
        }
        else
            result = "SE";
        return result;
    }

    /// <summary>
    /// Lists the class periods falling in the requested leave range, each with a dropdown of
    /// possible substitutes.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string ShowFacultyClasses(string leavefrom, string leaveto, string halfdaytype)
    {
        StringBuilder sbclasses = new StringBuilder();
        if (HttpContext.Current.Session["UserId"] != null)
        {
            int employeeId = Convert.ToInt32(HttpContext.Current.Session["UserId"].ToString());
            objAdmin = new CAPAdminDAL();
            string message = "";
            // Unlike SaveStaffLeave, both dates are converted unconditionally.
            leavefrom = General.DateConversion(leavefrom);
            leaveto = General.DateConversion(leaveto);
            // halfdaytype must be exactly one character or char.Parse throws. A non-empty message
            // filled through ref is returned as the whole output.
            DataTable dtfacultyclasses = objAdmin.GetEmployeeWorkOrder(employeeId, leavefrom, leaveto, char.Parse(halfdaytype), ref message);
            if (message == "")
            {
                if (dtfacultyclasses != null)
                {
                    // An empty work-order table produces an empty string, not a table.
                    if (dtfacultyclasses.Rows.Count > 0)
                    {
                        sbclasses.Append("<table id='tblfacultyclasswork' width='95%' cellpadding='2' cellspacing='0' class='popupTable'>");
                        sbclasses.Append("<tr class='gvHeaderStyle'>");
                        sbclasses.Append("<td align='center'>S.No</td>");
                        sbclasses.Append("<td align='center'>Date</td>");
                        sbclasses.Append("<td align='left'>Program</td>");
                        sbclasses.Append("<td align='left'>Semester & Branch</td>");
                        sbclasses.Append("<td align='center'>Section</td>");
                        sbclasses.Append("<td align='center'>Period</td>");
                        sbclasses.Append("<td align='left'>Course</td>");
                        sbclasses.Append("<td align='left'>Substitute</td>");
                        sbclasses.Append("</tr>");
                        int i = 1;
                        CAPEmpDAL objEmp = new CAPEmpDAL();
                        // The department's employee list is fetched once and reused for every row.
                        // A missing Departmentid converts to 0.
                        DataTable dtemployees = objEmp.GetEmployeeList(Convert.ToInt16(HttpContext.Current.Session["Departmentid"]), 'T');
                        foreach (DataRow dr in dtfacultyclasses.Rows)
                        {
                            // Each row works on its own copy, so faculty added for one class do
                            // not appear in other rows' dropdowns.
                            DataTable dt = dtemployees.Copy();
                            DataSet ds = objAdmin.GetAssignedFaculty(Convert.ToInt16(dr["courseid"]), Convert.ToInt16(dr["branchid"]), Convert.ToInt16(dr["semesterid"]), Convert.ToInt16(dr["sectionname"]));
                            StringBuilder sbemployeelist = new StringBuilder();
                            sbemployeelist.Append("<select><option value='0'>-Select Substitute-</option>");
                            DataRow[] drselected;
                            // Assigned faculty are merged only when the data set has at least two
                            // tables, and only the first table is read.
                            if ((ds != null) && (ds.Tables.Count > 1))
                            {
                                DataTable dtassigned = ds.Tables[0];
                                foreach (DataRow drassigned in dtassigned.Rows)
                                {
                                    // The requester is never offered. Assigned faculty already in
                                    // the department list are not added again, since the check
                                    // runs against the uncopied dtemployees.
                                    if (employeeId != Convert.ToInt32(drassigned["employeeid"]))
                                    {
                                        drselected = dtemployees.Select("employeeid=" + drassigned["employeeid"].ToString());
                                        if (drselected.Length == 0)
                                        {
                                            DataRow drnew = dt.NewRow();
                                            drnew["employeeid"] = drassigned["employeeid"];
                                            drnew["employeename"] = drassigned["employeename"];
                                            dt.Rows.Add(drnew);
                                        }
                                    }
                                }
                            }
                            // Excludes the requester and sorts by name. For example, rows for
                            // employees 7 "Ravi" and 3 "Anu", with requester 5, give the options
                            // Anu (3) and then Ravi (7).
                            drselected = dt.Select("employeeid<>" + employeeId, "employeename");
                            foreach (DataRow dremployee in drselected)
                                sbemployeelist.Append("<option value='" + dremployee["employeeid"].ToString() + "'>" + HttpUtility.HtmlEncode(dremployee["employeename"].ToString()) + "</option>");
                            sbemployeelist.Append("</select>");
                            // The row's name attribute holds its selectionid, the value
                            // SubstituteFacultySave takes in arrselectionid.
                            sbclasses.Append("<tr name='" + dr["selectionid"].ToString() + "'>");
                            sbclasses.Append("<td align='center'>" + i + "</td>");
                            sbclasses.Append("<td align='center'>" + dr["ldate"].ToString() + "</td>");
                            sbclasses.Append("<td align='left'>" + dr["coursename"].ToString() + "</td>");
                            // The branch code is appended after a comma only when present, e.g.
                            // "III, CSE" versus "III".
                            sbclasses.Append("<td align='left'>" + dr["semestername"].ToString() + (dr["branchcode"].ToString() != "" ? ", " + dr["branchcode"].ToString() : "") + "</td>");
                            sbclasses.Append("<td align='center'>" + General.GetSectionName(Convert.ToInt16(dr["sectionname"])) + "</td>");
                            sbclasses.Append("<td align='center'>" + dr["period"].ToString() + "</td>");
                            sbclasses.Append("<td align='left'>" + dr["subjectcode"].ToString() + "</td>");
                            sbclasses.Append("<td align='left'>" + sbemployeelist.ToString() + "</td>");
                            sbclasses.Append("</tr>");
                            i++;
                        }
                        sbclasses.Append("<tr>");
                        sbclasses.Append("<td colspan='4' align='right'><input type='button' value='Save' class='newbuttonStyle' onclick='onSubstituteSaveClick()'/></td>");
                        // Cancel clears the client container and resizes the frame without calling
                        // the server.
                        sbclasses.Append("<td colspan='4' align='left'><input type='button' value='Cancel' class='newbuttonStyle' onclick=\"$('#divclasses').html('');ResizeIFrame();\"/></td>");
                        sbclasses.Append("</tr>");
                        sbclasses.Append("</table>");
                    }
                }
                else
                    sbclasses.Append("Error while getting class work details");
            }
            else
                sbclasses.Append(message);
        }
        else
            sbclasses.Append("SE");
        return sbclasses.ToString();
    }

    /// <summary>
    /// Builds one work-order row per class period and stores it with the leave request in a single
    /// InsertUpdateStaffLeave call.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string SubstituteFacultySave(int leaveid, int[] arrselectionid, int[] arrperiod, int[] arrproposedfaculty, string[] arrleavedate, string fromdate, string todate, string halfdaytype, string leavereason, string filename)
    {
        string result = "";
        if (HttpContext.Current.Session["UserId"] != null)
        {
            int employeeId = Convert.ToInt32(HttpContext.Current.Session["UserId"].ToString());
            // These column names and types make up the table shape passed to
            // InsertUpdateStaffLeave. ID, PSID and leaveslno are left empty on every row.
            DataTable dtworkorder = new DataTable();
            dtworkorder.Columns.Add("ID", typeof(int));
            dtworkorder.Columns.Add("SelectionID", typeof(int));
            dtworkorder.Columns.Add("Period", typeof(short));
            dtworkorder.Columns.Add("EID", typeof(int));
            dtworkorder.Columns.Add("PEID", typeof(int));
            dtworkorder.Columns.Add("HODApproval", typeof(bool));
            dtworkorder.Columns.Add("PrincipalApproval", typeof(bool));
            dtworkorder.Columns.Add("RDate", typeof(DateTime));
            dtworkorder.Columns.Add("PSID", typeof(short));
            dtworkorder.Columns.Add("AStatus", typeof(bool));
            dtworkorder.Columns.Add("leaveslno", typeof(int));
            // The four arrays are parallel by index. arrperiod, arrproposedfaculty and
            // arrleavedate must be at least as long as arrselectionid, or indexing throws. An
            // empty arrselectionid saves the leave with an empty work-order table.
            for (int i = 0; i < arrselectionid.Length; i++)
            {
                DataRow dr = dtworkorder.NewRow();
                dr["SelectionID"] = arrselectionid[i];
                dr["Period"] = arrperiod[i];
                dr["EID"] = employeeId;
                dr["PEID"] = arrproposedfaculty[i];
                // Every new row starts with both approvals and the acceptance flag false.
                dr["HODApproval"] = false;
                dr["PrincipalApproval"] = false;
                dr["RDate"] = General.DateConversion(arrleavedate[i]);
                dr["AStatus"] = false;
                dtworkorder.Rows.Add(dr);
            }
            fromdate = General.DateConversion(fromdate);
            todate = General.DateConversion(todate);
            CAPEmpDAL objEmp = new CAPEmpDAL();
            // Same call as SaveStaffLeave, but with the work-order table and the last flag false.
            result = objEmp.InsertUpdateStaffLeave(0, employeeId, leaveid, fromdate, todate, halfdaytype, 'P', dtworkorder, leavereason, filename, false);
        }
        else
            result = "SE";
        return result;
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string CancelLeave(int[] arrslno)
    {
        // Only LevelId is checked here. The session UserId is converted and sent with 'S' to
        // CancelApprovedLeave, whose string result is returned unchanged.
        if (HttpContext.Current.Session["LevelId"] != null)
        {
            CAPAdminDAL objAdmin = new CAPAdminDAL();
            return objAdmin.CancelApprovedLeave(arrslno, 'S', Convert.ToInt32(HttpContext.Current.Session["UserId"]));
        }
        else
            return "SE";
    }
}
