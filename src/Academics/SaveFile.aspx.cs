/*
 * Saves files posted from an attachment popup into a shared temporary folder and passes their
 * names back to the window that opened it. Every page load first deletes files in that folder that
 * are older than the session timeout. Upload saves every non-empty file in the request, but stops
 * at the first one whose extension the site maps to a handler other than the static file handler.
 * On success it joins the saved names with commas, hands them to the opener's displayAttachments
 * function and closes the popup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Configuration;
using System.Xml.Linq;

using System.IO;

public partial class Academics_SaveFile : System.Web.UI.Page
{
    /// <summary>
    /// This runs on every request, including the postback that triggers Upload, so the sweep always
    /// happens before new files are saved. Session.Timeout is in minutes; with 20, files last
    /// written more than 20 minutes ago are deleted.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Attachments left longer than a session lasts unused; newer ones may still wait for their opener.
        Array.ForEach(
        
        Directory.GetFiles(Server.MapPath("~/tmpAttachments/")), f => { if (File.GetLastWriteTime(f) < DateTime.Now.AddMinutes(-Session.Timeout)) File.Delete(f); });

    }


    public void Upload(object sender, EventArgs e)
    {
        // HasFile checks only this control, but the loop walks every file in the request, so files
        // from other file inputs in the form are handled too.
        if (fileupload1.HasFile)
        {
            HttpFileCollection uploadedFiles = Request.Files;

            string fileName = "";

            for (int i = 0; i < uploadedFiles.Count; i++)
            {
                HttpPostedFile userPostedFile = uploadedFiles[i];
                // Empty parts are skipped: they are neither saved nor added to the name list.
                if (userPostedFile.ContentLength > 0)
                {
                    if (IsServerFile(userPostedFile.FileName))
                    {
                        ScriptManager.RegisterStartupScript(this, GetType(), "Message", "alert('Files of this type cannot be attached');", true);
                        // Files saved earlier in the loop stay on disk, and the opener receives
                        // none of their names; the sweep in Page_Load removes them later.
                        return;
                    }
                    // Path.GetFileName drops any directory part the browser sends, so only the
                    // bare name is joined to the folder path.
                    userPostedFile.SaveAs(Server.MapPath("~/tmpAttachments/")
                        + Path.GetFileName(userPostedFile.FileName));

                     fileName = fileName + Path.GetFileName(userPostedFile.FileName) + ",";

                }
            }
            // Each name was appended with a trailing comma, so "a.pdf,b.doc," becomes
            // "a.pdf,b.doc".
            fileName = fileName.Remove(fileName.Length - 1);

            // JavaScriptStringEncode keeps quotes in a file name from closing the script's string
            // literal.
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

    /// <summary>Whether the site would run the file, or refuse to send it, instead of sending it as it is: a handler other than the static file handler is set for its extension.</summary>
    private static bool IsServerFile(string fileName)
    {
        HttpHandlersSection handlers = (HttpHandlersSection)WebConfigurationManager.GetSection("system.web/httpHandlers");
        // Only wildcard paths of the form "*.ext" are checked. Substring(1) gives ".ext", which is
        // matched case-insensitively against the end of the name, so "*.aspx" matches
        // "Report.ASPX".
        foreach (HttpHandlerAction handler in handlers.Handlers)
            if (handler.Path.StartsWith("*.") && Path.GetFileName(fileName).EndsWith(handler.Path.Substring(1), StringComparison.OrdinalIgnoreCase)
                && !handler.Type.StartsWith("System.Web.StaticFileHandler"))
                return true;
        return false;
    }

}
