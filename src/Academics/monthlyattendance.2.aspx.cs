#region USING DIRECTIVES

using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.XPath;

#endregion

public partial class Academics_monthlyattendance : System.Web.UI.Page
{
    #region "Methods"
    private void FillData()
    {
        this.CreateYearDropDown();
        this.CreateCategoryDropDown();
    }
    #endregion
    #region "Event Handlers"
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {

            this.FillData();
        }
    }

    #endregion




}
