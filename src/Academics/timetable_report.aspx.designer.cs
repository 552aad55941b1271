public partial class Academics_timetable_report
{
    protected global::System.Web.UI.WebControls.DropDownList ddlCourse;
    protected global::CourseBranchSemester CourseBranchSemester1;
}
