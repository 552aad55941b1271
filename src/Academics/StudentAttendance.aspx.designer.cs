public partial class StudentAttendance
{
    protected global::System.Web.UI.WebControls.DropDownList ddlMonth;
    protected global::System.Web.UI.WebControls.DropDownList ddlYear;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnType;
}
