using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>The master page of every Academics page; pages set the onload of its body (MasterBody).</summary>
public partial class CAPMaster : System.Web.UI.MasterPage
{
    protected HtmlGenericControl MasterBody;
    protected HtmlForm form1;
    protected ContentPlaceHolder CapPlaceHolder;
}
