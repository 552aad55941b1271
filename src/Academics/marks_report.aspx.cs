/*
 * Page whose load handler does nothing and registers no Ajax methods.
 */
using System;
using NsCAPDAL;
using Ajax;

public partial class Academics_marks_report : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
