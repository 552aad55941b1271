/*
 * Shows a student's current performance as an HTML report that browser script fetches via the Ajax
 * library. Page_Load registers the class for Ajax calls and hooks _onBodyLoad on first load.
 * ShowPerformance hands the whole report to General.StudentPresentPerformance. ShowPerformance_Old
 * builds it from a nine-table DataSet returned by CAPAdminDAL: a student header, an attendance
 * grid of held, attended and percentage rows per subject, a marks grid with one row per exam, then
 * achievements and paper presentations, ending with utility buttons from General. In that builder,
 * theory subjects precede lab subjects in every column order, and the per-subject arrays depend on
 * it.
 */
using System;
using Ajax;
using NsCAPDAL;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class Academics_performance_present : System.Web.UI.Page
{
    /// <summary>
    /// Assigned only inside ShowPerformance_Old; ShowPerformance does not use it.
    /// </summary>
    private CAPAdminDAL objDal;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registered on every request, postbacks included, so script can call the AjaxMethod
        // members.
        Utility.RegisterTypeForAjax(typeof(Academics_performance_present));

        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    /// <summary>
    /// Passes all five flags as true to General.StudentPresentPerformance and returns its HTML
    /// unchanged.
    /// </summary>
    [AjaxMethod]
    public string ShowPerformance(string RollNo)
    {
         General objGeneral = new General();
        return objGeneral.StudentPresentPerformance(RollNo, true, true, true, true, true);
    }

    /// <summary>
    /// Tables are read by position: 0 and 1 are summed for held and attended theory counts, 2 holds
    /// marks looked up by ExamId, 3 and 4 are achievements and papers, 5 is student details, 6 is
    /// subjects with SubjectType, 7 is the exams to list, and 8 holds lab totals by SubjectId.
    /// </summary>
    [AjaxMethod]
    public string ShowPerformance_Old(string RollNo)
    {
        StringBuilder result = new StringBuilder();
        objDal = new CAPAdminDAL();
        DataSet ds = objDal.ShowStudentPresentPerformance(RollNo);
        // A null DataSet, or any table count other than nine, gives the database error message
        // instead of a partial report.
        if (ds != null && ds.Tables.Count == 9)
        {
            DataTable markscumatt = ds.Tables[0];
            DataTable markdata = ds.Tables[2];
            DataTable ObtainedData = ds.Tables[1];
            DataTable achievements = ds.Tables[3];
            DataTable papers = ds.Tables[4];
            DataTable dtstudinfo = ds.Tables[5];
            DataTable subject = ds.Tables[6];
            DataTable markedexams = ds.Tables[7];
            DataTable labtotals = ds.Tables[8];
            // A roll number with no student row is reported invalid before any markup is returned.
            if (dtstudinfo.Rows.Count == 0)
                return "<span class='style24'>Invalid roll number</span>";
            DataRow dr =dtstudinfo.Rows[0];

            // Everything from here to the closing div near the end sits inside tblReport on a
            // white background, so the report region can be addressed by that id.
            result.Append("<div id='tblReport' style='background-color:White'>");
            result.Append("<table  cellspacing='0' width='100%'>");
            result.Append("<tr><td colspan='6' class='reportMainHeading'>"+General.CollegeName+"</td></tr>");
            result.Append("<tr><td colspan='6' class='reportHeading1'>STUDENT PERFORMANCE</td></tr>");
            result.Append("<tr><td colspan='6'><hr/></td></tr>");
            result.Append("<tr><td style='width:10%' align='right' class='reportHeading2'>Roll.No</td><td style='wdith:1%'>:</td><td style='width:35%' align='left' class='reportData2'> "+HttpUtility.HtmlEncode(RollNo));
            result.Append("<td style='width:10%' align='right' class='reportHeading2'>Name</td><td style='wdith:1%'>:</td><td align='left' class='reportData2'>"+HttpUtility.HtmlEncode(dr["StudentName"].ToString())+"</td></tr>");
            result.Append("<tr><td align='right' class='reportHeading2'>Class</td><td>:</td><td colspan='4' align='left' class='reportData2'>"+dr["CourseName"].ToString()+", "+ dr["SemesterName"].ToString() +", "+dr["BranchName"].ToString()+"</td></tr>");
            result.Append("<tr><td colspan='6'><hr/></td></tr>");
            result.Append("</table>");

            bool first = true;
            // Theory ('T') then lab ('L') subjects set the column order of both grids, so column k
            // means the same subject in every row. i counts every subject row, including any of
            // another type, and sizes the colspan in the marks grid.
            DataRow[] drs = subject.Select("SubjectType='T'");
            DataRow[] drs1 = subject.Select("SubjectType='L'");
            int i = subject.Rows.Count;
               
            result.Append("<div class='reportHeading1' align='left'>ATTENDANCE</div>");
            if (markscumatt.Rows.Count > 0)
            {
                   result.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
                   // total and attendcount follow the same theory-then-lab order. index is reset
                   // to 0 before the attended pass, so both arrays line up.
                   int subjectCount = drs.Length + drs1.Length;
                   double[] total = new double[subjectCount];
                   double[] attendcount = new double[subjectCount];
                   result.Append("<tr class='reportHeading2' style='background-color:White'><td style='width:10%'>Subject</td>");
                   foreach (DataRow dr1 in drs)
                   {
                       result.Append("<td style='width:5%'>" + dr1["ShortForm"].ToString() + "</td>");
                   }
                   foreach (DataRow dr1 in drs1)
                   {
                       result.Append("<td style='width:5%'>" + dr1["ShortForm"].ToString() + "</td>");
                   }
                   result.Append("<td style='width:5%'>Total</td></tr>");
                   result.Append("<tr class='reportData1' style='background-color:white'><td>Held</td>");
                   double totalheld = 0;
                   double t = 0;
                   int index = 0;
                   string f = "";
                   foreach (DataRow dr1 in drs)
                   {
                       t = 0;
                       f = dr1["ShortForm"].ToString();
                       // Held for a theory subject is the sum of the markscumatt column named by
                       // its ShortForm; the brackets allow names with spaces or symbols. A DBNull
                       // sum, as on an empty table, leaves 0, and Convert.ToInt16 rounds the sum
                       // to a whole number.
                       Object sum = markscumatt.Compute("Sum([" + f + "])", "");
                       if (sum != DBNull.Value)
                       {
                           t = Convert.ToInt16(sum);
                       }
                       result.Append("<td>" + t + "</td>");
                       totalheld = totalheld + t;
                       total[index] = t;
                       index++;
                   }
                   foreach (DataRow dr1 in drs1)
                   {
                       t = 0;
                       // Lab held counts come from labtotals, matched by SubjectId, instead; a lab
                       // with no row there counts as 0.
                       DataRow[] dr2 = labtotals.Select("SubjectId=" + dr1["SubjectId"].ToString());
                       if (dr2.Length > 0)
                       {
                           t = Convert.ToInt16(dr2[0]["TotalLabs"]);
                       }

                       result.Append("<td>" + t + "</td>");
                       totalheld = totalheld + t;

                       total[index] = t;
                       index++;
                   }
                   result.Append("<td>" + totalheld + "</td></tr>");

                   double totalatt = 0;
                   double p = 0;
                   index = 0;

                   result.Append("<tr class='reportData1' style='background-color:white'><td>Attend</td>");
                   foreach (DataRow dr1 in drs)
                   {
                       p = 0;
                       f = dr1["ShortForm"].ToString();
                       // Attended theory counts sum the same ShortForm columns, but in
                       // ObtainedData.
                       Object sum = ObtainedData.Compute("Sum([" + f + "])", "");
                       if (sum != DBNull.Value)
                       {
                           p = Convert.ToInt16(sum);
                       }
                       result.Append("<td>" + p + "</td>");
                       totalatt = totalatt + p;

                       attendcount[index] = p;
                       index++;
                   }
                   foreach (DataRow dr1 in drs1)
                   {
                       p = 0;
                       f = "[" + dr1["ShortForm"].ToString() + "]";
                       Object sum = ObtainedData.Compute("Sum(" + f + ")", "");
                       if (sum != DBNull.Value)
                       {
                           p = Convert.ToDouble(sum);
                       }

                       result.Append("<td>" + p + "</td>");
                       totalatt = totalatt + p;

                       attendcount[index] = p;
                       index++;
                   }
                   result.Append("<td>" + totalatt + "</td></tr>");
                   double q = 0;

                   result.Append("<tr style='background-color:White' class='reportData1'><td>%</td>");
                   for (index = 0; index < attendcount.Length; index++)
                   {
                       q = 0;
                       // Zero held gives 0 instead of dividing by zero, and the #.00 format prints
                       // 0 as .00. Example: 18 attended of 24 held gives 75, shown as 75.00.
                       if (total[index] > 0)
                       {
                           q = ((attendcount[index] / total[index]) * 100);
                       }
                       result.Append("<td>" + q.ToString("#.00") + "</td>");
                   }
                   // The overall figure divides the totals rather than averaging the subject
                   // percentages: held 24 and 10 with attended 18 and 5 gives 23/34*100 = 67.65.
                   q = totalheld > 0 ? (totalatt / totalheld) * 100 : 0;
                   result.Append("<td>" + q.ToString("#.00") + "</td></tr>");
                   result.Append("</table>");
            }
            else
            {
                result.Append("<span class='reportHeading1'>No attendance</span>");
            }

            result.Append("<div class='reportHeading1' align='left'>MARKS</div>");
            result.Append("<table width='100%' cellspacing='0'>");

            first = true;
            // Exams follow markedexams order, and one with no markdata row for its ExamId is
            // skipped. The subject header is written once, before the first exam that has marks.
            // If no exam has marks, first stays true and the closing rule is left out as well.
            foreach(DataRow dr1 in markedexams.Rows)
            {
                DataRow[] dr2 = markdata.Select("ExamId=" + dr1["ExamId"].ToString());
                if (dr2.Length > 0)
                {
                    if (first)
                    {
                        result.Append("<tr><td style='width:7%' class='reportHeading2'>Subject</td>");
                        foreach (DataRow dr3 in drs)
                        {
                            result.Append("<td style='width:7%' class='reportData1'>" + dr3["ShortForm"].ToString() + "</td>");
                        }
                        foreach (DataRow dr4 in drs1)
                        {
                            result.Append("<td style='width:7%'  class='reportData1'>" + dr4["ShortForm"].ToString() + "</td>");
                        }
                        result.Append("</tr><tr><td colspan='" + (i + 1) + "'>&nbsp;</td></tr>");
                        first = false;
                    }
                    result.Append("<tr><td class='reportHeading2'>" + dr1["ExamName"].ToString() + "</td>");

                    string mark;
                    string subjname;
                    foreach (DataRow dr3 in drs)
                    {
                        mark = "";
                        subjname = dr3["ShortForm"].ToString();
                        // Only the first markdata row for the exam is read. A null theory mark
                        // leaves the cell blank, and a stored 250 is shown as A.
                        if (dr2[0][subjname] != DBNull.Value)
                        {
                            mark = dr2[0][subjname].ToString();
                        }

                        if (mark != "250")
                        {
                            result.Append("<td  class='reportData2''>" + mark + "</td>");
                        }
                        else
                        {
                            result.Append("<td  class='reportData2'>A</td>");
                        }

                    }
                    foreach (DataRow dr4 in drs1)
                    {
                        mark = "";
                        subjname = dr4["ShortForm"].ToString();
                        // A null lab mark shows NC, where a null theory mark shows a blank cell.
                        if (dr2[0][subjname] != DBNull.Value)
                        {
                            mark = dr2[0][subjname].ToString();
                            if (mark != "250")
                            {
                                result.Append("<td   class='reportData2'>" + mark + "</td>");
                            }
                            else
                            {
                                result.Append("<td   class='reportData2'>A</td>");
                            }
                        }
                        else
                        {
                            result.Append("<td class='reportData2'>NC</td>");
                        }
                    }

                    result.Append("</tr>");

                }
            }
            if (!first)
            {
                result.Append("<tr><td colspan='" + (i + 1) + "'><hr/></td></tr>");
            }

            result.Append("</table>");

            int j = 1;

            result.Append("<div align='left' class='reportHeading1'>ACHIEVEMENTS</div>");
            // An empty achievements table gives a plain note instead of an empty table.
            if (achievements.Rows.Count > 0)
            {
                result.Append("<table width='100%' cellspacing='0'>");
                 result.Append("<tr class='reportHeading1'><td style='width:5%' align='left'>Sl.No</td><td style='width:15%' align='left'>Date</td><td align='left'>Description</td></tr>");
                foreach (DataRow dr1 in achievements.Rows)
                {
                     result.Append("<tr class='reportData1'><td>"+j+"</td><td align='left'>" + dr1["DOA"].ToString() +  "</td><td align='left'>"+HttpUtility.HtmlEncode(dr1["Remarks"].ToString())+"</td></tr>");
                     j++;
                }
                 result.Append("<tr><td colspan='3'><hr/></td></tr></table>");
            }
            else
            {
                result.Append("<div class='reportData1'>No achievements...</div>");
            }

            result.Append("<div align='left' class='reportHeading1'>PAPER PRESENTATIONS</div>");
            // j restarts at 1, so papers are numbered separately from achievements.
            j = 1;
            if (papers.Rows.Count > 0)
            {
                result.Append("<table width='100%' cellspacing='0'>");
                 result.Append("<tr class='reportHeading1'><td style='width:5%' align='left'>Sl.No</td><td style='width:15%' align='left'>Date</td><td align='left'>Description</td></tr>");
                 foreach (DataRow dr1 in papers.Rows)
                {
                    result.Append("<tr class='reportData1'><td>" + j + "</td><td align='left'>" + dr1["PresentationDate"].ToString() + "</td><td align='left'>" + HttpUtility.HtmlEncode(dr1["Remarks"].ToString()) + "</td></tr>");
                    j++;
                }
                 result.Append("<tr><td colspan='3'><hr/></td></tr></table>");
            }
            else
            {
                result.Append("<div class='reportData1'>No paper presentations...</div>");
            }
            result.Append("</div>");
            // The utility buttons go after the closing div of tblReport, outside it, with
            // _onCancelClick as the handler string.
            result.Append(General.AppendUtilityButtons(true, "_onCancelClick()"));
        }
        else
        {
            result.Append("<span class='style24'>Sorry, database error</span>");
        }

        return result.ToString();
    }
}
