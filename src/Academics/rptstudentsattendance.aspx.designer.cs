public partial class Academics_rptstudentsattendance
{
    protected global::System.Web.UI.WebControls.DropDownList ddlYear;
}
