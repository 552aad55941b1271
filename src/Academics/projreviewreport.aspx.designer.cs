public partial class Academics_projreviewreport
{
    protected global::System.Web.UI.WebControls.DropDownList ddlDept;
}
