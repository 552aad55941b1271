using System;
using System.Configuration;
using System.Text;
using System.Web;

/// <summary>Helpers shared by the Academics pages: dates, section and unit names, report headings and buttons.</summary>
public partial class General
{
    /// <summary>Index of the first subject column of the tables that GetClassAttendance returns (after RollNo, StudentName).</summary>
    public const int attendancecolindex = 2;

    public static string CollegeName { get { return ConfigurationManager.AppSettings["CollegeName"]; } }
    public static string CollegeShortName { get { return ConfigurationManager.AppSettings["CollegeShortName"]; } }
    public static string CollegePlace { get { return ConfigurationManager.AppSettings["CollegePlace"]; } }
    public static string PrincipalName { get { return ConfigurationManager.AppSettings["PrincipalName"]; } }

    /// <summary>A dd/MM/yyyy date from the pages' text boxes as MM/dd/yyyy, the form the database calls parse.</summary>
    public static string DateConversion(string date)
    {
        string[] parts = date.Trim().Split('/');
        return parts[1] + "/" + parts[0] + "/" + parts[2];
    }

    public static DateTime ConvertUTCTimeToIndianTime()
    {
        return DateTime.UtcNow.AddMinutes(330);
    }

    public static string IndianDateFormat(DateTime date)
    {
        return date.ToString("dd/MM/yyyy");
    }

    /// <summary>Section 1 is "A", 2 is "B" and so on.</summary>
    public static string GetSectionName(int section)
    {
        return ((char)(64 + section)).ToString();
    }

    /// <summary>The section letter itself, for a section already made a letter ('A').</summary>
    public static string GetSectionName(char section)
    {
        return section.ToString();
    }

    /// <summary>The logged-in user's login name (the session's UserCode).</summary>
    public string loginName
    {
        get { return Convert.ToString(HttpContext.Current.Session["UserCode"]); }
    }

    public static string ConvertIntegerToRoman(int number)
    {
        int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < values.Length; i++)
        {
            while (number >= values[i])
            {
                sb.Append(numerals[i]);
                number -= values[i];
            }
        }
        return sb.ToString();
    }

    public static string ReportHead()
    {
        return ReportHead(string.Empty);
    }

    /// <summary>The heading of a printed report: the college's name, then the report's own heading.</summary>
    public static string ReportHead(string heading)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<table width='100%' cellpadding='0' cellspacing='0'>");
        sb.Append("<tr><td align='center' class='reportMainHeading'>" + HttpUtility.HtmlEncode(CollegeName) + "</td></tr>");
        sb.Append("<tr><td align='center' class='reportHeading2'>" + HttpUtility.HtmlEncode(CollegePlace) + "</td></tr>");
        if (heading != string.Empty)
            sb.Append("<tr><td align='center' class='reportHeading1'><u>" + heading + "</u></td></tr>");
        sb.Append("</table>");
        return sb.ToString();
    }

    public static string AppendUtilityButtons(bool allowPrint, string cancelScript)
    {
        return AppendUtilityButtons(allowPrint, cancelScript, false);
    }

    /// <summary>The Print button (when allowed; landscape for wide reports) and the Cancel button that runs cancelScript.</summary>
    public static string AppendUtilityButtons(bool allowPrint, string cancelScript, bool landscape)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<div id='divUtilityButtons' align='center'>");
        if (allowPrint)
            sb.Append("<input type='button' class='buttonStyle' value='Print' onclick='PrintReport(" + (landscape ? "true" : "false") + ")' />&nbsp;");
        sb.Append("<input type='button' class='buttonStyle' value='Cancel' onclick=\"" + cancelScript + "\" />");
        sb.Append("</div>");
        return sb.ToString();
    }

    /// <summary>A product code as the Base64 form of its UTF-8 bytes, e.g. "PID001" gives "UElEMDAx".</summary>
    public static string EncryptFromBase64String(string code)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(code));
    }

    /// <summary>A list (ddlorganizer) of the teaching staff of a department.</summary>
    public static string LoadStaffDropDown(int departmentId)
    {
        StringBuilder sb = new StringBuilder("<select id='ddlorganizer'><option value='0'>-Select-</option>");
        foreach (System.Data.DataRow dr in new NsCAPDAL.CAPEmpDAL().GetEmployeeList(departmentId, 'T').Rows)
            sb.Append("<option value='" + dr["EmployeeId"] + "'>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</option>");
        sb.Append("</select>");
        return sb.ToString();
    }

    /// <summary>A roll number that opens the student's attendance page.</summary>
    public static string AppendProfileLink(string rollNo)
    {
        return "<a class='spanLink' target='_blank' href='StudentAttendance.aspx?RollNo=" + HttpUtility.UrlEncode(rollNo) + "'>" + HttpUtility.HtmlEncode(rollNo) + "</a>";
    }
}

/// <summary>Registered for Ajax by several report pages; none of its members is called.</summary>
public class AjaxGeneral
{
}
