public partial class Academics_onlinedayattendance
{
    protected global::CourseBranchSemester CourseBranchSemester1;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtDate;
}
