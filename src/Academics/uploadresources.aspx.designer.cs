public partial class Academics_uploadresources
{
    protected global::System.Web.UI.WebControls.RadioButton rbtFile;
    protected global::System.Web.UI.WebControls.RadioButton rbtVideo;
    protected global::System.Web.UI.WebControls.TextBox txtResTitle;
    protected global::System.Web.UI.HtmlControls.HtmlInputFile fileUploader;
    protected global::System.Web.UI.WebControls.Button btnClose;
    protected global::System.Web.UI.WebControls.Button upload;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnClose;
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.Label lblNote;
}
