public partial class Academics_monthlyattendance
{
    protected global::CourseBranchSemester CourseBranchSemester1;
    protected global::System.Web.UI.WebControls.DropDownList ddlYear;
    protected global::System.Web.UI.WebControls.DropDownList ddlCategory;
}
