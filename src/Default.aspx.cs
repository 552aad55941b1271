/*
 * Checks the typed code and password against the database. On a match it fills the session with
 * UserId and UserCode, and with LevelId and DepartmentId when the user has a level, then sends the
 * browser to the circulars report.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using NsCAPDAL;

/// <summary>Login: a staff code or a student's roll number with its password sets the session the pages read.</summary>
public partial class _Default : System.Web.UI.Page
{
    protected TextBox txtUserCode, txtPassword;
    protected Label lblMessage;

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        DataTable dtUser = new CAPAdminDAL().GetLoginUser(txtUserCode.Text.Trim(), txtPassword.Text);
        // A null table and an empty one both count as no match, and the session is left as it was.
        if (dtUser == null || dtUser.Rows.Count == 0)
        {
            lblMessage.Text = "Invalid code or password";
            return;
        }
        DataRow dr = dtUser.Rows[0];
        Session["UserId"] = Convert.ToInt32(dr["UserId"]);
        Session["UserCode"] = dr["UserCode"].ToString();
        if (dr["LevelId"] != DBNull.Value)
        {
            Session["LevelId"] = Convert.ToInt32(dr["LevelId"]);
            Session["DepartmentId"] = Convert.ToInt32(dr["DepartmentId"]);
        }
        Response.Redirect("Academics/rptcircular.aspx");
    }
}
