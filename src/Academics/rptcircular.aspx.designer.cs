public partial class Academics_rptcircular
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divCirculars;
}
