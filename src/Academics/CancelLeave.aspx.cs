/*
 * Lists an employee's approved leave as an HTML fragment and cancels selected entries, through
 * methods that browser script calls via the Ajax library. Page_Load registers the class for those
 * calls on every request and, on first load only, puts _onBodyLoad on the master page body.
 * showApprovedLeaves renders one checkbox per leave, whose value is that row's slno, and a Cancel
 * button wired to onLeaveCancelClick. CancelLeave and cancelLeaves both pass serial numbers to
 * CAPAdminDAL and return its string: one passes an int array with the flag 'A', the other a
 * comma-separated list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using Ajax;
using NsCAPDAL;
using System.Web.UI.HtmlControls;
using System.Text;

public partial class Academics_CancelLeave : System.Web.UI.Page
{
    /// <summary>
    /// Each Ajax method assigns a new CAPAdminDAL here before using it, so no method depends on
    /// another having run first.
    /// </summary>
    private CAPAdminDAL objAdmin;
    /// <summary>
    /// Static, so one value is shared by every request and user of this page within the
    /// application.
    /// </summary>
    public static string desig;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on postbacks too, so the Ajax proxies for the AjaxMethod members are registered on
        // every request.
        Utility.RegisterTypeForAjax(typeof(Academics_CancelLeave));

        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            // The null check lets the page load under a master without a MasterBody control, just
            // without the onload hook.
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }

    /// <summary>
    /// Returns markup, not data: the table, a no-leaves note, the DAL's message inside a span, or
    /// the literal SE when LevelId is absent from the session. UserId itself is not checked;
    /// Convert.ToInt32 turns a missing one into 0.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string showApprovedLeaves(string empcode)
    {
        StringBuilder result = new StringBuilder();
        if (Session["LevelId"] != null )
        {
            string messg = "";
           
            objAdmin = new CAPAdminDAL();
            
            DataTable allLeaveData;
                  allLeaveData = objAdmin.ShowApprovedLeaves(empcode, Convert.ToInt32(Session["UserId"]), out messg);
                  // An empty messg is treated as success; any other text replaces the table.
                  if (messg == "")
                  {
                          
                          if (allLeaveData.Rows.Count > 0)
                          {
                                result.Append("<table id = 'tblleaves' cellpadding='2' cellspacing='0' class='popupTable' width='80%'>");
                          
                                int i = 1;
                                // Name, department and designation come from the first row alone
                                // and are printed once, above the column headers.
                                result.Append("<tr><td align='left' colspan='2'>Name:</td><td colspan='4'>" + HttpUtility.HtmlEncode(allLeaveData.Rows[0]["employeename"].ToString()) + "</td></tr>");
                                result.Append("<tr><td align='left' colspan='2'>Department:</td><td colspan='4'>" + HttpUtility.HtmlEncode(allLeaveData.Rows[0]["departmentname"].ToString() + ", " + allLeaveData.Rows[0]["designation"].ToString()) + "</td></tr>");
                                result.Append("<tr class='gvHeaderStyle'>");
                                result.Append("<td align='center'>Sl.No</td>");
                                result.Append("<td align='center'><input type='checkbox' onclick=\"OnClickHeaderCheckBox('tblleaves',1,this,2) \"><br>All</td>");
                                result.Append("<td align='left'>Leave Type</td>");
                                 result.Append("<td align='center'>From Date</td>");
                                 result.Append("<td align='center'>To Date</td>");
                                 result.Append("<td align='center'>No of Days</td>");
                                result.Append("</tr>");
                                foreach (DataRow dr in allLeaveData.Rows)
                                {
                                     result.Append("<tr>");
                                     
                                     // i numbers the displayed rows from 1 and has no link to
                                     // slno, which is the value the checkbox carries.
                                     result.Append("<td align='center'>" + i + "</td>");
                                     result.Append("<td align='center'>");
                                     result.Append("<input type ='checkbox' value='" + dr["slno"].ToString()+ "' onclick=\"OnClickRowCheckBox('tblleaves',1,2)\" />");
                                     result.Append("</td>");
                                     result.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["LeaveType"].ToString())  + "</td>");
                                     result.Append("<td align='center'>" + dr["FromDate"].ToString() + "</td>");
                                     result.Append("<td align='center'>" + dr["ToDate"].ToString() + "</td>");
                                     result.Append("<td align='center'>" + dr["noofdays"].ToString()  + "</td>");
                                     result.Append("</tr>");
                                     i++;
                                }
                                result.Append("</table><br/>");
                                result.Append("<input type = 'button' id = 'btncancel' value = 'Cancel' onclick = 'onLeaveCancelClick()' class = 'buttonStyle' />");
                            }
                            else
                            {
                                result.Append("<span class='style24'> No Approved Leaves...</span>");
                            }
                           
                  }
                  else
                  {
                       result.Append("<span class='style24'>"+messg+"</span>");
                  }
               }else
               {
                 result.Append("SE");
               }
        return result.ToString();
    }
    /// <summary>
    /// Gated on LevelId like showApprovedLeaves. Returns the DAL's result unchanged, or SE when
    /// there is no session; the 'A' flag is passed as given.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string CancelLeave(int[] leaveslno)
    {
        string Result = "";
        
        if (Session["LevelId"] != null)
        {
            
             objAdmin = new CAPAdminDAL();
             Result = objAdmin.CancelApprovedLeave(leaveslno,'A');

        }
        else
        {
            Result = "SE";
        }
        return Result;
    }
    /// <summary>
    /// Unlike CancelLeave, this checks UserId rather than LevelId, needs only read access to
    /// session, and reports an expired session in words instead of SE.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string cancelLeaves(int[] slnos)
    {
        string result = "";
        string slnosList = "";
        if (Session["UserId"] != null)
        {

            objAdmin = new CAPAdminDAL();
            for (int i = 0; i < slnos.Length; i++)
            {
                slnosList = slnosList + slnos[i] + ",";
            }
            // The loop leaves a trailing comma, removed here; for example {4, 9, 12} becomes
            // "4,9,12". An empty array leaves slnosList empty, and the DAL gets an empty string.
            if (slnosList != "")
                slnosList = slnosList.Remove(slnosList.Length - 1);
            result = objAdmin.cancelApprovedLeaves(slnosList);

        }
        else
        {
            result = "Sorry. Session expired. Please login again.";
        }
        return result;
    }
}
