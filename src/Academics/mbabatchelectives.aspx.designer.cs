public partial class Academics_mbabatchelectives
{
    protected global::System.Web.UI.WebControls.DropDownList ddlCourse;
}
