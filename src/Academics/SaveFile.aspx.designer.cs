public partial class Academics_SaveFile
{
    protected global::System.Web.UI.WebControls.FileUpload fileupload1;
}
