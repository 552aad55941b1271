/*
 * Produces printable Code 128 barcode label sheets as a PDF download. On first load the course,
 * branch/semester and department dropdowns are filled in that order, because fillBranches reads
 * the selected course; changing the course refills branches and semesters. Button1_Click loads
 * either the students of a branch and semester or the employees of a department and staff type,
 * lays out one barcode label per person in a table of 4 or 3 columns, and sends the file through
 * downloadPdf. GenerateProductCodes does the same for ten fixed product codes.
 */
using System;
using System.Data;
using System.IO;
using System.Web.UI.WebControls;
using iTextSharp.text.pdf;

public partial class Academics_GenerateStudentBarcode : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// DAL instance shared by Button1_Click and GetAllAttendence; the fill methods create their
    /// own.
    /// </summary>
    private NsCAPDAL.CAPAdminDAL dal = new NsCAPDAL.CAPAdminDAL();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registered on every request, unlike the dropdown fills, which run only on first load.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_GenerateStudentBarcode));
        if (!IsPostBack)
        {
            fillCourses();
            fillBranches();
            fillDepartments();
        }
    }

    protected void fillDepartments()
    {
        NsCAPDAL.CAPAdminDAL adminDal = new NsCAPDAL.CAPAdminDAL();
        DataTable departments = adminDal.GetDepartments(0);
        // A '-All-' entry with DepartmentId 0 heads the department list.
        DataRow allRow = departments.NewRow();
        allRow["DepartmentId"] = 0;
        allRow["DepartmentName"] = "-All-";
        departments.Rows.InsertAt(allRow, 0);
        ddlDepartment.DataTextField = "DepartmentName";
        ddlDepartment.DataValueField = "DepartmentId";
        ddlDepartment.DataSource = departments;
        ddlDepartment.DataBind();
    }

    protected void fillCourses()
    {
        NsCAPDAL.CAPAdminDAL adminDal = new NsCAPDAL.CAPAdminDAL();
        DataTable courses = adminDal.GetCourses(false)[0];
        drpCourse.DataTextField = "CourseName";
        drpCourse.DataValueField = "CourseID";
        drpCourse.DataSource = courses;
        drpCourse.DataBind();
    }

    protected void fillBranches()
    {
        NsCAPDAL.CAPAdminDAL adminDal = new NsCAPDAL.CAPAdminDAL();
        // Nothing to load until a course is selected.
        if (drpCourse.SelectedValue == "")
            return;
        DataSet branchData = adminDal.GetBranchesAndSemestersByCourseId(Convert.ToInt16(drpCourse.SelectedValue));
        if (drpCourse.SelectedValue != "" && branchData != null && branchData.Tables.Count > 0)
        {
            drpBranch.Items.Clear();
            // An empty branch table gets a '-Select-' row with BranchId 0, so the branch list is
            // never empty.
            if (branchData.Tables[0].Rows.Count == 0)
            {
                DataRow selectRow = branchData.Tables[0].NewRow();
                selectRow["BranchId"] = 0;
                selectRow["BranchName"] = "-Select-";
                branchData.Tables[0].Rows.InsertAt(selectRow, 0);
            }
            drpBranch.DataTextField = "BranchName";
            drpBranch.DataValueField = "BranchId";
            drpBranch.DataSource = branchData.Tables[0];
            drpBranch.DataBind();
        }

        int index = 0;
        drpSemester.Items.Clear();
        // Semesters are added item by item rather than data-bound, so each can carry attributes:
        // the Batch as tooltip, and a tinted background when Batch is not null.
        foreach (DataRow semester in branchData.Tables[1].Rows)
        {
            drpSemester.Items.Add(new ListItem(semester["SemesterName"].ToString(), semester["SemesterId"].ToString()));
            drpSemester.Items[index].Attributes.Add("title", semester["Batch"].ToString());
            if (semester["Batch"] != DBNull.Value)
            {
                drpSemester.Items[index].Attributes.Add("style", "background-color:#ecf8fb");
            }
            index++;
        }
    }

    /// <summary>
    /// Ajax entry that always queries section 0, whatever section is passed, and leaves the address
    /// table in Session["_dt"]. An exception is swallowed, leaving the session value as it was.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public void GetAllAttendence(int crseId, int branchId, int semesterId, int sectionId, string CourseName, string BranchCode)
    {
        try
        {
            sectionId = 0;
            DataTable addresses = dal.GetParentsAddress(branchId, semesterId, sectionId);
            Session["_dt"] = addresses;
        }
        catch (Exception)
        {
        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        int branchId = Convert.ToInt16(drpBranch.SelectedItem.Value);
        int semesterId = Convert.ToInt16(drpSemester.SelectedItem.Value);
        DataTable people = null;
        // Student mode loads the branch and semester through GetParentsAddress with section 0.
        // Otherwise it loads employees of the chosen department with type 'T' or 'N', or '0' when
        // neither radio is checked.
        if (rbtStd.Checked)
        {
            people = dal.GetParentsAddress(branchId, semesterId, 0);
        }
        else
        {
            int departmentId = Convert.ToInt16(ddlDepartment.SelectedItem.Value);
            string staffType = "0";
            if (rbtT.Checked)
            {
                staffType = "T";
            }
            else if (rbtNT.Checked)
            {
                staffType = "N";
            }
            NsCAPDAL.CAPEmpDAL empDal = new NsCAPDAL.CAPEmpDAL();
            people = empDal.GetEmployeeList(departmentId, Convert.ToChar(staffType));
        }

        // Fewer than five rows are topped up with empty rows, so 3 people get 2 blanks. A blank
        // row has an empty code and prints an empty label.
        if (people != null && people.Rows.Count < 5)
        {
            int missingRows = 5 - people.Rows.Count;
            for (int i = 0; i < missingRows; i++)
            {
                people.Rows.Add(people.NewRow());
            }
        }

        if (people != null && people.Rows.Count > 0)
        {
            iTextSharp.text.Document document = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, 10f, 10f, 10f, 10f);
            // The file name carries the session id, so concurrent sessions write separate files.
            string pdfPath = Server.MapPath("..\\TempPhotos") + "\\studentbarcode_" + Session.SessionID + ".pdf";
            bool succeeded = true;
            try
            {
                // Document.Close does not close the stream, so the file stays open until the stream is
                // finalized: sharing it lets the next sheet be written over it meanwhile.
                PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(pdfPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
                document.Open();
                PdfContentByte content = writer.DirectContent;
                PdfPTable sheet;
                // Course value "5" gets 3 labels per row; every other course gets 4.
                if (drpCourse.SelectedValue != "5")
                {
                    sheet = new PdfPTable(4);
                }
                else
                {
                    sheet = new PdfPTable(3);
                }
                // 574pt is the A4 width of 595pt minus the 10pt left and right margins. With 4
                // columns, each label is 143.5pt wide and 40pt high.
                sheet.TotalWidth = 574f;
                sheet.LockedWidth = true;
                sheet.DefaultCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                sheet.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                sheet.DefaultCell.VerticalAlignment = iTextSharp.text.Element.ALIGN_MIDDLE;
                sheet.DefaultCell.FixedHeight = 40f;

                foreach (DataRow person in people.Rows)
                {
                    string code;
                    // Students are labelled by rollno and staff by Employeecode.
                    if (rbtStd.Checked)
                    {
                        code = person["rollno"].ToString();
                    }
                    else
                    {
                        code = person["Employeecode"].ToString();
                    }

                    // Each label is a nested three-column table with relative widths 5:15:5, which
                    // centres the barcode in the middle 60% (86.1pt of a 143.5pt label).
                    PdfPTable label = new PdfPTable(new float[] { 5f, 15f, 5f });
                    label.DefaultCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    label.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    label.DefaultCell.VerticalAlignment = iTextSharp.text.Element.ALIGN_MIDDLE;

                    Barcode128 barcode = new Barcode128();
                    barcode.CodeType = Barcode.CODE128;
                    barcode.Code = code;
                    // Helvetica with winansi encoding prints the code as readable text under the
                    // bars.
                    barcode.Font = BaseFont.CreateFont("Helvetica", "winansi", false);
                    barcode.Extended = false;
                    // The image is drawn as a template on the writer's direct content. It is built
                    // even for an empty code, but only a non-empty code places it in the label.
                    iTextSharp.text.Image barcodeImage = barcode.CreateImageWithBarcode(content, null, null);

                    label.AddCell("");
                    if (code != string.Empty)
                    {
                        PdfPCell barcodeCell = new PdfPCell(barcodeImage);
                        barcodeCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                        barcodeCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                        barcodeCell.VerticalAlignment = iTextSharp.text.Element.ALIGN_MIDDLE;
                        barcodeCell.Padding = 0f;
                        label.AddCell(barcodeCell);
                    }
                    else
                    {
                        label.AddCell("");
                    }
                    label.AddCell("");
                    sheet.AddCell(label);
                }
                document.Add(sheet);
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
                succeeded = false;
            }
            finally
            {
                // Only a successful build closes the document and sends it. After an error, the
                // message is written to the response and no file is sent.
                if (succeeded)
                {
                    document.Close();
                    downloadPdf(pdfPath);
                }
            }
        }
    }

    /// <summary>
    /// Sends the file as an attachment named barcode.pdf. TransmitFile writes it from disk without
    /// loading it into memory, and Response.End stops the rest of the page from rendering.
    /// </summary>
    public void downloadPdf(string fileName)
    {
        Response.ContentType = "Application/.pdf";
        Response.AppendHeader("Content-Disposition", "attachment; filename=barcode.pdf");
        Response.TransmitFile(fileName);
        Response.Flush();
        Response.End();
    }

    protected void drpCourse_SelectedIndexChanged(object sender, EventArgs e)
    {
        fillBranches();
    }

    /// <summary>
    /// Builds a two-column sheet of ten product barcodes into the fixed file studentbarcode.pdf,
    /// the same path for every session, and downloads it the same way Button1_Click does.
    /// </summary>
    private void GenerateProductCodes()
    {
        iTextSharp.text.Document document = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, 10f, 10f, 10f, 10f);
        string pdfPath = Server.MapPath("..\\TempPhotos") + "\\studentbarcode.pdf";
        bool succeeded = true;
        try
        {
            PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(pdfPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
            document.Open();
            PdfContentByte content = writer.DirectContent;
            PdfPTable sheet = new PdfPTable(2);
            sheet.TotalWidth = 574f;
            sheet.LockedWidth = true;
            sheet.DefaultCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
            sheet.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
            sheet.DefaultCell.VerticalAlignment = iTextSharp.text.Element.ALIGN_MIDDLE;
            sheet.DefaultCell.FixedHeight = 40f;

            string[] productCodes = new string[10];
            for (int number = 1; number <= 10; number++)
            {
                // Codes run PID001 to PID010: each number is zero-padded to three digits (7 gives
                // PID007) and then passed through General.EncryptFromBase64String.
                productCodes[number - 1] = General.EncryptFromBase64String("PID" + number.ToString().PadLeft(3, '0'));
            }

            foreach (string code in productCodes)
            {
                PdfPTable label = new PdfPTable(new float[] { 5f, 15f, 5f });
                label.DefaultCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                label.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                label.DefaultCell.VerticalAlignment = iTextSharp.text.Element.ALIGN_MIDDLE;

                Barcode128 barcode = new Barcode128();
                barcode.CodeType = Barcode.CODE128;
                barcode.Code = code;
                barcode.Extended = false;
                // A null font leaves out the human-readable text line under the bars.
                barcode.Font = null;
                iTextSharp.text.Image barcodeImage = barcode.CreateImageWithBarcode(content, null, null);

                label.AddCell("");
                if (code != string.Empty)
                {
                    PdfPCell barcodeCell = new PdfPCell(barcodeImage);
                    barcodeCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    barcodeCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    barcodeCell.VerticalAlignment = iTextSharp.text.Element.ALIGN_MIDDLE;
                    barcodeCell.Padding = 0f;
                    label.AddCell(barcodeCell);
                }
                else
                {
                    label.AddCell("");
                }
                label.AddCell("");
                sheet.AddCell(label);
            }
            document.Add(sheet);
        }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
            succeeded = false;
        }
        finally
        {
            if (succeeded)
            {
                document.Close();
                downloadPdf(pdfPath);
            }
        }
    }

    protected void btnproducts_Click(object sender, EventArgs e)
    {
        GenerateProductCodes();
    }

    /// <summary>
    /// Cell event that fills a rectangle the size of the cell with Image as a pattern. canvases[1]
    /// is the table's background canvas, so the fill sits beneath the cell's text.
    /// </summary>
    private class CellBackgroundEvent : IPdfPCellEvent
    {
        public iTextSharp.text.Image Image { get; set; }

        void IPdfPCellEvent.CellLayout(PdfPCell cell, iTextSharp.text.Rectangle position, PdfContentByte[] canvases)
        {
            PdfContentByte canvas = canvases[1];
            float width = position.Right - position.Left;
            float height = position.Top - position.Bottom;
            PdfPatternPainter pattern = canvas.CreatePattern(width, height);
            Image.ScaleToFit(height, width);
            pattern.AddImage(Image, width, 0f, 0f, height, 0f, 0f);
            // SaveState and RestoreState keep the pattern fill from carrying over to later drawing
            // on that canvas.
            canvas.SaveState();
            canvas.SetPatternFill(pattern);
            canvas.Rectangle(100f, 100f, width, height);
            canvas.Fill();
            canvas.RestoreState();
        }
    }
}
