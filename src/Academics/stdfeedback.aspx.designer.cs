public partial class Academics_stdfeedback
{
    protected global::System.Web.UI.WebControls.DropDownList ddlExams;
}
