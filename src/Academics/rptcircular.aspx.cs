/*
 * Builds the circulars listing as one HTML string on the first request and places it in
 * divCirculars. The session decides the filter: with no DepartmentId the user's UserCode is passed
 * with department 0; otherwise the department is passed with an empty staff ID. Each returned row
 * becomes a numbered table row with HTML-encoded text and, when its attachment file exists on
 * disk, a download link. A null table or one with no rows produces a message instead.
 */
using System;
using System.Web.UI.WebControls;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Text;
using System.IO;

public partial class Academics_rptcircular : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            StringBuilder sb = new StringBuilder();
            CAPAdminDAL objCapAdmin = new CAPAdminDAL();
            DataTable dtCirculars;
            string staffID = string.Empty;
            int departmentId = 0;

            // Only one filter is filled in; the other keeps its default of an empty string or 0
            // when GetCirculars is called.
            if (Session["DepartmentId"] == null)
            {
                staffID = Session["UserCode"].ToString();
            }
             else
            {
                departmentId = Convert.ToInt16(Session["DepartmentId"]);
            }
            
            dtCirculars = objCapAdmin.GetCirculars(staffID, departmentId);
            // A null result is reported as a database error, while a table with no rows gets the
            // "No circulars" message.
            if (dtCirculars != null)
            {
                if (dtCirculars.Rows.Count > 0)
                {
                    sb.Append("<table width='95%' class='popupTable' cellpadding='2' cellspacing='0' id='tblCirculars'>");
                    sb.Append("<tr class='gvHeaderStyle'>");
                    sb.Append("<td>Sl.No</td>");
                    sb.Append("<td align='left'>Date</td>");
                    sb.Append("<td align='left'>Subject</td>");
                    sb.Append("<td align='left'>Sent By</td>");
                    sb.Append("<td align='center'>Attachement</td>");
                    sb.Append("</tr>");
                    // Serial numbers count from 1 in row order, independent of any value in the
                    // data.
                    int i = 1;
                    string fileName, fullFileName;
                    foreach (DataRow dr in dtCirculars.Rows)
                    {
                        sb.Append("<tr>");
                        sb.Append("<td>" + i + "</td>");
                        sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["CDate"].ToString()) + "</td>");
                        // HtmlEncode leaves single quotes as they are, so they are replaced with
                        // &#39; here, since the title attribute is single-quoted.
                        sb.Append("<td align='left' title='" + HttpUtility.HtmlEncode(dr["Circular_Description"].ToString()).Replace("'", "&#39;") + "'>" + HttpUtility.HtmlEncode(dr["Circular_Subject"].ToString()) + "</td>");
                        sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["CFrom"].ToString()) + "</td>");
                        sb.Append("<td>");
                        // A row with an empty FileExtension gets an empty attachment cell.
                        if (dr["FileExtension"].ToString() != string.Empty)
                        {
                            // The stored file name comes from the row, for example SerialNo 42
                            // with FileExtension .pdf gives CR42.pdf.
                            fileName = "CR" + dr["SerialNo"].ToString() + dr["FileExtension"].ToString();
                            fullFileName = Server.MapPath(@"..\Circulars") + "/" + fileName;
                            // The link is written only when the file is found under the Circulars
                            // folder, so a missing file leaves the cell empty.
                            if (File.Exists(fullFileName))
                            {
                                sb.Append("<a href='..\\Circulars\\" + fileName + "' target='_blank'><img src='..\\images\\download.jpg' title='download' border='0'/></a>");
                            }
                        }


                        sb.Append("</td>");
                        sb.Append("</tr>");
                        i++;
                    }
                    sb.Append("</table>");
                }
                else
                    sb.Append("<span class='style24'>" + "No circulars" + "</span>");
            }
            else
                sb.Append("<span class='style24'>" + "Sorry, database error" + "</span>");

            // The table or message is written as raw markup, which is why each text field from the
            // database is encoded above.
            divCirculars.InnerHtml = sb.ToString();
        }
    }
}
