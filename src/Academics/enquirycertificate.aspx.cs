/*
 * Serves a popup that issues two student documents: an enquiry certificate (type "EQ") and a fee
 * estimation letter (type "EL"). On load it registers the page's Ajax methods with the client
 * script. The client first calls ShowStudentFees with a roll number to get an HTML form showing
 * the student's details, any earlier issues of that document and fee rows with checkboxes. It then
 * sends the selected values to ShowCertificate or PrintEstimationLetter. Each of these first
 * records the issue through SaveIssuingCertificates and renders the printable HTML only when that
 * returns an empty string; otherwise it returns that result instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using Ajax;
using System.Text;
using AmountInWords;

public partial class Academics_enquirycertificate : System.Web.UI.Page
{
    /// <summary>
    /// Each method that uses this field assigns a fresh data-access object before the call, so
    /// nothing from an earlier Ajax call is relied on.
    /// </summary>
    private CAPAdminDAL objAdmin;

    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on every load, not just the first. It makes the [AjaxMethod] members of this
        // type callable from the page's script.
        Utility.RegisterTypeForAjax(typeof(Academics_enquirycertificate));
        if (!IsPostBack)
        {

            // The body element is looked up by id on the master page; if it is not found, no
            // onload handler is added.
            HtmlGenericControl bodyTag = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (bodyTag != null)
            {
                bodyTag.Attributes.Add("onload", "_onBodyLoad()");
            }

            // The report type comes from the query string and is kept in a hidden field. The field
            // posts back with the form, so it is set only on the first request.
            if (Request.QueryString["rtype"] != null)
            {
                hdnType.Value=Request.QueryString["rtype"];
            }
        }
    }
    #region Ajax functions
    /// <summary>
    /// Dispatches on the report type: "EQ" builds the enquiry form and "EL" the estimation form.
    /// Any other value, including null, returns an empty string.
    /// </summary>
    [AjaxMethod]
    public string ShowStudentFees(string rNo,string reportType)
    {
        if (reportType == "EQ")
        {
            return EnquiryCertificate(rNo);
        }
        else if (reportType == "EL")
        {
            return EstimationLetter(rNo);
        }
        else
            return "";
    }

    /// <summary>
    /// Fees are loaded first and the student details second. A null fee result gives a database
    /// error message. A student result without its second table gives a data error. No student row
    /// gives an invalid roll number message. In every case the result is HTML text.
    /// </summary>
    private string EnquiryCertificate(string rollNo)
    {
        StringBuilder tbl = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataSet Ds = objAdmin.GetStudentFees(rollNo, true);

        if (Ds != null)
        {
            DataTable dtFees = Ds.Tables[0];
            // The roll number is passed as a one-item, comma-terminated list, so "12345" becomes
            // "12345,".
            rollNo = rollNo + ",";
            DataSet dsStudata = objAdmin.GetStudentsByRolenos(rollNo,"EQ");

            // Both tables are needed: the first holds the student, the second holds earlier issues
            // of this certificate.
            if (dsStudata != null && dsStudata.Tables.Count > 1)
            {
                DataTable dt = dsStudata.Tables[0];
                DataTable dtBonafiedIssuedDetails = dsStudata.Tables[1];

                if (dt != null && dt.Rows.Count > 0)
                {

                    // The issue history sits above the student table. FillIssuedDetails returns an
                    // empty string when there is none, so nothing is added.
                    tbl.Append(FillIssuedDetails(dtBonafiedIssuedDetails, "Enquiry Certificate"));
                    
                    DataRow dr = dt.Rows[0];
                    // Gender, student id and batch are kept in the title and name attributes
                    // rather than in visible cells.
                    tbl.Append("<table width='75%' class='popupTable' cellspacing='0' cellpadding='2' id='tblStudent' title='" + dr["Gender"].ToString() + "' name='" + dr["studentid"].ToString() + "'>");
                    tbl.Append("<tr title='" + dr["Batch"].ToString() + "'><td align='right' style='width:45%'>Name</td><td style='width:1%'>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td></tr>");
                    tbl.Append("<tr><td align='right'>Father Name</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["FatherName"].ToString()) + "</td></tr>");
                    tbl.Append("<tr><td align='right'>Course</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["Course"].ToString()) + "</td></tr>");
                    tbl.Append("<tr><td align='right'>Branch</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["Branch"].ToString()) + "</td></tr>");
                    tbl.Append("<tr><td align='right'>Year</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["YearName"].ToString()) + "</td></tr>");
                    tbl.Append("</table>");

                    tbl.Append("<table width='75%' class='popupTable' cellspacing='0' cellpadding='2' id='tblFees'>");
                    tbl.Append("<tr align='left' class='gvHeaderStyle'>");
                    tbl.Append("<td >Sl.No</td><td>Fee Type</td><td align='right'>Amount</td></tr>");

                    // Fee rows are numbered from 1, and each starts with an unticked checkbox. The
                    // fee name is written without HTML encoding.
                    int i = 1;
                    foreach (DataRow rFee in dtFees.Rows)
                    {
                        tbl.Append("<tr align='left'>");
                        tbl.Append("<td >" + i + "&nbsp;<input type='checkbox'></td>");
                        tbl.Append("<td>" + rFee["FeeName"].ToString() + "</td>");
                        // "{0:0.00}" shows two decimals, so 1500 becomes "1500.00".
                        tbl.Append("<td align='right'>" + string.Format("{0:0.00}", rFee["Amount"]) + "</td>");
                        tbl.Append("</tr>");
                        i++;
                    }

                    tbl.Append("<tr><td colspan='4' style='white-space:nowrap'><input type='button' value='Report' class='buttonStyle' onclick='_showReport()'/>&nbsp;");
                    tbl.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'/>");
                    tbl.Append("</td></tr>");
                    tbl.Append("</table>");
                }
                else
                {
                    tbl.Append("<span class='style24'>Invalid rollnumber !</span>");
                }
            }
            else
            {
                tbl.Append("<span class='style24'>Error when getting data !</span>");
            }
        }
        else
        {
            tbl.Append("<span class='style24'>Sorry, database error !</span>");
        }

        return tbl.ToString();
    }

    /// <summary>
    /// A single fee query supplies three tables: fees, student information and academic years. The
    /// issue history comes from a second query. If that query fails, the letter is still built,
    /// only without the history.
    /// </summary>
    private string EstimationLetter(string rollNo)
    {
        StringBuilder EstimationLetter = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataSet ds = objAdmin.GetStudentFees(rollNo, true);

        if (ds != null && ds.Tables.Count >= 3)
        {
            DataTable dtFees = ds.Tables[0];
            DataTable dtStudentinfo = ds.Tables[1];
            DataTable dtYears = ds.Tables[2];

            // An empty student table means the roll number matched no student, whatever the fee
            // table holds.
            if (dtStudentinfo.Rows.Count > 0)
            {
                DataSet dsIssuedDetails = objAdmin.GetStudentsByRolenos(rollNo, "EL");

                if (dsIssuedDetails != null && dsIssuedDetails.Tables.Count > 1)
                {
                    DataTable dtIssuedDetails = dsIssuedDetails.Tables[1];
                    EstimationLetter.Append(FillIssuedDetails(dtIssuedDetails, "Estimation Letter"));
                }

                DataRow dr = dtStudentinfo.Rows[0];
                EstimationLetter.Append("<table class='popupTable' cellspacing='0' cellpadding='2' id='tblStudent' width='80%' name='" + dr["studentid"].ToString() + "'>");
                EstimationLetter.Append("<tr class='gvHeaderStyle'><td colspan='3'></td></tr>");
                EstimationLetter.Append("<tr><td style='width:30%' align='right'>Roll.No</td><td style='width:1%'>:</td>");
                EstimationLetter.Append("<td align='left'>" + HttpUtility.HtmlEncode(rollNo) + "</td></tr>");
                EstimationLetter.Append("<tr>");
                EstimationLetter.Append("<td align='right'>Student Name</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                EstimationLetter.Append("</tr>");
                EstimationLetter.Append("<tr>");
                EstimationLetter.Append("<td align='right'>Course</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["Course"].ToString()) + "</td>");
                EstimationLetter.Append("</tr>");
                EstimationLetter.Append("<tr>");
                EstimationLetter.Append("<td align='right'>Semester</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["Semester"].ToString()) + "</td>");
                EstimationLetter.Append("</tr>");

                // The Branch row is written only when the branch value is non-empty.
                if (dr["Branch"].ToString() != "")
                {
                    EstimationLetter.Append("<tr>");
                    EstimationLetter.Append("<td align='right'>Branch</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["Branch"].ToString()) + "</td>");
                    EstimationLetter.Append("</tr>");
                }
                EstimationLetter.Append("</table><br/>");

                

                if (dtFees.Rows.Count > 0)
                {
                    // Only years at or after the year of the first fee row become columns. If the
                    // first fee row has YearId 2, years 2, 3, 4 and so on appear. The filter
                    // expression relies on YearId being numeric.
                    DataRow[] drYear = dtYears.Select("YearId>=" + dtFees.Rows[0]["YearId"].ToString());
                    EstimationLetter.Append("<table width='80%' class='popupTable' cellspacing='0' cellpadding='0' id='tblFees'>");
                    EstimationLetter.Append("<tr class='gvHeaderStyle'><td></td><td></td><td></td>");
                    foreach (DataRow rYear in drYear)
                    {
                        EstimationLetter.Append("<td align='left'>" + rYear["YearName"].ToString() + "</td>");
                    }
                    EstimationLetter.Append("</tr>");

                    

                    EstimationLetter.Append("<tr class='gvHeaderStyle' align='left'><td>Sl.No</td>");
                    EstimationLetter.Append("<td>Fee Type</td><td align='right'>Amount</td>");

                    // The first three cells are Sl.No, Fee Type and Amount, so the first year
                    // column is at index 3. Each header checkbox passes its own column index to
                    // OnClickHeaderCheckBox.
                    int y = 3;
                    foreach (DataRow rYear in drYear)
                    {
                        EstimationLetter.Append("<td><input type='checkbox' checked='checked' onclick=\"OnClickHeaderCheckBox('tblFees'," + y + ",this)\"/></td>");
                        y++;
                    }
                    EstimationLetter.Append("</tr>");

                    int iRow = 1;
                    double total = 0;
                    foreach (DataRow rFee in dtFees.Rows)
                    {
                        EstimationLetter.Append("<tr align='left'>");
                        EstimationLetter.Append("<td>" + iRow + "</td>");
                        EstimationLetter.Append("<td>" + rFee["FeeName"].ToString() + "</td>");
                        EstimationLetter.Append("<td align='right'>" + string.Format("{0:0.00}", rFee["Amount"]) + "</td>");

                        // The counter restarts for every fee row so that each row's checkboxes
                        // carry the same column indexes as the header.
                        y = 3;
                        foreach (DataRow rYear in drYear)
                        {
                            EstimationLetter.Append("<td><input type='checkbox' checked='checked' onclick=\"OnClickRowCheckBox('tblFees'," + y + ")\" /></td>");
                            y++;
                        }
                        EstimationLetter.Append("</tr>");
                        total = total + Convert.ToDouble(rFee["Amount"]);
                        iRow++;
                    }
                    EstimationLetter.Append("</table><br/>");
                    // The Issue button only appears when there are fee rows; otherwise a "No fees"
                    // message replaces the whole table.
                    EstimationLetter.Append("<input type='button' value='Issue' class='buttonStyle' onclick='_printEstimationLetter()'/>&nbsp;");
                    EstimationLetter.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'/>");
                }
                else
                {
                    EstimationLetter.Append("<span class='style24'>No fees !</span>");
                }
            }
            else
            {
                EstimationLetter.Append("<span class='style24'>Invalid roll number !</span>");
            }
        }
        else
        {
            EstimationLetter.Append("<span class='style24'>Sorry, database error !</span>");
        }

        return EstimationLetter.ToString();
    }
    /// <summary>
    /// arrStudent is positional. Index 0 is the student's name and 1 the parent's name; 2 and 3
    /// follow "studying". Index 4 follows "with", and that word is left out when 4 is empty. Index
    /// 5 is the academic year. arrFee and arrAmount are parallel, and every amount must parse as a
    /// number.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string ShowCertificate(string[] arrStudent,string[] arrFee, string[] arrAmount, string gender, int[] studentid)
    {
        StringBuilder tbl = new StringBuilder();

        // The issue is recorded before anything is rendered. If no user is in session, the result
        // is "SE"; any other non-empty result from the data layer is returned in place of the
        // certificate.
        string str = SaveIssuingCertificates(studentid, "EQ");
        if (str == string.Empty)
        {
            tbl.Append("<center><div id='tblReport' style='background-color:White'>");
            tbl.Append("<table width='85%'><tr><td colspan='2' style='height:175px'>&nbsp;</td></tr>");
            tbl.Append("<tr class='certificateData'><td>&nbsp;</td><td align='left'>" + General.CollegePlace + ",</td></tr>");
            tbl.Append("<tr class='certificateData'><td style='width:80%' align='right'>&nbsp;</td><td align='left'>Date:" + General.ConvertUTCTimeToIndianTime().ToString("dd-MM-yyyy") + ".</td></tr>");
            tbl.Append("<tr><td colspan='2'>&nbsp;</td></tr>");
            tbl.Append("<tr><td colspan='2' class='certificateHead' align='center'>TO WHOM SO EVER IT MAY CONCERN</td></tr>");
            tbl.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
            tbl.Append("<tr><td colspan='2' class='certificateData'><p style='text-align:justify;line-height:35px'>");
            // Only a gender of "F" selects Miss., D/o and She. Any other value, including null,
            // gives the male forms.
            tbl.Append("This is to certify that " + (gender == "F" ? "Miss. " : "Mr. ") + HttpUtility.HtmlEncode(arrStudent[0]) + (gender == "F" ? " D/o " : " S/o ") + HttpUtility.HtmlEncode(arrStudent[1]));
            tbl.Append(" is studying " + HttpUtility.HtmlEncode(arrStudent[2]) + " " + HttpUtility.HtmlEncode(arrStudent[3]) + " "
                + (arrStudent[4] != "" ? "with " : "")
                + HttpUtility.HtmlEncode(arrStudent[4])
                + " in our college. " + (gender == "F" ? "She" : "He") + " has to pay the following fee(s) for the academic year " + HttpUtility.HtmlEncode(arrStudent[5]) + ".");
            tbl.Append("</p></td></tr>");

            tbl.Append("<tr><td colspan='2' style='height:20px'>&nbsp;</td></tr>");
            tbl.Append("<tr><td align='center' colspan='2'><table width='85%' cellspacing='0' cellpadding='2' border='1'>");
            tbl.Append("<tr class='certificateHead'><td>Sl.No</td><td align='left'>Fee Particulars</td><td align='right'>Amount(Rs)</td></tr>");
            double totalamount = 0;
            for (int i = 0; i < arrFee.Length; i++)
            {
                tbl.Append("<tr class='certificateData'><td>" + Convert.ToString(i + 1) + "</td>");
                tbl.Append("<td align='left'>" + HttpUtility.HtmlEncode(arrFee[i]) + "</td>");
                tbl.Append("<td align='right'>" + HttpUtility.HtmlEncode(arrAmount[i]) + "</td>");
                // The total adds the amounts as sent from the client, so only the fees that were
                // selected there are counted.
                totalamount += Convert.ToDouble(arrAmount[i]);
            }
            // "#.00" has no zero before the decimal point, so 1500 gives "1500.00" but 0 gives
            // ".00".
            tbl.Append("<tr class='certificateData'><td align='right'  colspan='2'><b>TOTAL</b></td><td align='right'>" + totalamount.ToString("#.00") + "</td></tr>");
            tbl.Append("</table></td></tr>");
            tbl.Append("<tr><td colspan='2' style='height:100px'>&nbsp;</td></tr>");
            tbl.Append("<tr><td colspan='2'><table width='100%' cellspacing='0' cellpadding='2'>");
            tbl.Append("<tr><td style='width:55%'>&nbsp;</td><td class='certificateData' align='center' ><b>PRINCIPAL</b></td></tr>");
            tbl.Append("<tr><td>&nbsp;</td><td class='certificateData' align='center'><b>" + General.PrincipalName + ", " + General.CollegeShortName + "</b></td></tr>");
            tbl.Append("</table></td></tr>");
            tbl.Append("</table>");
            tbl.Append("</div></center>");
        }
        else
        {
            tbl.Append(str);
        }
        

        return tbl.ToString();
    }
    /// <summary>
    /// arrAmount holds one "~"-separated string per fee type, with one amount per entry of arrYear.
    /// For years {"I","II"}, the entry "1000~1200" fills the cells 1000 and 1200, and the row total
    /// is 2200.00.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string PrintEstimationLetter(string[] arrYear, string[] arrFeeType, string[] arrAmount, string rollNo,int[] studentid)
    {
        StringBuilder tbl = new StringBuilder();

        // Same order as for the certificate: issuance is saved first, and a non-empty result is
        // returned in place of the letter.
        string str = SaveIssuingCertificates(studentid, "EL");
        if (str == string.Empty)
        {

            objAdmin = new CAPAdminDAL();
            // This overload returns a table directly. If it yields no row, the method returns an
            // empty string, even though the issue has already been recorded.
            DataTable dt = objAdmin.GetStudentsByRolenos(rollNo);
            if (dt != null && dt.Rows.Count > 0)
            {

                DataRow dr = dt.Rows[0];
                // Convert.ToChar needs the stored gender to be exactly one character; only 'F'
                // selects the female forms.
                char gender = Convert.ToChar(dr["Gender"]);
                // The course period ends at the joined batch plus the number of years, both read
                // as Int16.
                int iyear = Convert.ToInt16(dr["joinedbatch"]);
                tbl.Append("<center><div id='tblReport' style='background-color:White'>");
                tbl.Append("<table border='0px' cellpadding='0' cellspacing='0' style='width:195mm;height:275mm;letter-spacing:0px;table-layout:fixed;' class='certificateData'>");
                tbl.Append("<tr><td style='height:25mm'>&nbsp;</td></tr>");
                tbl.Append("<tr><td valign='top'>");
                tbl.Append("<table width='90%' cellpadding='2' cellspacing='0'>");
                tbl.Append("<tr><td align='right'>Date:&nbsp;" + General.ConvertUTCTimeToIndianTime().ToString("dd-MM-yyyy") + "</td></tr>");
                tbl.Append("<tr><td align='center' class='reportHeading1'><u>FEE ESTIMATION</u></td></tr>");
                tbl.Append("<tr><td style='height:10mm'>&nbsp;</td></tr>");
                tbl.Append("<tr><td><p style='text-align:justify;text-indent:100px;line-height:30px'>");
                tbl.Append("This is to certify that " + (gender == 'F' ? "Ms." : "Mr.") + "&nbsp;" + HttpUtility.HtmlEncode(dr["studentname"].ToString()));
                tbl.Append("&nbsp;" + (gender == 'F' ? "D/O" : "S/O") + "&nbsp;&nbsp;" + HttpUtility.HtmlEncode(dr["fathername"].ToString()) + " was studying in " + HttpUtility.HtmlEncode(dr["yearname"].ToString()));
                tbl.Append("&nbsp;" + HttpUtility.HtmlEncode(dr["course"].ToString()) + " course " + (dr["branch"].ToString() == string.Empty ? string.Empty : " in " + HttpUtility.HtmlEncode(dr["branch"].ToString()) + " branch"));
                tbl.Append("&nbsp;through " + HttpUtility.HtmlEncode(dr["seattype"].ToString()) + " quota admission. " + (gender == 'F' ? "Her" : "His")
                    + "&nbsp;course period is " + iyear + " - " + Convert.ToString(iyear + Convert.ToInt16(dr["noofyears"])) + ".");
                tbl.Append("&nbsp;Following are the particulars of " + (gender == 'F' ? "her" : "his") + "  fee structure in this Institution.");
                tbl.Append("</p></td></tr>");
                tbl.Append("<tr><td>&nbsp;</td></tr>");
                tbl.Append("<tr><td valign='top'>");
                tbl.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                tbl.Append("<tr class='reportHeading2'>");
                tbl.Append("<td class='headcellBorder'>S.No</td>");
                tbl.Append("<td align='left' class='headcellBorder'>Description of Fee</td>");
                for (int i = 0; i < arrYear.Length; i++)
                {
                    tbl.Append("<td class='headcellBorder'>" + HttpUtility.HtmlEncode(arrYear[i]) + "</td>");
                }
                tbl.Append("<td align='right' class='headcellBorder'>Total</td>");
                tbl.Append("</tr>");

                // Each column total adds that year's amounts across all fee rows. The grand total
                // is the sum of these column totals, which equals the sum of all row totals.
                double[] totalOfYear = new double[arrYear.Length];
                for (int i = 0; i < arrFeeType.Length; i++)
                {
                    tbl.Append("<tr>");
                    tbl.Append("<td class='cellBorder'>" + Convert.ToString(i + 1) + "</td>");
                    tbl.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(arrFeeType[i]) + "</td>");
                    string[] sAmt = arrAmount[i].Split('~');
                    double total = 0;
                    for (int j = 0; j < arrYear.Length; j++)
                    {
                        // The value passed to string.Format is a string, so the "0.00" format has
                        // no effect and the amount appears exactly as sent. Every piece must still
                        // parse as a double.
                        tbl.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0.00}", HttpUtility.HtmlEncode(sAmt[j])) + "</td>");
                        totalOfYear[j] += Convert.ToDouble(sAmt[j]);
                        total += Convert.ToDouble(sAmt[j]);
                    }
                    tbl.Append("<td class='cellBorder' align='right'>" + string.Format("{0:0.00}", total) + "</td>");
                    tbl.Append("</tr>");
                }
                double grandtotal = 0;
                tbl.Append("<tr>");
                tbl.Append("<td colspan='2' class='cellBorder'>&nbsp;</td>");
                for (int j = 0; j < arrYear.Length; j++)
                {
                    tbl.Append("<td class='cellBorder' align='right'>" + totalOfYear[j].ToString("#.00") + "</td>");
                    grandtotal += totalOfYear[j];
                }
                tbl.Append("<td align='right' class='cellBorder'><b>" + grandtotal.ToString("#.00") + "</td>");
                tbl.Append("</tr>");
                tbl.Append("</table>");
                tbl.Append("</td></tr>");
                tbl.Append("<tr><td>&nbsp;</td></tr>");
                AmountInWords.AmountInWords acw = new AmountInWords.AmountInWords();
                // The grand total goes to the AmountInWords library as a decimal, and its wording
                // is added below the table.
                tbl.Append("<tr><td align='left'>" + acw.ConvertIntoWords(Convert.ToDecimal(grandtotal)) + "</td></tr>");
                tbl.Append("<tr><td style='height:25mm'>&nbsp;</td></tr>");

                tbl.Append("<tr><td align='right'>PRINCIPAL&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</td></tr>");
                tbl.Append("</table>");
                tbl.Append("</td></tr>");

                tbl.Append("</table>");
                tbl.Append("</div></center>");
            }
        }
        else
        {
            tbl.Append(str);
        }

        return tbl.ToString();
    }

    /// <summary>
    /// Returns an empty string when there are no rows, so callers can append it unconditionally.
    /// The rows must have rollno, studentname, issueddates and usernames columns.
    /// </summary>
    private string FillIssuedDetails(DataTable DtIssuedDetails, string CertificateType)
    {
        StringBuilder IssuedDetails = new StringBuilder();
        if (DtIssuedDetails.Rows.Count > 0)
        {
            IssuedDetails.Append("<table class='popupTable' cellpadding='2' cellspacing='0' id='tblissueddata'>");
            IssuedDetails.Append("<tr><td colspan='4' class='style24'><b>" + CertificateType + " issued on following date(s)</b></td></tr>");
            IssuedDetails.Append("<tr class='gvHeaderStyle'>");
            IssuedDetails.Append("<td align='left'>Roll.No</td>");
            IssuedDetails.Append("<td align='left'>Student Name</td>");
            IssuedDetails.Append("<td align='left'>Issued on</td>");
            IssuedDetails.Append("<td align='left'>Issued By</td>");
            IssuedDetails.Append("</tr>");

            foreach (DataRow row in DtIssuedDetails.Rows)
            {
                IssuedDetails.Append("<tr>");
                IssuedDetails.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["rollno"].ToString()) + "</td>");
                IssuedDetails.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["studentname"].ToString()) + "</td>");
                IssuedDetails.Append("<td align='left'>" + row["issueddates"].ToString() + "</td>");
                IssuedDetails.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["usernames"].ToString()) + "</td>");
                IssuedDetails.Append("</tr>");
            }
            IssuedDetails.Append("</table>");
        }
        return IssuedDetails.ToString();
    }
    #endregion

    #region Save_IssuedCertificate
    /// <summary>
    /// Builds one row per student id, each with the same certificate type, the current time from
    /// General and the session user, and passes the table to the data layer. Its string result is
    /// returned unchanged; callers treat an empty string as success. A missing or non-positive user
    /// id returns "SE" without saving.
    /// </summary>
    private string SaveIssuingCertificates(int[] arrstudentid, string certificatetype)
    {
        string str = string.Empty;

        int userId = 0;
        
        // Both callers carry HttpSessionStateRequirement.ReadWrite in their Ajax attribute, which
        // gives this method session access through HttpContext.Current.
        if (HttpContext.Current.Session["UserId"] != null)
        {
            userId = Convert.ToInt16(HttpContext.Current.Session["UserId"]);
        }
        if (userId > 0)
        {
            DataTable dtIssuedCeritificate = new DataTable();
            dtIssuedCeritificate.Columns.Add("studentid", typeof(int));
            dtIssuedCeritificate.Columns.Add("certificatetype", typeof(string));
            dtIssuedCeritificate.Columns.Add("issuedon", typeof(DateTime));
            // issuedby is typed Int16 to match the Convert.ToInt16 above.
            dtIssuedCeritificate.Columns.Add("issuedby", typeof(Int16));

            for (int i = 0; i < arrstudentid.Length; i++)
            {
                DataRow dr = dtIssuedCeritificate.NewRow();
                dr["studentid"] = arrstudentid[i];
                dr["certificatetype"] = certificatetype;
                dr["issuedon"] = General.ConvertUTCTimeToIndianTime();
                dr["issuedby"] = userId;
                dtIssuedCeritificate.Rows.Add(dr);
            }

            objAdmin = new CAPAdminDAL();
            str = objAdmin.SaveStudentIssuedCertificates(dtIssuedCeritificate);
        }
        else {
            str = "SE";
        }
        return str;
    }
    #endregion
}
