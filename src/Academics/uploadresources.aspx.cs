/*
 * Handles a resource upload popup in two modes chosen by the query string. With facultycourseid,
 * SaveFile stores the file in a per-course folder under ResourceFiles and SaveResources inserts a
 * cap_facultyresources row for it. Otherwise, Page_Load keeps ResourceType, CourseId, BranchId and
 * SemId in ViewState, and upload_Click registers the resource through saveResource. It then saves
 * the file as a document in Resources, or as a video in db/flv with a one-entry XML playlist.
 * Paths built from input are checked against their base folder before anything is written.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using NsCAPDAL;
using System.IO;
using System.Xml;
using System.Collections.Generic;

public partial class Academics_uploadresources : System.Web.UI.Page
{
    /// <summary>The logged-in user (loginName) and the data layer that SaveResources records the upload with.</summary>
    General cmn = new General();
    CAPAdminDAL DALObject = new CAPAdminDAL();

    /// <summary>Upload for a faculty course (the query string's facultycourseid), under the file's own name.</summary>
    private void SaveFile()
    {
        string folderpath;
        string basepath;
        // A checked rbtFile selects the Content folder. Any other state, including neither button
        // checked, selects Videos.
        if (rbtFile.Checked)
        {
            basepath = Server.MapPath("~/Academics/ResourceFiles/Content");
        }
        else
        {
            basepath = Server.MapPath("~/Academics/ResourceFiles/Videos");
        }
        // GetFullPath resolves any ".." in the query value, so the check below sees the real
        // target. For example, id "12" gives ...\Content\12.
        folderpath = Path.GetFullPath(Path.Combine(basepath, "" + Request.QueryString["facultycourseid"]));
        if (!IsWithinFolder(basepath, folderpath))
        {
            lblError.Text = "Invalid course.";
            return;
        }
        // The course folder is created on its first upload.
        if (!Directory.Exists(folderpath))
        {
            Directory.CreateDirectory(folderpath);
        }

        if (fileUploader.PostedFile != null && fileUploader.PostedFile.FileName != "")
        {
            // GetFileName drops any client-side directory part and keeps only the name to save
            // under.
            string fileName = Path.GetFileName(fileUploader.PostedFile.FileName);
            if (!IsOfferedType(fileName))
            {
                lblError.Text = OfferedTypes;
                return;
            }

            // An existing file is never overwritten; the upload is refused instead.
            if (File.Exists(folderpath + "\\" + fileName))
            {
                lblError.Text = "File with same name already exists.";
                return;
            }
            // The database row is written only after the file is on disk, so an exception from
            // SaveAs leaves no record.
            fileUploader.PostedFile.SaveAs(folderpath + "\\" + fileName);
            this.SaveResources(fileName);
        }
    }
    /// <summary>
    /// Both upload paths show this in lblError when IsOfferedType rejects a file.
    /// </summary>
    const string OfferedTypes = "Only .doc and .pdf files (.flv for a video) can be uploaded.";
    /// <summary>Whether the file has an extension that lblNote offers: .doc or .pdf for content, .flv for a video.</summary>
    private bool IsOfferedType(string fileName)
    {
        string extension = Path.GetExtension(fileName).ToLower();
        return rbtVideo.Checked ? extension == ".flv" : (extension == ".doc" || extension == ".pdf");
    }
    /// <summary>
    /// Both paths get a trailing separator, so the base folder itself matches but a sibling sharing
    /// its prefix does not. For example, base ...\Content becomes ...\Content\; ...\Content\12\
    /// starts with it and ...\Content2\ does not. fullpath is compared as given, so callers pass an
    /// already normalized path.
    /// </summary>
    private static bool IsWithinFolder(string basepath, string fullpath)
    {
        string sep = Path.DirectorySeparatorChar.ToString();
        string root = Path.GetFullPath(basepath).TrimEnd(Path.DirectorySeparatorChar) + sep;
        string target = fullpath.TrimEnd(Path.DirectorySeparatorChar) + sep;
        return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }
    private void SaveResources(string filename)
    {
        int facultyCourseId;
        // A missing or non-numeric id leaves facultyCourseId at 0.
        int.TryParse(Request.QueryString["facultycourseid"], out facultyCourseId);
        // The id is the table's own (AUTO_INCREMENT), so uploads at the same time get ids of their own.
        string strSQL = "insert into cap_facultyresources (ResourceName,FacultyId,FacultyCourseId,ResourceType,URL,ModifiedBy,ModifiedDt)";
              // Values go in as parameters. FacultyId is written as 0, and ResourceType as 1 for a
              // file or 2 for a video.
              strSQL +=" select @title,0,@course,";
        if (rbtFile.Checked)
        {
            strSQL = strSQL + "1,";
        }
        else
        {
            strSQL = strSQL + "2,";
        }
        // ModifiedBy comes from a subquery that looks up the faculty id by the email in
        // cmn.loginName. It is NULL when no row matches.
        strSQL = strSQL + "@url," +
            "(select facultyid from cap_facultylogin where emailid= @login),now()";
        DALObject.ExecuteNonQuery(strSQL, "@title", txtResTitle.Text.Trim(), "@course", facultyCourseId, "@url", filename, "@login", "" + cmn.loginName);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserId"] != null)
        {
            if (!IsPostBack )
            {
                // The ids are read only on the first load and kept in ViewState, where
                // upload_Click reads them on postback. int.Parse throws if CourseId, BranchId or
                // SemId is missing or not a number.
                if (( Request.QueryString["ResourceType"] != null))
                {
                    this.ViewState["ResourceType"] = Request.QueryString["ResourceType"].ToString();

                    this.ViewState["CourseId"] = int.Parse(Request.QueryString["CourseId"].ToString());
                    this.ViewState["BranchId"] = int.Parse(Request.QueryString["BranchId"].ToString());
                    this.ViewState["SemesterId"] = int.Parse(Request.QueryString["SemId"]);
                }
                
            }
        }
        else
        {
            // Without a session the request is sent to ../Default.aspx.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "red", " alert('Session has been expired. please login again.')", true);
            Response.Redirect("../Default.aspx");
        }

    }
    protected void WriteXmlFile(string _Url, string VideoFile)
    {
        // A null encoding makes the writer use UTF-8, and an existing file at _Url is overwritten.
        XmlTextWriter xmltextwriter = new XmlTextWriter(
        _Url, null);
        xmltextwriter.WriteStartDocument();
        xmltextwriter.WriteStartElement("videos");


        // Writes one video element. Its url points at the flv under db/flv relative to the XML,
        // with a fixed preview image and the text video1.
        xmltextwriter.WriteStartElement("video");
        xmltextwriter.WriteAttributeString("url", "../../../db/flv/" + VideoFile);
        xmltextwriter.WriteAttributeString("image", "../../../db/img/img1.jpg");
        xmltextwriter.WriteString("video1");
        xmltextwriter.WriteEndElement();


        xmltextwriter.WriteEndDocument();
        xmltextwriter.Close();
    }

    private void RemoveItemsFromCache()
    {
        // Keys are collected first and removed afterwards, so the cache is not changed while being
        // enumerated.
        List<string> keysToRemove = new List<string>();

        IDictionaryEnumerator enumerator = Cache.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Matching ignores case: any key starting with property, simg or bimg is removed.
            if (((enumerator.Key.ToString().ToLower().StartsWith("property")) || (enumerator.Key.ToString().ToLower().StartsWith("simg"))) || (enumerator.Key.ToString().ToLower().StartsWith("bimg")))
            {
                keysToRemove.Add(enumerator.Key.ToString());
            }
        }

        foreach (string key in keysToRemove)
        {
            Cache.Remove(key);
        }
    }
    protected void upload_Click(object sender, EventArgs e)
    {
        // Requests carrying facultycourseid take the SaveFile path and skip everything below.
        if (Request.QueryString["facultycourseid"] != null)
        {
            this.SaveFile();
            return;
        }
        int recId = 0;
        // 3 marks a document and 5 a video; only these two values are handled below.
        int ResType = 3;
        if (rbtVideo.Checked)
        {
            ResType = 5;
        }
        // Requires that Page_Load stored the ids from the query string, and each value must fit in
        // Int16.
        int ResourceType = Convert.ToInt16(this.ViewState["ResourceType"]);
        int CourseId = Convert.ToInt16(this.ViewState["CourseId"].ToString());
        int BranchId = Convert.ToInt16(this.ViewState["BranchId"].ToString());
        int SemId = Convert.ToInt16(this.ViewState["SemesterId"]);

        if (this.fileUploader.PostedFile != null)
        {
            if (!IsOfferedType(this.fileUploader.PostedFile.FileName))
            {
                this.lblError.Text = OfferedTypes;
                return;
            }

            CAPAdminDAL Admin = new CAPAdminDAL();

            string ResFile;
            // Only the extension is kept, because the stored name is built from the title and the
            // new record id.
            ResFile = Path.GetExtension(this.fileUploader.PostedFile.FileName);


            string res;
            // saveResource returns "" on success and fills recId with the new record's id. Any
            // other string is shown, and nothing is written to disk.
            res = Admin.saveResource(txtResTitle.Text.Trim(), ResourceType, Session["UserId"].ToString(), CourseId, BranchId, ResFile, ref recId, SemId);
            if (res != "")
            {
                this.lblError.Text = res;
                return;
            }
            StringBuilder sb = new StringBuilder();

            try
            {
                if (ResType == 3)
                {

                    // For example, title "Notes", recId 42 and ".pdf" give Notes_42.pdf in
                    // ../Resources.
                    string ResTitle = txtResTitle.Text.Trim() + "_" + recId + ResFile;
                    string resourceFolder = HttpContext.Current.Server.MapPath("..\\Resources");
                    string _Url = resourceFolder + "\\" + ResTitle;

                    // The title is typed by the user and may contain path parts such as ..\, so
                    // the full path must stay inside the Resources folder.
                    if (!IsInsideFolder(resourceFolder, _Url))
                    {
                        sb.Append("<font color='#FF9900' weight='bold'>Invalid resource title. Please Try Again.</font>");
                    }
                    else
                    {
                        this.fileUploader.PostedFile.SaveAs(_Url);

                        sb.Append("<font color='yellow' weight='bold'>Uploaded Successfully.</font>");
                        // The written script refreshes the opener's list through getResources()
                        // and closes the popup.
                        Response.Write("<script language='javascript'> {window.opener.getResources(); window.close();}</script>");
                    }


                }
                else if (ResType == 5)
                {

                    // Videos are named by record id only, e.g. 42.flv, and get a playlist 42.xml
                    // in ../db/xml that points at the file.
                    string ResTitle = recId + ResFile;
                    string _Url = HttpContext.Current.Server.MapPath("..\\db\\flv") + "\\" + ResTitle;

                    this.fileUploader.PostedFile.SaveAs(_Url);

                    string _Url1 = System.Web.HttpContext.Current.Server.MapPath("..\\\\db\\xml\\" + recId + ".xml");
                    WriteXmlFile(_Url1, ResTitle);

                    sb.Append("<font color='yellow' weight='bold'>Uploaded Successfully.</font>");
                    Response.Write("<script language='javascript'> {window.opener.getResources(); window.close();}</script>");

                }

            }
            catch (Exception ex)
            {
                // Any exception while saving is shown to the user together with its message.
                sb.Append("<font color='#FF9900' weight='bold'>Some Error.....While Uploading. Please Try Again.<br>" + ex.Message + " </font>");
            }

            this.lblError.Text = sb.ToString();
        }
    }
    /// <summary>
    /// Unlike IsWithinFolder, this method normalizes the path itself, so a relative path or one
    /// with .. is resolved before the prefix test.
    /// </summary>
    private static bool IsInsideFolder(string folder, string path)
    {
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }
    protected void rbtFile_CheckedChanged(object sender, EventArgs e)
    {
        // Each note matches what IsOfferedType accepts for the selected button.
        lblNote.Text = "( Note : you can upload files with extensions .doc and .pdf</strong>)";
    }
    protected void rbtVideo_CheckedChanged(object sender, EventArgs e)
    {

        lblNote.Text = "( Note : you can upload files with extensions .flv </strong>)";

    }

    protected void btnClose_Click1(object sender, EventArgs e)
    {
        // Writes a script that calls the client-side HandleOnClose.
        Response.Write("<script type='text/javascript'>HandleOnClose(event)</script>");
    }
}
