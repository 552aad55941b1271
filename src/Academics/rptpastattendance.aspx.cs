/*
 * Builds a past-attendance report as HTML for one batch of a course, branch and semester, returned
 * to the page's script through an Ajax method. ShowBatchAttendance loads a table from the data
 * layer and keeps the rows of one section or of all sections. It writes a header for each data
 * column and, for each student, sums the present and total counts in each cell into a total and a
 * percentage.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using Ajax;
using System.Data;

public partial class Academics_rptpastattendance : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_rptpastattendance));
        if (!IsPostBack)
        {
            // When the branch or semester changes, the control runs the page's onReportCancelClick
            // script.
            CourseBatchControl1.BranchOnChange = "onReportCancelClick()";
            CourseBatchControl1.SemesterOnChange = "onReportCancelClick()";
        }
    }

    [AjaxMethodAttribute]
    public string ShowBatchAttendance(int courseid, int branchid, int semesterid, int batch, string reporthead, int sectionid)
    {
        StringBuilder sb = new StringBuilder();
        NsCAPDAL.CAPAdminDAL objdal = new NsCAPDAL.CAPAdminDAL();
        string message = string.Empty;
        // The data layer reports problems through message; an empty message means the table can be
        // used, and anything else is shown in place of the report.
        DataTable objDT = objdal.GetBatchPastAttendance(courseid, branchid, semesterid, batch, ref message);
        if (message == string.Empty)
        {
            DataRow[] filteredrows =  null;
            // A positive sectionid keeps only that section; otherwise every row with a section
            // above zero is kept.
            if (sectionid > 0)
            {
                 filteredrows = objDT.Select("sectionid=" + sectionid);
            }
            else
            {
                filteredrows = objDT.Select("sectionid>0");
            }
            

            sb.Append("<div id='tblReport' style='background-color:White;width:1000px;overflow-x:scroll' >");
            sb.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
            sb.Append("<tr><td align='center'>" + General.ReportHead(reporthead) + "</td></tr>");
            sb.Append("<tr><td valign='top'>");
            sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
            //Header for Batches
            sb.Append("<tr>");
            sb.Append("<td class='headcellBorder'>Sl.No</td>");
            sb.Append("<td class='headcellBorder' align='left'>Roll.No</td>");
            sb.Append("<td class='headcellBorder' align='left'>Student Name</td>");
            int colcount = objDT.Columns.Count;
            // The first four columns of the result are not drawn as data columns; each later
            // column becomes a header named after it.
            for (int i = 4; i < colcount; i++)
            {
                sb.Append("<td class='headcellBorder'>" + objDT.Columns[i].ColumnName + "</td>");
            }
            sb.Append("<td class='headcellBorder'>Total</td><td class='headcellBorder'>%</td>");
            sb.Append("</tr>");
            //Report details
            int slno = 1;
            foreach (DataRow dr in filteredrows)
            {
                double tot = 0d, pres = 0d;
                sb.Append("<tr>");
                sb.Append("<td class='cellBorder'>" + slno + "</td>");
                sb.Append("<td class='cellBorder' align='left'>" + dr["rollno"].ToString() + "</td>");
                sb.Append("<td class='cellBorder' align='left'>" + dr["studentname"].ToString() + "</td>");
                for (int i = 4; i < colcount; i++)
                {
                    // Blank cells are written as a non-breaking space so the cell borders still
                    // render.
                    sb.Append("<td class='cellBorder'>" + (dr[i].ToString().Trim()!=string.Empty?dr[i].ToString().Trim():"&nbsp;") + "</td>");
                    // A cell counts only when it splits on a backslash into exactly two parts,
                    // read as present and total. For example "12\15" and "8\10" give 20 present of
                    // 25, shown as 20\25 and 80.00 percent. Other cells are displayed but not
                    // summed.
                    string[] str = dr[i].ToString().Split('\\');
                    if (str.Length == 2)
                    {
                        pres += Convert.ToDouble(str[0]);
                        tot += Convert.ToDouble(str[1]);
                    }
                }
                sb.Append("<td class='cellBorder'>" + pres + "\\" + tot + "</td>");

                double percentage = 0;
                // The percentage is computed only when something was present and present does not
                // exceed total; otherwise it stays 0.
                if (pres > 0 && pres <= tot)
                    percentage = (pres / tot) * 100;

                sb.Append("<td class='cellBorder'>" + percentage.ToString("#.00") + "</td>");
                sb.Append("</tr>");
                slno ++;
            }
            sb.Append("</table>");
            sb.Append("</td></tr>");
            sb.Append("</table>");
            sb.Append("</div>");
            // The utility buttons get a script that empties #divreport and resizes the frame when
            // the report is closed.
            sb.Append("</br>" + General.AppendUtilityButtons(true,"$('#divreport').html('');ResizeIFrame()"));
        }
        else
            sb.Append("<span class='style24'>" + message + "</span>");
        return sb.ToString();
    }
}
