public partial class Academics_facultyachievements
{
    protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
}
