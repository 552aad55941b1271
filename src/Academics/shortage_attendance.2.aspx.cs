using System.Web.UI;

public partial class Academics_shortage_attendance : System.Web.UI.Page
{
}
