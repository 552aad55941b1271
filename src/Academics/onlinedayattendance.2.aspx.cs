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

public partial class Academics_onlinedayattendance : System.Web.UI.Page
{
    #region "Event Handlers"
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            txtDate.Value = new DateTime(IdsManager.ServerDateToday.Year, IdsManager.ServerDateToday.Month, IdsManager.ServerDateToday.Day).Date.ToString("dd-MMM-yyyy");
            txtDate.Attributes["onpropertychange"] = "_onCancelClick()";
        }
    }

    #endregion




}
