using System;
using System.Data;
using System.Text;
using System.Web;
using NsCAPDAL;

/// <summary>The attendance reports that General builds.</summary>
public partial class General
{
    /// <summary>
    /// A student's attendance per subject between two dd/MM/yyyy dates: held, attended and
    /// percentage, with the report heading (withHead) and the Print / Cancel buttons (withButtons,
    /// allowPrint); excludeOtherSubjects leaves out subjects of type O (other).
    /// </summary>
    public string ShowStudentAttendance(string rollNo, string fromDate, string toDate, bool withHead, bool withButtons, bool allowPrint, bool excludeOtherSubjects)
    {
        StringBuilder sb = new StringBuilder();
        DataSet ds = new CAPAdminDAL().ShowStudentAttendance(rollNo, DateConversion(fromDate), DateConversion(toDate));
        if (ds == null)
            return "<span class='style24'>Invalid roll number</span>";
        DataRow student = ds.Tables[0].Rows[0];
        sb.Append("<div id='tblReport' style='background-color:White'>");
        if (withHead)
            sb.Append(ReportHead("ATTENDANCE OF " + HttpUtility.HtmlEncode(rollNo) + " FROM " + HttpUtility.HtmlEncode(fromDate) + " TO " + HttpUtility.HtmlEncode(toDate)));
        sb.Append("<table width='95%' cellspacing='0' cellpadding='2'>");
        sb.Append("<tr><td align='left' class='reportHeading1'>" + HttpUtility.HtmlEncode(student["StudentName"].ToString()) + ", " + HttpUtility.HtmlEncode(student["SemesterName"].ToString())
            + (student["Branch"].ToString() != "" ? ", " + HttpUtility.HtmlEncode(student["Branch"].ToString()) : "") + "</td></tr></table>");
        sb.Append("<table width='95%' cellspacing='0' cellpadding='2' id='tblStudentAttendance'>");
        sb.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder' align='left'>Subject</td><td class='cellBorder'>Held</td><td class='cellBorder'>Attended</td><td class='cellBorder'>%</td></tr>");
        double totalHeld = 0, totalAttended = 0;
        foreach (DataRow subject in ds.Tables[1].Rows)
        {
            if (excludeOtherSubjects && subject["SubjectType"].ToString() == "O")
                continue;
            double held = Convert.ToDouble(subject["Held"]);
            double attended = Convert.ToDouble(ds.Tables[2].Select("SubjectId = " + subject["SubjectId"])[0]["Attended"]);
            totalHeld += held;
            totalAttended += attended;
            sb.Append("<tr><td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(subject["ShortName"].ToString()) + "</td><td class='cellBorder'>" + held + "</td><td class='cellBorder'>" + attended
                + "</td><td class='cellBorder'>" + Percentage(attended, held) + "</td></tr>");
        }
        sb.Append("<tr class='reportHeading2'><td class='cellBorder' align='left'>Total</td><td class='cellBorder'>" + totalHeld + "</td><td class='cellBorder'>" + totalAttended
            + "</td><td class='cellBorder'>" + Percentage(totalAttended, totalHeld) + "</td></tr>");
        sb.Append("</table></div>");
        if (withButtons)
            sb.Append(AppendUtilityButtons(allowPrint, "_onCancelClick()"));
        return sb.ToString();
    }

    /// <summary>attended of held as a percentage with two decimals, 0.00 when nothing was held.</summary>
    static string Percentage(double attended, double held)
    {
        return (held > 0 ? attended / held * 100 : 0).ToString("0.00");
    }
}
