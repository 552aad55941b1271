public partial class Academics_mbaspetimetable
{
    protected global::System.Web.UI.WebControls.DropDownList ddlCourse;
}
