#region USING DIRECTIVES

using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

#endregion

public partial class Academics_uploadresources : System.Web.UI.Page
{
    #region "Methods"

    private void SaveFile()
    {
        string folderpath;
        string basepath;
        if (rbtFile.Checked)
        {
            basepath = Server.MapPath("~\\Academics\\ResourceFiles\\Content");
        }
        else
        {
            basepath = Server.MapPath("~\\Academics\\ResourceFiles\\Videos");
        }
        folderpath = Path.GetFullPath(Path.Combine(basepath, "" + Request.QueryString["facultycourseid"]));
        if (!IsWithinFolder(basepath, folderpath))
        {
            lblError.Text = "Invalid course.";
            return;
        }
        if (!Directory.Exists(folderpath))
        {
            Directory.CreateDirectory(folderpath);
        }

        if (fileUploader.PostedFile != null && fileUploader.PostedFile.FileName != "")
        {
            string fileName = Path.GetFileName(fileUploader.PostedFile.FileName);

            if (File.Exists(folderpath + "\\" + fileName))
            {
                lblError.Text = "File with same name already exists.";
                return;
            }
            fileUploader.PostedFile.SaveAs(folderpath + "\\" + fileName);
            this.SaveResources(fileName);
        }
    }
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
        int.TryParse(Request.QueryString["facultycourseid"], out facultyCourseId);
        string strSQL = "insert into cap_facultyresources (FacultyResourceId,ResourceName,FacultyId,FacultyCourseId,ResourceType,URL,ModifiedBy,ModifiedDt)";
              strSQL +=" select Max(case when FacultyResourceId is null then 0 else FacultyResourceId end)+1," + 
                     "'" + txtResTitle.Text.Trim().Replace("'", "''") + "',0," + facultyCourseId + ",";
        if (rbtFile.Checked)
        {
            strSQL = strSQL + "1,";
        }
        else
        {
            strSQL = strSQL + "2,";
        }
        strSQL = strSQL + "'" + filename.Replace("'", "''") + "'," +
            "(select facultyid from cap_facultylogin where emailid= '" + ("" + cmn.loginName).Replace("'", "''") +
            "'),now() from cap_facultyresources";
        DALObject.ExecuteNonQuery(strSQL);
    }
    #endregion

    #region "Event Handlers"
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    #endregion
    protected void btnClose_Click1(object sender, EventArgs e)
    {

    }
    protected void rbtFile_CheckedChanged(object sender, EventArgs e)
    {
        lblNote.Visible = false;
    }
    protected void rbtVideo_CheckedChanged(object sender, EventArgs e)
    {
        lblNote.Visible = true;
    }
    protected void upload_Click(object sender, EventArgs e)
    {
        this.SaveFile();
    }
}
