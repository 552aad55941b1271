/*
 * Serves the attendance report page. On every request it registers this page and AjaxGeneral for
 * Ajax calls. On the first request it fills the year list with a placeholder, the current year and
 * the year before. Two Ajax methods return HTML built by General, one for a whole class and one
 * for a single student.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using Ajax;
using NsCAPDAL;

public partial class Academics_rptstudentsattendance : System.Web.UI.Page
{
    General objGen;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on postbacks too, not only inside the first-load block.
        Utility.RegisterTypeForAjax(typeof(Academics_rptstudentsattendance));
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        if (!IsPostBack)
        {
            // With year Y, the list becomes "-Year-" (value 0), Y, then Y-1.
            int year = General.ConvertUTCTimeToIndianTime().Year;
            ddlYear.Items.Add(new ListItem("-Year-", "0"));
            ddlYear.Items.Add(new ListItem(year.ToString(), year.ToString()));
            year = year - 1;
            ddlYear.Items.Add(new ListItem(year.ToString(), year.ToString()));
        }
    }


    #region AjaxMetods
    [AjaxMethod]
    public string ShowAllAttendance(int courseId, int branchId, int semesterId, int sectionId, string fromDate, string toDate, string courseName, string branch, string semesterName, string sectionName, bool isJNTUFormat,bool onlyhostelrs,bool excludeothersubjects)
    {
 objGen = new General();
 // The sectionName sent by the caller is discarded and replaced with the name looked up from
 // sectionId.
 sectionName = General.GetSectionName(sectionId);
        string html = string.Empty;
        // The two flags select one of four General methods. The JNTU variants receive neither
        // sectionName nor excludeothersubjects.
        if (isJNTUFormat)
        {
            if (!onlyhostelrs)
            {

                html = objGen.ShowJNTUClassAttendance(courseId, branchId, semesterId, sectionId, fromDate, toDate, courseName, branch, semesterName);

            }
            else
            {

                html = objGen.ShowHostelersJNTUClassAttendance(courseId, branchId, semesterId, sectionId, fromDate, toDate, courseName, branch, semesterName);
            }
        }
        else
        {
            if (!onlyhostelrs)
            {
               html = objGen.ShowClassAtendance(courseId, branchId, semesterId, sectionId, 0, fromDate, toDate, true, true, courseName, branch, semesterName, sectionName, true, excludeothersubjects);

            }
            else
            {
                html = objGen.ShowHostlersClassAtendance(courseId, branchId, semesterId, sectionId, 0, fromDate, toDate, true, true, courseName, branch, semesterName, sectionName, true, excludeothersubjects, true,0);

 
            }
        }
        return html;
    }

    [AjaxMethod]
    public string ShowAttendanceOfStudent(string rollNo, string fromDate, string toDate, bool excludeothersubjects)
    {
        // Like ShowAllAttendance, this assigns a fresh General to objGen before using it.
        objGen = new General();
        return objGen.ShowStudentAttendance(rollNo, fromDate, toDate, true, true, true, excludeothersubjects);
    }


    #endregion
}
