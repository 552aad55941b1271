public partial class Academics_enquirycertificate
{
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnType;
}
