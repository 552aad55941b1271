using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NsStudents;
public partial class Academics_AcceptRequest : System.Web.UI.Page
{
    /// <summary>
    /// Nothing is set up on load; the page has no server-side setup to run.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
