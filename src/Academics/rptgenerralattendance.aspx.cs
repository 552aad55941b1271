/*
 * Builds the general attendance report for one class and date range as HTML for the page's Ajax
 * call. Attendance rows come from General.GetClassAttendance. The report has a standard heading, a
 * table with one line per student and the shared utility buttons.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using Ajax;


public partial class Academics_rptgenerralattendance : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_rptgenerralattendance));
        // AjaxGeneral is registered too, so its methods are also callable from this page's script.
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));       
    }

    [AjaxMethod()]
    public string ShowReport(int courseId,int branchId,int semesterId,int sectionId,string fromDate,string toDate)
    {
        StringBuilder sb = new StringBuilder();
        General objGen = new General();

        string msg = string.Empty;
        // The fifth argument is passed as 0 and the last as false. The dates are passed on as the
        // client sent them.
        DataTable _dt = objGen.GetClassAttendance(courseId, branchId, semesterId, sectionId, 0, fromDate, toDate,false);


        if (msg == string.Empty)
        {            
            sb.Append("<center><div id='tblReport' style='background-color:White'>");
            sb.Append("<table width='95%' cellpadding='2' cellspacing='0'>");
            // The heading repeats the given dates unchanged.
            string _report = "GENERAL ATTENDANCE REPORT BETWEEN " + fromDate + " And "+ toDate;
            sb.Append("<tr><td>" + General.ReportHead(_report) + "</td></tr>");
            sb.Append("<tr><td>");
            sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
            sb.Append("<tr  class='reportHeading2WithBackground'>");
            sb.Append("<td class='cellBorder' style='width:5%'>Sl.No</td>");
            sb.Append("<td align='left' class='cellBorder'>Roll.No</td>");
            sb.Append("<td align='left' class='cellBorder'>Student Name</td>");
            sb.Append("<td class='cellBorder' align='center'>Attend/Held</td>");
            sb.Append("<td class='cellBorder' align='center'>%</td>");

            sb.Append("</tr>");
            int slno = 1;
            foreach (DataRow row in _dt.Rows)
            {
                // A row with an empty roll number is drawn as a heading line with a blank serial
                // cell and does not advance the count. Heading, student, student, heading, student
                // are numbered blank, 1, 2, blank, 3.
                if (row["rollno"].ToString() != string.Empty)
                {
                    sb.Append("<tr>");
                    sb.Append("<td class='cellBorder'>" + slno + "</td>");
                    slno++;
                }
                else
                {
                    sb.Append("<tr class='reportHeading2'>");
                    sb.Append("<td class='cellBorder'>&nbsp;</td>");
                }
                sb.Append("<td class='cellBorder' align='left'>" + row["RollNo"].ToString() + "</td>");
                sb.Append("<td class='cellBorder' align='left'>" + row["StudentName"].ToString() + "</td>");              
                // The total column is shown under "Attend/Held", as it comes from the data.
                sb.Append("<td class='cellBorder' align='center'>" + row["total"].ToString() + "</td>");
                sb.Append("<td class='cellBorder' align='center'>" + row["Percent"].ToString() + "</td>");
                sb.Append("</tr>");
            }
            sb.Append("</table>");
            sb.Append("</td></tr>");
            sb.Append("</table>");
            sb.Append("</div></center>");
            // The script given to the utility buttons clears #divReport, removing the report from
            // the page.
            sb.Append("</br>" + General.AppendUtilityButtons(true, "$('#divReport').html('')"));
        }
        else sb.Append(msg);
        return sb.ToString();    
    
    }
}
