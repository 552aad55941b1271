/*
 * Builds HTML table fragments of substitute requests on the server for browser script, which gets
 * them through the Ajax-marked methods. Every report method takes the user id from
 * Session["UserId"] and queries showSubstituteRequests, which returns two tables. Table 0 holds
 * access details such as LevelName and DepartmentId, and table 1 holds the request rows.
 * showReport reads the level and returns one of three things: the full row table for faculty, a
 * staff picker for HOD users, or department and staff pickers for anyone else. Those pickers'
 * onchange handlers call client functions that fetch the rows. showReportDetails, getReport and
 * showReportold rebuild rows or pickers for the chosen filters, and fillStaff lists one
 * department's staff.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using System.IO;
using NsCAPDAL;

public partial class Academics_SubstituteRequestReport : System.Web.UI.Page
{
    /// <summary>
    /// Shared data-access object. Each method that queries data assigns a fresh CAPAdminDAL here
    /// before its first call, so no method relies on an instance left by an earlier request.
    /// </summary>
    CAPAdminDAL objAdmin;

    /// <summary>
    /// Runs on every request to the page itself, not on the Ajax calls handled by the methods
    /// below.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page class with the Ajax library so that the methods marked with
        // Ajax.AjaxMethod get client-side proxies that script can call by name.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_SubstituteRequestReport));
        // The body onload hook is set only on the first GET, because postbacks keep the attribute
        // in the master page's state and a second Add would not be needed.
        if (!IsPostBack)
        {
            // The master page's body element is looked up by id. If the master page has no control
            // named MasterBody, the lookup yields null and no hook is set.
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
                body.Attributes.Add("onload", "_onBodyLoad()");
        }
    }
    /// <summary>
    /// Entry report for the signed-in user, with the layout chosen by the level in the first access
    /// row. Faculty get the complete nine-column table of their requests. HOD users get only a
    /// heading and a staff picker, and other levels get department and staff pickers. In those two
    /// cases the client loads the rows separately. The four arguments are passed unchanged to
    /// showSubstituteRequests. A value of -1 for deptid or staffid selects "All" in the matching
    /// picker.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string showReport(string fdate, string tdate, int deptid, int staffid)
    {
        // Every path appends the closing </table> at the end, so the result is always a single
        // well-formed table element, even when it is empty.
        StringBuilder sb = new StringBuilder();
        sb.Append("<table id = 'tblReport' cellpadding='2' style='background-color:White;'>");
        // Without a user id in session, no query runs and the table holds only the session-expired
        // row.
        if (Session["UserId"] != null)
        {
            int eid = System.Convert.ToInt32(Session["UserId"]);
            objAdmin = new CAPAdminDAL();
            // The raw, unencoded date strings go to the data layer. Table 0 is read for the
            // caller's level and department, and table 1 for the request rows.
            DataSet ds = objAdmin.showSubstituteRequests(eid, fdate, tdate, deptid, staffid);
            // The dates are HTML-encoded only after the query, so that the query sees the exact
            // input while the markup below gets text that cannot break the table.
            fdate = HttpUtility.HtmlEncode(fdate);
            tdate = HttpUtility.HtmlEncode(tdate);
            // A null dataset or one with no tables produces just an empty table, with no heading
            // or message.
            if (ds != null && ds.Tables.Count > 0)
            {
                DataTable dtaccess = ds.Tables[0];
                DataTable dtreports = ds.Tables[1];
                // Serial numbers start at 1 and go up by one for each row written, so the first
                // column shows 1, 2, 3… in the order the data layer returned the rows.
                int cnt = 1;
                // Only the first access row decides the layout. The comparison lowercases the
                // value first, so "Faculty" and "FACULTY" both match, while a value with extra
                // spaces does not.
                if (dtaccess.Rows[0]["LevelName"].ToString().ToLower().Equals("faculty"))
                {
                    // A faculty user with no rows in the period gets a single message row instead
                    // of the header.
                    if ((dtreports != null) && (dtreports.Rows.Count > 0))
                    {
                        // The heading spans nine columns to match the nine header cells written
                        // next.
                        sb.Append("<tr><td class = 'style24' colspan = '9' align = 'center'> Report on Substitutes during the period from &nbsp; " + fdate + " &nbsp; to  &nbsp;" + tdate + "</td></tr>");
                        sb.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Class</td><td class = 'cellBorder'>Period</td><td class = 'cellBorder'>Subject</td><td class = 'cellBorder'>Substitute</td><td class = 'cellBorder'>Department</td><td class = 'cellBorder'>Subject Proposed(Held)</td><td class = 'cellBorder'>Status</td></tr>");
                        string course;
                        foreach (DataRow row in dtreports.Rows)
                        {
                            // Branch is tested against the empty string. A DBNull value also
                            // becomes "" through ToString, so a missing branch takes the short
                            // form too.
                            if (row["Branch"].ToString().Equals(""))
                            {
                                // For example, CourseName "BTech" and SemesterName "Sem3" give
                                // "BTech_Sem3" when there is no branch, and "BTech_CSE_Sem3" when
                                // Branch is "CSE".
                                course = row["CourseName"].ToString() + "_" + row["SemesterName"].ToString();
                            }
                            else
                            {
                                course = row["CourseName"].ToString() + "_" + row["Branch"].ToString() + "_" + row["SemesterName"].ToString();
                            }

                            sb.Append("<tr>");
                            sb.Append("<td class = 'cellBorder'>" + cnt + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + row["RequestDate"].ToString() + "</td>");
                            // The composed class name is encoded once as a whole, so characters
                            // from any of its three parts are escaped.
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(course) + "</td>");
                            sb.Append("<td class = 'cellBorder'> " + row["Period"].ToString() + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["SubjectName"].ToString()) + "</td>");
                            // In this faculty layout, the Substitute column is filled from
                            // ProposedFaculty.
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedFaculty"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["DepartmentName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'> " + HttpUtility.HtmlEncode(row["ProposedSubject"].ToString()) + "</td>");
                            // The status is tested in order, with exact case-sensitive matches.
                            // Both approvals give green "Approved". HOD "Approved" with any other
                            // principal value gives blue "Approved By HOD". Everything else gives
                            // red "Not Approved", including a principal approval without HOD
                            // approval.
                            if (row["ApprovalByHOD"].ToString().Equals("Approved") && row["ApprovalByPrincipal"].ToString().Equals("Approved"))
                            {
                                sb.Append("<td class = 'cellBorder' style = 'color:green'> Approved </td>");
                            }
                            else if (row["ApprovalByHOD"].ToString().Equals("Approved"))
                            {
                                sb.Append("<td class = 'cellBorder' style = 'color:blue'>Approved By HOD</td>");
                            }
                            else
                            {
                                sb.Append("<td class = 'cellBorder' style = 'color:red'>Not Approved </td>");
                            }
                            sb.Append("</tr>");
                            cnt++;
                        }
                    }
                    else
                    {
                        // This message row has no colspan, so it sits in the first column of the
                        // table.
                        sb.Append("<tr><td class = 'style24' align = 'center'> No Substitutes requests during the period from &nbsp; " + fdate + " &nbsp; to  &nbsp;" + tdate + "</td></tr>");
                    }
                }
                else if (dtaccess.Rows[0]["LevelName"].ToString().ToLower().Equals("hod"))
                {
                    // The picker is built as a server control only to produce its markup. It is
                    // never added to the page's control tree.
                    DropDownList ddlstaff = new DropDownList();
                    ddlstaff.DataTextField = "EmployeeName";
                    ddlstaff.DataValueField = "EID";
                    // The department comes from the first access row, not from the deptid
                    // argument. Convert.ToInt16 throws for values above 32767, and for text that
                    // is not a number.
                    ddlstaff.DataSource = objAdmin.showDeptStaff(System.Convert.ToInt16(dtaccess.Rows[0]["DepartmentId"].ToString()));
                    // DataBind fills the items from the staff table, with EmployeeName as the
                    // option text and EID as the option value.
                    ddlstaff.DataBind();
                    // The fixed ID becomes the element id in the rendered markup, which is how the
                    // client script can find the selected staff member.
                    ddlstaff.ID = "ddlstaff";
                    ddlstaff.Style.Value = "width:auto";
                    ListItem li = new ListItem();
                    li.Text = "All";
                    li.Value = "0";
                    // "All" with value 0 is inserted after DataBind. Binding first and inserting
                    // second keeps the item, because binding replaces the existing items.
                    ddlstaff.Items.Insert(0, li);
                    // -1 means no staff member has been chosen yet, so the "All" item at index 0
                    // is selected.
                    if (staffid == -1)
                    {
                        ddlstaff.SelectedIndex = 0;

                    }
                    else
                    {
                        // If no option carries the staffid value, FindByValue returns null,
                        // IndexOf returns -1, and the selection is cleared. No option is marked
                        // selected, so the browser shows the first one, "All".
                        ddlstaff.SelectedIndex = ddlstaff.Items.IndexOf(ddlstaff.Items.FindByValue(staffid.ToString()));
                    }
                    // Changing the staff member calls the client function showReportDetails, which
                    // is where the row table comes from for this level.
                    ddlstaff.Attributes.Add("onchange", "showReportDetails()");
                    StringWriter swstaff = new StringWriter();
                    HtmlTextWriter textWriterstaff = new HtmlTextWriter(swstaff);
                    // The control writes its select markup through the HtmlTextWriter into the
                    // StringWriter. InnerWriter.ToString below returns that text for embedding.
                    ddlstaff.RenderControl(textWriterstaff);
                    sb.Append("<tr><td class = 'style24' align = 'center' colspan = '9'> Substitute Requests during the period from &nbsp;" + fdate + " &nbsp;to&nbsp;" + tdate + "</td></tr>");
                    sb.Append("<tr><td>&nbsp;</td></tr>");
                    // The rendered select element is placed inside a table cell, so the whole
                    // response stays one table string.
                    sb.Append("<tr><td align = 'center' class = 'style24' colspan = '9'>Faculty:&nbsp;" + textWriterstaff.InnerWriter.ToString() + "</td></tr>");
                    sb.Append("<tr><td>&nbsp;</td></tr>");
                }
                else
                {
                    DropDownList ddldept = new DropDownList();
                    ddldept.DataTextField = "DepartmentName";
                    ddldept.DataValueField = "DepartmentId";
                    // The department list is not filtered by the user's own department.
                    ddldept.DataSource = objAdmin.showDepartments();
                    ddldept.DataBind();
                    ddldept.Style.Value = "width:auto";
                    ListItem li = new ListItem();
                    li.Value = "0";
                    li.Text = "All";
                    ddldept.Items.Insert(0, li);
                    ddldept.ID = "ddldept";
                    // deptid -1 selects "All" (value 0). Any other id selects the matching
                    // department, or clears the selection when none matches.
                    if (deptid == -1)
                    {
                        ddldept.SelectedIndex = 0;
                    }
                    else
                    {
                        ddldept.SelectedIndex = ddldept.Items.IndexOf(ddldept.Items.FindByValue(deptid.ToString()));
                    }
                    // Changing the department calls the client fillstaff function, so the staff
                    // list can follow the new department.
                    ddldept.Attributes.Add("onchange", "fillstaff()");
                    DropDownList ddlstaff = new DropDownList();
                    ddlstaff.DataTextField = "EmployeeName";
                    ddlstaff.DataValueField = "EID";
                    // The staff list is loaded with the raw deptid, including -1 when no
                    // department has been chosen. What that returns depends on showAllStaff.
                    ddlstaff.DataSource = objAdmin.showAllStaff(deptid);
                    ddlstaff.DataBind();
                    ddlstaff.Style.Value = "width:auto";
                    // The "All" item is added after binding here as well, for the same reason as
                    // in the HOD picker.
                    ddlstaff.Items.Insert(0, new ListItem("All", "0"));
                    ddlstaff.ID = "ddlstaff";
                    if (staffid == -1)
                    {
                        ddlstaff.SelectedIndex = 0;
                    }
                    else
                    {
                        ddlstaff.SelectedIndex = ddlstaff.Items.IndexOf(ddlstaff.Items.FindByValue(staffid.ToString()));
                    }
                    // Changing the staff member calls the client function showReportDetails, as in
                    // the HOD branch.
                    ddlstaff.Attributes.Add("onchange", "showReportDetails()");
                    StringWriter swdept = new StringWriter();
                    HtmlTextWriter textWriterdept = new HtmlTextWriter(swdept);
                    // The two pickers are rendered through separate writers, so each can be placed
                    // in its own labelled row.
                    ddldept.RenderControl(textWriterdept);
                    StringWriter swstaff = new StringWriter();
                    HtmlTextWriter textWriterstaff = new HtmlTextWriter(swstaff);
                    ddlstaff.RenderControl(textWriterstaff);
                    sb.Append("<tr><td>&nbsp;</td></tr>");
                    // These rows span eleven columns, matching the eleven-column table that
                    // showReportDetails and getReport write for this level.
                    sb.Append("<tr><td align = 'center' colspan = '11' class = 'style24'>Department:&nbsp;" + textWriterdept.InnerWriter.ToString() + "</td></tr>");
                    sb.Append("<tr><td>&nbsp;</td></tr>");
                    sb.Append("<tr><td align = 'center' colspan='11' class = 'style24'>Faculty:&nbsp;" + textWriterstaff.InnerWriter.ToString() + "</td></tr>");
                    sb.Append("<tr><td>&nbsp;</td></tr>");
                }
            }
        }
        else
        {
            sb.Append("<tr><td class = 'style24' align = 'center'> Session expired. Please login again.</td></tr>");
        }
        sb.Append("</table>");
        return sb.ToString();
    }

    /// <summary>
    /// Same session check, query and level switch as showReport. The HOD and other-level branches
    /// differ: they write the picker rows and the request rows together, but only when rows exist.
    /// Their pickers call the client getReport, not showReportDetails, and the dates come from
    /// RDate instead of RequestDate.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string showReportold(string fdate, string tdate, int deptid, int staffid)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<table id = 'tblReport' cellpadding='2' style='background-color:White;'>");
        // Without a session user, this method returns the session-expired row just as showReport
        // does.
        if (Session["UserId"] != null)
        {
            int eid = System.Convert.ToInt32(Session["UserId"]);
            objAdmin = new CAPAdminDAL();
            DataSet ds = objAdmin.showSubstituteRequests(eid, fdate, tdate, deptid, staffid);
            fdate = HttpUtility.HtmlEncode(fdate);
            tdate = HttpUtility.HtmlEncode(tdate);
            if (ds != null && ds.Tables.Count > 0)
            {
                DataTable dtaccess = ds.Tables[0];
                // Table 1 is read for every level here, because all three branches may write
                // request rows from it.
                DataTable dtreports = ds.Tables[1];
                int cnt = 1;
                if (dtaccess.Rows[0]["LevelName"].ToString().ToLower().Equals("faculty"))
                {
                    if ((dtreports != null) && (dtreports.Rows.Count > 0))
                    {
                        sb.Append("<tr><td class = 'style24' colspan = '9' align = 'center'> Report on Substitutes during the period from &nbsp; " + fdate + " &nbsp; to  &nbsp;" + tdate + "</td></tr>");
                        sb.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Class</td><td class = 'cellBorder'>Period</td><td class = 'cellBorder'>Subject</td><td class = 'cellBorder'>Substitute</td><td class = 'cellBorder'>Department</td><td class = 'cellBorder'>Subject Proposed(Held)</td><td class = 'cellBorder'>Status</td></tr>");
                        string course;
                        foreach (DataRow row in dtreports.Rows)
                        {
                            if (row["Branch"].ToString().Equals(""))
                            {
                                course = row["CourseName"].ToString() + "_" + row["SemesterName"].ToString();
                            }
                            else
                            {
                                course = row["CourseName"].ToString() + "_" + row["Branch"].ToString() + "_" + row["SemesterName"].ToString();
                            }

                            sb.Append("<tr>");
                            sb.Append("<td class = 'cellBorder'>" + cnt + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + row["RequestDate"].ToString() + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(course) + "</td>");
                            sb.Append("<td class = 'cellBorder'> " + row["Period"].ToString() + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["SubjectName"].ToString()) + "</td>");
                            // The faculty layout here fills the Substitute column from
                            // EmployeeName, while showReport uses ProposedFaculty for the same
                            // column.
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["EmployeeName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["DepartmentName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'> " + HttpUtility.HtmlEncode(row["ProposedSubject"].ToString()) + "</td>");
                            if (row["ApprovalByHOD"].ToString().Equals("Approved") && row["ApprovalByPrincipal"].ToString().Equals("Approved"))
                            {
                                // The status colour is written as a color attribute on the cell
                                // rather than as a style, unlike the other methods.
                                sb.Append("<td class = 'cellBorder' color = 'green'> Approved </td>");
                            }
                            else if (row["ApprovalByHOD"].ToString().Equals("Approved"))
                            {
                                sb.Append("<td class = 'cellBorder' color = 'blue'>Approved By HOD</td>");
                            }
                            else
                            {
                                sb.Append("<td class = 'cellBorder' color = 'red'>Not Approved </td>");
                            }
                            sb.Append("</tr>");
                            cnt++;
                        }
                    }
                    else
                    {
                        sb.Append("<tr><td class = 'style24' align = 'center'> No Substitutes requests during the period from &nbsp; " + fdate + " &nbsp; to  &nbsp;" + tdate + "</td></tr>");
                    }
                }
                else if (dtaccess.Rows[0]["LevelName"].ToString().ToLower().Equals("hod"))
                {
                    DropDownList ddlstaff = new DropDownList();
                    ddlstaff.DataTextField = "EmployeeName";
                    ddlstaff.DataValueField = "EID";
                    // The HOD's department again comes from the first access row, converted to
                    // Int16 as in showReport.
                    ddlstaff.DataSource = objAdmin.showDeptStaff(System.Convert.ToInt16(dtaccess.Rows[0]["DepartmentId"].ToString()));
                    ddlstaff.DataBind();
                    ddlstaff.ID = "ddlstaff";
                    ddlstaff.Style.Value = "width:auto";
                    ListItem li = new ListItem();
                    li.Text = "All";
                    li.Value = "0";
                    ddlstaff.Items.Insert(0, li);
                    if (staffid == -1)
                    {
                        ddlstaff.SelectedIndex = 0;

                    }
                    else
                    {
                        ddlstaff.SelectedIndex = ddlstaff.Items.IndexOf(ddlstaff.Items.FindByValue(staffid.ToString()));
                    }
                    // The staff picker calls the client getReport with no arguments.
                    ddlstaff.Attributes.Add("onchange", "getReport()");
                    StringWriter swstaff = new StringWriter();
                    HtmlTextWriter textWriterstaff = new HtmlTextWriter(swstaff);
                    ddlstaff.RenderControl(textWriterstaff);
                    // When the period has no rows, neither the heading nor the picker is written,
                    // only the message row. The user then has no picker to change the filter from
                    // this response.
                    if ((dtreports != null) && (dtreports.Rows.Count > 0))
                    {
                        sb.Append("<tr><td class = 'style24' align = 'center'> Substitute Requests during the period from &nbsp;" + fdate + " &nbsp;to&nbsp;" + tdate + "</td></tr>");
                        sb.Append("<tr><td>&nbsp;</td></tr>");
                        // The picker row has no label or colspan, unlike the labelled rows in the
                        // other-level branch.
                        sb.Append("<tr><td align = 'center'>" + textWriterstaff.InnerWriter.ToString() + "</td></tr>");
                        sb.Append("<tr><td>&nbsp;</td></tr>");
                        int srno = 1;
                        // The HOD table has ten columns, with Faculty inserted after Sl.No. This
                        // header uses the dvHeaderStyle class, where the other headers use
                        // gvHeaderStyle.
                        sb.Append("<tr class = 'dvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Faculty</td><td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Class</td><td class = 'cellBorder'>Period</td><td class = 'cellBorder'>Subject</td><td class = 'cellBorder'>Substitute</td><td class = 'cellBorder'>Department</td><td class = 'cellBorder'>Subject Proposed(Held)</td><td class = 'cellBorder'>Status</td></tr>");

                        // srno numbers rows from 1, like cnt in the faculty branch.
                        foreach (DataRow row in dtreports.Rows)
                        {
                            string course;
                            if (row["Branch"].ToString().Equals(""))
                            {
                                course = row["CourseName"].ToString() + "_" + row["SemesterName"].ToString();
                            }
                            else
                            {
                                course = row["CourseName"].ToString() + "_" + row["Branch"].ToString() + "_" + row["SemesterName"].ToString();
                            }
                            sb.Append("<tr>");
                            sb.Append("<td class = 'cellBorder'>" + srno + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["EmployeeName"].ToString()) + "</td>");
                            // Dates in this method's HOD and other-level branches come from the
                            // RDate column.
                            sb.Append("<td class = 'cellBorder'>" + row["RDate"].ToString() + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(course) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + row["Period"].ToString() + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["SubjectName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedFaculty"].ToString()) + "</td>");
                            // The department cell reads the Department column here, while the
                            // other-level layout reads DepartmentName and
                            // ProposedFacultyDepartment.
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["Department"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedSubject"].ToString()) + "</td>");
                            if (row["ApprovalByHOD"].ToString().Equals("Approved") && row["ApprovalByPrincipal"].ToString().Equals("Approved"))
                            {
                                sb.Append("<td class = 'cellBorder' color = 'green'> Approved </td>");
                            }
                            else if (row["ApprovalByHOD"].ToString().Equals("Approved"))
                            {
                                sb.Append("<td class = 'cellBorder' color = 'blue'>Approved By HOD</td>");
                            }
                            else
                            {
                                sb.Append("<td class = 'cellBorder' color = 'red'>Not Approved </td>");
                            }
                            sb.Append("</tr>");
                            srno++;
                        }
                    }
                    else
                    {
                        sb.Append("<tr><td class = 'style24' align = 'center'> No Substitutes requests during the period from &nbsp; " + fdate + " &nbsp; to  &nbsp;" + tdate + "</td></tr>");
                    }
                }
                else
                {
                    DropDownList ddldept = new DropDownList();
                    ddldept.DataTextField = "DepartmentName";
                    ddldept.DataValueField = "DepartmentId";
                    ddldept.DataSource = objAdmin.showDepartments();
                    ddldept.DataBind();
                    ddldept.Style.Value = "width:auto";
                    ListItem li = new ListItem();
                    li.Value = "0";
                    li.Text = "All";
                    ddldept.Items.Insert(0, li);
                    ddldept.ID = "ddldept";
                    // deptid -1 selects "All", as in showReport.
                    if (deptid == -1)
                    {
                        ddldept.SelectedIndex = 0;
                    }
                    else
                    {
                        ddldept.SelectedIndex = ddldept.Items.IndexOf(ddldept.Items.FindByValue(deptid.ToString()));
                    }
                    // The user id is written into the handler as a number. For example, user 42
                    // yields onchange="fillstaff(42)".
                    ddldept.Attributes.Add("onchange", "fillstaff(" + eid + ")");
                    DropDownList ddlstaff = new DropDownList();
                    ddlstaff.DataTextField = "EmployeeName";
                    ddlstaff.DataValueField = "EID";
                    ddlstaff.DataSource = objAdmin.showAllStaff(deptid);
                    ddlstaff.DataBind();
                    ddlstaff.Style.Value = "width:auto";
                    ddlstaff.Items.Insert(0, new ListItem("All", "0"));
                    ddlstaff.ID = "ddlstaff";
                    if (staffid == -1)
                    {
                        ddlstaff.SelectedIndex = 0;
                    }
                    else
                    {
                        ddlstaff.SelectedIndex = ddlstaff.Items.IndexOf(ddlstaff.Items.FindByValue(staffid.ToString()));
                    }
                    // The staff picker passes the same numeric user id to the client getReport.
                    ddlstaff.Attributes.Add("onchange", "getReport(" + eid + ")");
                    StringWriter swdept = new StringWriter();
                    HtmlTextWriter textWriterdept = new HtmlTextWriter(swdept);
                    ddldept.RenderControl(textWriterdept);
                    StringWriter swstaff = new StringWriter();
                    HtmlTextWriter textWriterstaff = new HtmlTextWriter(swstaff);
                    ddlstaff.RenderControl(textWriterstaff);

                    // As in the HOD branch, an empty period produces only the message row, with no
                    // pickers.
                    if ((dtreports != null) && (dtreports.Rows.Count > 0))
                    {
                        sb.Append("<tr><td class = 'style24' align = 'center' colspan = '11'> Substitute Requests during the period from &nbsp;" + fdate + " &nbsp;to&nbsp;" + tdate + "</td></tr>");
                        sb.Append("<tr><td>&nbsp;</td></tr>");
                        // Both pickers are embedded in their own labelled rows spanning eleven
                        // columns above the data header.
                        sb.Append("<tr><td align = 'center' colspan = '11'>Department:&nbsp;" + textWriterdept.InnerWriter.ToString() + "</td></tr>");
                        sb.Append("<tr><td>&nbsp;</td></tr>");
                        sb.Append("<tr><td align = 'center' colspan='11'>Faculty:&nbsp;" + textWriterstaff.InnerWriter.ToString() + "</td></tr>");
                        sb.Append("<tr><td>&nbsp;</td></tr>");
                        int srno = 1;
                        // The header has eleven columns. The first Department column is the
                        // requesting faculty's, and the second belongs to the substitute, filled
                        // from ProposedFacultyDepartment.
                        sb.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Faculty</td><td class = 'cellBorder'>Department</td><td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Class</td><td class = 'cellBorder'>Period</td><td class = 'cellBorder'>Subject</td><td class = 'cellBorder'>Substitute</td><td class = 'cellBorder'>Department</td><td class = 'cellBorder'>Subject Proposed(Held)</td><td class = 'cellBorder'>Status</td></tr>");

                        foreach (DataRow row in dtreports.Rows)
                        {
                            string course;
                            if (row["Branch"].ToString().Equals(""))
                            {
                                course = row["CourseName"].ToString() + "_" + row["SemesterName"].ToString();
                            }
                            else
                            {
                                course = row["CourseName"].ToString() + "_" + row["Branch"].ToString() + "_" + row["SemesterName"].ToString();
                            }
                            sb.Append("<tr>");
                            sb.Append("<td class = 'cellBorder'>" + srno + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["EmployeeName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["DepartmentName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + row["RDate"].ToString() + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(course) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + row["Period"].ToString() + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["SubjectName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedFaculty"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedFacultyDepartment"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedSubject"].ToString()) + "</td>");
                            // The status rule is the same as in the faculty layout, but the colour
                            // is written as an inline style.
                            if (row["ApprovalByHOD"].ToString().Equals("Approved") && row["ApprovalByPrincipal"].ToString().Equals("Approved"))
                            {
                                sb.Append("<td class = 'cellBorder' style='color:green;'> Approved </td>");
                            }
                            else if (row["ApprovalByHOD"].ToString().Equals("Approved"))
                            {
                                sb.Append("<td class = 'cellBorder' style = 'color:blue;'>Approved By HOD</td>");
                            }
                            else
                            {
                                sb.Append("<td class = 'cellBorder' style='color:red;'>Not Approved </td>");
                            }
                            sb.Append("</tr>");
                            srno++;
                        }
                    }
                    else
                    {
                        sb.Append("<tr><td class = 'style24' align = 'center'> No Substitutes requests during the period from &nbsp; " + fdate + " &nbsp; to  &nbsp;" + tdate + "</td></tr>");
                    }
                }
            }
        }
        else
        {
            sb.Append("<tr><td class = 'style24' align = 'center'> Session expired. Please login again.</td></tr>");
        }
        sb.Append("</table>");
        return sb.ToString();
    }
    /// <summary>
    /// Lists one department's staff as a two-column table of EID and name. The attribute requests
    /// no session state, and the method reads none. When the department has no staff or the lookup
    /// returns null, the result is an empty string rather than an empty table.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string fillStaff(int deptid)
    {
        objAdmin = new CAPAdminDAL();
        StringBuilder sb = new StringBuilder();
        // deptid goes straight to showDeptStaff without the Int16 conversion the HOD branches use.
        DataTable dtstaff = objAdmin.showDeptStaff(deptid);
        if (dtstaff != null && dtstaff.Rows.Count > 0)
        {
            sb.Append("<table id = 'tblstaff' cellpadding='2' style='background-color:White;'>");
            sb.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>EID</td><td class = 'cellBorder'>EmployeeName</td></tr>");
            foreach (DataRow row in dtstaff.Rows)
            {
                sb.Append("<tr>");
                // The EID is written as is, and only the employee name is HTML-encoded.
                sb.Append("<td class = 'cellBorder'>" + row["EID"].ToString() + "</td><td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["EmployeeName"].ToString()) + "</td>");
                sb.Append("</tr>");
            }
            sb.Append("</table>");
        }
        return sb.ToString();
    }
    /// <summary>
    /// Rebuilds both pickers and the eleven-column request table for the given filters. It needs
    /// only read access to session state.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string getReport(int eid, string fdate, string tdate, int deptid, int staffid)
    {
        // Returns early with a complete session-expired table, so nothing below runs without a
        // user.
        if (Session["UserId"] == null)
            return "<table><tr><td class = 'style24' align = 'center'> Session expired. Please login again.</td></tr></table>";
        // The eid argument is replaced by the session user id. The value passed by the client,
        // such as the one embedded by showReportold's handlers, does not change the query.
        eid = System.Convert.ToInt32(Session["UserId"]);
        objAdmin = new CAPAdminDAL();
        StringBuilder sb = new StringBuilder();
        DropDownList ddldept = new DropDownList();
        ddldept.DataTextField = "DepartmentName";
        ddldept.DataValueField = "DepartmentId";
        ddldept.Style.Value = "width:auto";
        // The department picker is bound before "All" is inserted at index 0, as in the other
        // builders.
        ddldept.DataSource = objAdmin.showDepartments();
        ddldept.DataBind();
        ListItem li = new ListItem();
        li.Text = "All";
        li.Value = "0";
        ddldept.Items.Insert(0, li);
        // The branches are written the other way round from showReport, but the outcome matches:
        // -1 selects "All", and any other value selects its match or clears the selection.
        if (deptid != -1)
        {
            ddldept.SelectedIndex = ddldept.Items.IndexOf(ddldept.Items.FindByValue(deptid.ToString()));

        }
        else
        {
            ddldept.SelectedIndex = 0;
        }
        DropDownList ddlstaff = new DropDownList();
        ddlstaff.DataTextField = "EmployeeName";
        ddlstaff.DataValueField = "EID";
        // The staff list uses the raw deptid, so -1 goes to showAllStaff unchanged.
        ddlstaff.DataSource = objAdmin.showAllStaff(deptid);
        ddlstaff.DataBind();
        // The staff picker gets no ID, style or onchange handler here, so its rendered select
        // carries none of them.
        ddlstaff.Items.Insert(0, new ListItem("All", "0"));
        if (staffid != -1)
        {
            ddlstaff.SelectedIndex = ddlstaff.Items.IndexOf(ddlstaff.Items.FindByValue(staffid.ToString()));

        }
        else
        {
            ddlstaff.SelectedIndex = 0;
        }
        StringWriter swdept = new StringWriter();
        HtmlTextWriter textWriterdept = new HtmlTextWriter(swdept);
        // Both pickers are rendered to strings before the query, but they are embedded only when
        // rows exist.
        ddldept.RenderControl(textWriterdept);
        StringWriter swstaff = new StringWriter();
        HtmlTextWriter textWriterstaff = new HtmlTextWriter(swstaff);
        ddlstaff.RenderControl(textWriterstaff);
        // The query uses the session user id and the raw dates. The dates are encoded just after,
        // for display.
        DataSet ds = objAdmin.showSubstituteRequests(eid, fdate, tdate, deptid, staffid);
        DataTable dtreports = ds.Tables[1];
        fdate = HttpUtility.HtmlEncode(fdate);
        tdate = HttpUtility.HtmlEncode(tdate);
        // The opening table uses the id tblReport1, where the other report methods use tblReport
        // and tblReportDetails.
        sb.Append("<table id = 'tblReport1' cellpadding='2' style='background-color:White;'>");
        // With rows present, the output is the heading, the two labelled pickers, the header and
        // the rows. Otherwise it is only the message row.
        if (dtreports != null && dtreports.Rows.Count > 0)
        {
            sb.Append("<tr><td class = 'style24' align = 'center' colspan = '11'> Substitute Requests during the period from &nbsp;" + fdate + " &nbsp;to&nbsp;" + tdate + "</td></tr>");
            sb.Append("<tr><td>&nbsp;</td></tr>");
            sb.Append("<tr><td align = 'center' colspan = '11'>Department:&nbsp;" + textWriterdept.InnerWriter.ToString() + "</td></tr>");
            sb.Append("<tr><td>&nbsp;</td></tr>");
            sb.Append("<tr><td align = 'center' colspan='11'>Faculty:&nbsp;" + textWriterstaff.InnerWriter.ToString() + "</td></tr>");
            sb.Append("<tr><td>&nbsp;</td></tr>");
            int srno = 1;
            // The eleven columns are the same as in showReportold's other-level layout, including
            // the two Department columns.
            sb.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Faculty</td><td class = 'cellBorder'>Department</td><td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Class</td><td class = 'cellBorder'>Period</td><td class = 'cellBorder'>Subject</td><td class = 'cellBorder'>Substitute</td><td class = 'cellBorder'>Department</td><td class = 'cellBorder'>Subject Proposed(Held)</td><td class = 'cellBorder'>Status</td></tr>");
            foreach (DataRow row in dtreports.Rows)
            {
                string course;
                if (row["Branch"].ToString().Equals(""))
                {
                    course = row["CourseName"].ToString() + "_" + row["SemesterName"].ToString();
                }
                else
                {
                    course = row["CourseName"].ToString() + "_" + row["Branch"].ToString() + "_" + row["SemesterName"].ToString();
                }
                sb.Append("<tr>");
                sb.Append("<td class = 'cellBorder'>" + srno + "</td>");
                sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["EmployeeName"].ToString()) + "</td>");
                sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["DepartmentName"].ToString()) + "</td>");
                // Dates come from RDate, as in showReportold.
                sb.Append("<td class = 'cellBorder'>" + row["RDate"].ToString() + "</td>");
                sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(course) + "</td>");
                sb.Append("<td class = 'cellBorder'>" + row["Period"].ToString() + "</td>");
                sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["SubjectName"].ToString()) + "</td>");
                sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedFaculty"].ToString()) + "</td>");
                sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedFacultyDepartment"].ToString()) + "</td>");
                sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedSubject"].ToString()) + "</td>");
                // HOD approval alone gives blue, and both approvals give green. For example, HOD
                // "Approved" with Principal "Rejected" gives "Approved By HOD".
                if (row["ApprovalByHOD"].ToString().Equals("Approved") && row["ApprovalByPrincipal"].ToString().Equals("Approved"))
                {
                    sb.Append("<td class = 'cellBorder' style='color:green;'> Approved </td>");
                }
                else if (row["ApprovalByHOD"].ToString().Equals("Approved"))
                {
                    sb.Append("<td class = 'cellBorder' style = 'color:blue;'>Approved By HOD</td>");
                }
                else
                {
                    sb.Append("<td class = 'cellBorder' style='color:red;'>Not Approved </td>");
                }
                sb.Append("</tr>");
                srno++;
            }
        }
        else
        {
            // This message row has no colspan, like the others.
            sb.Append("<tr><td class = 'style24' align = 'center'>No Substitutes requests during the period from &nbsp; " + fdate + " &nbsp; to  &nbsp;" + tdate + "</td></tr>");
        }
        return sb.ToString();
    }
    /// <summary>
    /// Returns only the request rows for the filters chosen in the pickers that showReport
    /// rendered. The layout is chosen by sentinel values of deptid. -2 gives ten columns with
    /// Faculty and no heading. -1 gives the nine-column headed layout that faculty see in
    /// showReport. Any other value gives the eleven-column layout with both Department columns.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string showReportDetails(string fdate, string tdate, int deptid, int staffid)
    {
        StringBuilder sb = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        // The table id tblReportDetails is written for every path, including the no-session and
        // no-data cases.
        sb.Append("<table id = 'tblReportDetails' cellpadding='2' style='background-color:White;'>");
        // Without a session user, this method returns an empty table and no session-expired
        // message, unlike showReport.
        if (Session["UserId"] != null)
        {
            int eid = System.Convert.ToInt32(Session["UserId"]);
            // deptid, sentinels included, is passed unchanged to showSubstituteRequests, and also
            // chooses the layout below.
            DataSet ds = objAdmin.showSubstituteRequests(eid, fdate, tdate, deptid, staffid);
            fdate = HttpUtility.HtmlEncode(fdate);
            tdate = HttpUtility.HtmlEncode(tdate);
            // A null dataset or one with no tables yields only the empty table.
            if (ds != null && ds.Tables.Count > 0)
            {
                DataTable dtreports = ds.Tables[1];
                // Any layout with no rows falls through to the single no-requests message at the
                // end.
                if ((dtreports != null) && (dtreports.Rows.Count > 0))
                {
                    // deptid -2 writes no period heading, only the ten-column header and rows. The
                    // Faculty column comes from EmployeeName and the date from RequestDate.
                    if (deptid == -2)
                    {
                        int cnt = 1;
                        sb.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Faculty</td><td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Class</td><td class = 'cellBorder'>Period</td><td class = 'cellBorder'>Subject</td><td class = 'cellBorder'>Substitute</td><td class = 'cellBorder'>Department</td><td class = 'cellBorder'>Subject Proposed(Held)</td><td class = 'cellBorder'>Status</td></tr>");
                        string course;
                        foreach (DataRow row in dtreports.Rows)
                        {
                            if (row["Branch"].ToString().Equals(""))
                            {
                                course = row["CourseName"].ToString() + "_" + row["SemesterName"].ToString();
                            }
                            else
                            {
                                course = row["CourseName"].ToString() + "_" + row["Branch"].ToString() + "_" + row["SemesterName"].ToString();
                            }

                            sb.Append("<tr>");
                            sb.Append("<td class = 'cellBorder'>" + cnt + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["EmployeeName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + row["RequestDate"].ToString() + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(course) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + row["Period"].ToString() + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["SubjectName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedFaculty"].ToString()) + "</td>");
                            // In this layout the Department column shows DepartmentName, next to
                            // the substitute's name.
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["DepartmentName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedSubject"].ToString()) + "</td>");
                            // The status decision is the same three-way test, with HOD approval
                            // required for either approved label.
                            if (row["ApprovalByHOD"].ToString().Equals("Approved") && row["ApprovalByPrincipal"].ToString().Equals("Approved"))
                            {
                                sb.Append("<td class = 'cellBorder' style = 'color:green'> Approved </td>");
                            }
                            else if (row["ApprovalByHOD"].ToString().Equals("Approved"))
                            {
                                sb.Append("<td class = 'cellBorder' style = 'color:blue'>Approved By HOD</td>");
                            }
                            else
                            {
                                sb.Append("<td class = 'cellBorder' style = 'color:red'>Not Approved </td>");
                            }
                            sb.Append("</tr>");
                            cnt++;
                        }
                    }
                    else if (deptid == -1)
                    {
                        // The heading shows the encoded dates, so input like "1/1<b>" appears as
                        // literal text.
                        sb.Append("<tr><td class = 'style24' colspan = '9' align = 'center'> Report on Substitutes during the period from &nbsp; " + fdate + " &nbsp; to  &nbsp;" + tdate + "</td></tr>");
                        int cnt = 1;
                        sb.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Class</td><td class = 'cellBorder'>Period</td><td class = 'cellBorder'>Subject</td><td class = 'cellBorder'>Substitute</td><td class = 'cellBorder'>Department</td><td class = 'cellBorder'>Subject Proposed(Held)</td><td class = 'cellBorder'>Status</td></tr>");
                        string course;
                        foreach (DataRow row in dtreports.Rows)
                        {
                            if (row["Branch"].ToString().Equals(""))
                            {
                                course = row["CourseName"].ToString() + "_" + row["SemesterName"].ToString();
                            }
                            else
                            {
                                course = row["CourseName"].ToString() + "_" + row["Branch"].ToString() + "_" + row["SemesterName"].ToString();
                            }

                            sb.Append("<tr>");
                            sb.Append("<td class = 'cellBorder'>" + cnt + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + row["RequestDate"].ToString() + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(course) + "</td>");
                            sb.Append("<td class = 'cellBorder'> " + row["Period"].ToString() + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["SubjectName"].ToString()) + "</td>");
                            // The Substitute cell comes from ProposedFaculty, the same as in
                            // showReport's faculty view.
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedFaculty"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["DepartmentName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'> " + HttpUtility.HtmlEncode(row["ProposedSubject"].ToString()) + "</td>");
                            if (row["ApprovalByHOD"].ToString().Equals("Approved") && row["ApprovalByPrincipal"].ToString().Equals("Approved"))
                            {
                                sb.Append("<td class = 'cellBorder' style = 'color:green'> Approved </td>");
                            }
                            else if (row["ApprovalByHOD"].ToString().Equals("Approved"))
                            {
                                sb.Append("<td class = 'cellBorder' style = 'color:blue'>Approved By HOD</td>");
                            }
                            else
                            {
                                sb.Append("<td class = 'cellBorder' style = 'color:red'>Not Approved </td>");
                            }
                            sb.Append("</tr>");
                            cnt++;
                        }
                    }
                    else
                    {
                        int srno = 1;
                        // This header matches the one in getReport, but the date below comes from
                        // RequestDate rather than RDate.
                        sb.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Faculty</td><td class = 'cellBorder'>Department</td><td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Class</td><td class = 'cellBorder'>Period</td><td class = 'cellBorder'>Subject</td><td class = 'cellBorder'>Substitute</td><td class = 'cellBorder'>Department</td><td class = 'cellBorder'>Subject Proposed(Held)</td><td class = 'cellBorder'>Status</td></tr>");
                        string course;
                        foreach (DataRow row in dtreports.Rows)
                        {
                            if (row["Branch"].ToString().Equals(""))
                            {
                                course = row["CourseName"].ToString() + "_" + row["SemesterName"].ToString();
                            }
                            else
                            {
                                course = row["CourseName"].ToString() + "_" + row["Branch"].ToString() + "_" + row["SemesterName"].ToString();
                            }
                            sb.Append("<tr>");
                            sb.Append("<td class = 'cellBorder'>" + srno + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["EmployeeName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["DepartmentName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + row["RequestDate"].ToString() + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(course) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + row["Period"].ToString() + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["SubjectName"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedFaculty"].ToString()) + "</td>");
                            // The second Department cell shows the substitute's department from
                            // ProposedFacultyDepartment.
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedFacultyDepartment"].ToString()) + "</td>");
                            sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(row["ProposedSubject"].ToString()) + "</td>");
                            // Green needs both approvals, and blue needs HOD approval without
                            // principal approval. Any other combination, including empty values,
                            // gives red.
                            if (row["ApprovalByHOD"].ToString().Equals("Approved") && row["ApprovalByPrincipal"].ToString().Equals("Approved"))
                            {
                                sb.Append("<td class = 'cellBorder' style='color:green;'> Approved </td>");
                            }
                            else if (row["ApprovalByHOD"].ToString().Equals("Approved"))
                            {
                                sb.Append("<td class = 'cellBorder' style = 'color:blue;'>Approved By HOD</td>");
                            }
                            else
                            {
                                sb.Append("<td class = 'cellBorder' style='color:red;'>Not Approved </td>");
                            }
                            sb.Append("</tr>");
                            srno++;
                        }
                    }
                }
                else
                {
                    // This message row also lacks a heading and a colspan.
                    sb.Append("<tr><td class = 'style24' align = 'center'> No Substitutes requests during the period from &nbsp; " + fdate + " &nbsp; to  &nbsp;" + tdate + "</td></tr>");
                }
            }
        }
        // The table is closed on every path of this method, so the caller always gets one complete
        // table element.
        sb.Append("</table>");
        return sb.ToString();
    }
}
