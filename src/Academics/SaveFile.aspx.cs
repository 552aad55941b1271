using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

using System.IO;

public partial class Academics_SaveFile : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Array.ForEach(
        
        Directory.GetFiles(Server.MapPath("~/tmpAttachments/")), File.Delete);

    }


    public void Upload(object sender, EventArgs e)
    {
        if (fileupload1.HasFile)
        {
            HttpFileCollection uploadedFiles = Request.Files;

            string fileName = "";

            for (int i = 0; i < uploadedFiles.Count; i++)
            {
                HttpPostedFile userPostedFile = uploadedFiles[i];
                if (userPostedFile.ContentLength > 0)
                {
                    userPostedFile.SaveAs(Server.MapPath("~/tmpAttachments/")
                        + Path.GetFileName(userPostedFile.FileName));

                     fileName = fileName + Path.GetFileName(userPostedFile.FileName) + ",";

                }
            }
            fileName = fileName.Remove(fileName.Length - 1);

            ScriptManager.RegisterStartupScript

                (this, GetType(), "Message", "alert('File(s) have been uploaded.'); " +
                "window.opener.displayAttachments('" + HttpUtility.JavaScriptStringEncode(fileName) + "');" +
                "this.close();", true);

           


        }
        else
        {
            ScriptManager.RegisterStartupScript

            (this, GetType(), "Message", "alert('Please select any file to upload');", true);
        }
    }//end of Uplaod method

}
