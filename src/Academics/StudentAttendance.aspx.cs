/*
 * Builds a student's attendance reports as HTML strings that client script fetches through Ajax
 * calls, and prepares the page that hosts them. On first load, Page_Load fills the year list,
 * hooks the master page's body onload handler, and copies the session user code into a hidden
 * field when no LevelId is in session. ShowMonthlyAttendance and ShowPeriodAttendance each query
 * CAPAdminDAL for a DataSet, check how many tables it holds, and write a subject summary table of
 * held, attended and percentage rows. The monthly report can add a day-by-day grid. ShowAttendance
 * hands its work to General. All three Ajax methods replace the requested roll number with
 * Session["UserCode"] when LevelId is absent from session.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Ajax;
using System.Web.Security;
using System.Web.Profile;

public partial class StudentAttendance : System.Web.UI.Page 
{
    /// <summary>
    /// Each Ajax method assigns a new CAPAdminDAL to this field before querying, and Page_Load does
    /// not use it.
    /// </summary>
    NsCAPDAL.CAPAdminDAL admdal = new NsCAPDAL.CAPAdminDAL();   
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registering the page type lets client script call the methods marked with AjaxMethod.
        Utility.RegisterTypeForAjax(typeof(StudentAttendance));
        if (!IsPostBack)
        {
            // The list holds a "-Year-" placeholder with value "0", then the current year Y, then
            // Y-1, so it offers only two selectable years.
            int i=General.ConvertUTCTimeToIndianTime().Year;
            ddlYear.Items.Add(new ListItem("-Year-", "0"));
            ddlYear.Items.Add(i.ToString());
            i = i - 1;
            ddlYear.Items.Add(i.ToString());

            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
            // When LevelId is absent from session, the hidden field carries the user's own code to
            // client script.
            if (Session["LevelId"] == null)
            {
                this.hdnType.Value = Session["UserCode"].ToString();

            }
        }
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string ShowMonthlyAttendance(string RollNo, string MonthNYear,bool AllowPrint)
    {
        // When LevelId is absent and UserCode is set, the RollNo sent by the client is ignored and
        // the session's own code is reported instead.
        if(Session["LevelId"]==null && Session["UserCode"]!=null)
            RollNo=Session["UserCode"].ToString();
        StringBuilder sb=new StringBuilder();
        admdal=new NsCAPDAL.CAPAdminDAL();
        DataSet ds=null;

        // An empty MonthNYear selects the two-argument overload. Any other value selects the
        // three-argument overload with true.
        if(MonthNYear=="")
        {
            ds = admdal.ShowStudentAttendance(RollNo,MonthNYear);
        }
        else
        {
            ds = admdal.ShowStudentAttendance(RollNo,MonthNYear,true);
        }    

        // Tables 0 to 4 are read unconditionally, so fewer than five tables falls through to the
        // error message.
        int count=ds!=null ? ds.Tables.Count : 0;
        if(ds!=null && count>=5)
        {
            DataTable dtStudData=ds.Tables[0];
            DataTable dtSubjects=ds.Tables[1];
            DataTable dtAttendence=ds.Tables[2];
            DataTable dtSubjects1=ds.Tables[3];
            DataTable dtLabDetails=ds.Tables[4];
            DataTable dtStudentAttn=new DataTable();
            DataTable dtLabOrHoliday=new DataTable();

            // Table 6 is read only when more than six tables exist, and table 9 only when more
            // than nine exist. Otherwise both stay as empty DataTables, and the daily grid below
            // is skipped because dtStudentAttn has no rows.
            if(count>6)
            {
                dtStudentAttn=ds.Tables[6];
                if(count>9)
                {
                    dtLabOrHoliday=ds.Tables[9];
                }

            }
            // The first student row supplies every header field. Roll number, name, semester and
            // branch are HTML-encoded before being embedded.
            DataRow dr=dtStudData.Rows[0];
            sb.Append("<div id='tblReport' style='background-color:White'>");

            string Subject="";
            if(MonthNYear!="")
            {
                Subject = "Student attendance for the month of " + HttpUtility.HtmlEncode(MonthNYear);
                

            }
            else
            {
                Subject = "Student attendance";
              
            }
          
            sb.Append(General.ReportHead(Subject));
            sb.Append("<table width='100%' cellspacing='0' border='1' class='reportTable'>");
            sb.Append("<tr><td colspan='6'>&nbsp;</td></tr>");
            sb.Append("<tr><td style='width:15%' align='right' class='reportHeading1'>Roll.No</td><td style='width:1%'>:</td><td style='width:34%' align='left' class='reportData1'>"+HttpUtility.HtmlEncode(dr["RollNo"].ToString())+"</td>");
            sb.Append("<td style='width:15%' align='right' class='reportHeading1'>Name</td><td style='width:1%'>:</td><td align='left' class='reportData1'>"+HttpUtility.HtmlEncode(dr["StudentName"].ToString())+"</td></tr>");
            sb.Append("<tr><td align='right' class='reportHeading1'>Semester</td><td>:</td><td align='left' class='reportData1'>"+HttpUtility.HtmlEncode(dr["Semester"].ToString())+"</td>");

            // An empty Branch still emits three blank cells, so the row keeps its six-column
            // layout.
            if(dr["Branch"].ToString()!="")
            {
                sb.Append("<td align='right' class='reportHeading1'>Branch</td><td>:</td><td class='reportData1' align='left'>"+HttpUtility.HtmlEncode(dr["Branch"].ToString()) + "</td></tr>");
            }
            else
            {
                sb.Append("<td></td><td></td><td></td></tr>");
            }
            
            sb.Append("<tr><td colspan='6'></td></tr></table>");
      
            sb.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
           
            // Theory columns take every subject whose type is neither L nor O, and lab columns
            // take type L. Type O subjects appear in neither list.
            DataRow[] dtTheorySubjects=dtSubjects1.Select("SubjectType<>'L' and subjecttype<>'O'");      
            DataRow[] dtLabSubjects=dtSubjects1.Select("SubjectType='L'"); 
            // ClassesHeld and ClassesAttended are indexed in column order, theory subjects first
            // and then labs. The shared counter c keeps both loops writing to the matching slot.
            int totSubjects=dtTheorySubjects.Length+dtLabSubjects.Length;
            double[] ClassesHeld = new double[totSubjects];
            double[] ClassesAttended = new double[totSubjects];

            sb.Append("<tr class='reportHeading2' style='background-color:White'><td style='width:10%'>Subject</td>");
            foreach(DataRow dr1 in dtTheorySubjects)
            {
                sb.Append("<td style='width:5%'>"+dr1["ShortForm"].ToString() + "</td>");
            }
            foreach(DataRow dr1 in dtLabSubjects)
            {
                sb.Append("<td style='width:5%'>"+dr1["ShortForm"].ToString() + "</td>");
            }
            sb.Append("<td style='width:5%'>Total</td></tr>");
            sb.Append("<tr class='reportData1' style='background-color:white'><td>Held</td>"); 

            double TotalHeld=0,SubTotalHeld=0;
            int c=0;
            string PeriodCode;
            object obj;
            foreach(DataRow dr1 in dtTheorySubjects)
            {
                SubTotalHeld=0;
                PeriodCode=dr1["ShortForm"].ToString();
                // Classes held for a theory subject are the sum of the dtSubjects column named
                // after its ShortForm. Compute returns DBNull when the column has no non-null
                // values, and the count then stays 0.
                obj=dtSubjects.Compute("Sum(["+PeriodCode+"])","");
                if(obj!=System.DBNull.Value)
                {
                    SubTotalHeld=System.Convert.ToInt16(obj);
                }
                sb.Append("<td>"+SubTotalHeld+"</td>");
                // Only subjects of type T add to the row total. Another non-lab type still gets
                // its own column but is left out of TotalHeld and TotalAttend.
                if(dr1["SubjectType"].ToString()=="T")
                {
                    TotalHeld+=SubTotalHeld;
                }
                ClassesHeld[c] = SubTotalHeld;
                c++;
            }
            foreach(DataRow dr2 in dtLabSubjects)
            {
                SubTotalHeld=0;
               
                // Held for a lab comes from the TotalLabs value of the first dtLabDetails row with
                // the same SubjectId. With no match the lab shows 0, and every lab adds to
                // TotalHeld.
                DataRow[] drHeld=dtLabDetails.Select("SubjectId=" + dr2["SubjectId"].ToString()) ;
                if (drHeld.Length > 0)
                {
                    SubTotalHeld = System.Convert.ToInt16(drHeld[0]["TotalLabs"]);
                }
                sb.Append("<td>" + SubTotalHeld + "</td>");
                TotalHeld+=SubTotalHeld;
                ClassesHeld[c] = SubTotalHeld;
                c++;
            }
            sb.Append("<td>"+TotalHeld+"</td>");
            double TotalAttend=0,SubTotalAttend=0;
            c=0;
            sb.Append("<tr class='reportData1' style='background-color:white'><td>Attend</td>");
            foreach(DataRow dr1 in dtTheorySubjects)
            {
                SubTotalAttend=0;
                PeriodCode=dr1["ShortForm"].ToString();
                // Attended counts use the same column-sum approach against dtAttendence, again
                // keyed by ShortForm.
                obj=dtAttendence.Compute("Sum([" + PeriodCode + "])", "");
                if(obj!=System.DBNull.Value)
                {
                    SubTotalAttend=System.Convert.ToInt16(obj);
                }
                sb.Append("<td>"+SubTotalAttend+"</td>");
                if(dr1["SubjectType"].ToString()=="T")
                {
                    TotalAttend+=SubTotalAttend;
                }
                ClassesAttended[c] = SubTotalAttend;
                c++;

            }
            foreach(DataRow dr1 in dtLabSubjects)
            {
                SubTotalAttend=0;
                PeriodCode=dr1["ShortForm"].ToString();
                // Unlike held counts, attended counts for labs are also summed from the ShortForm
                // column rather than looked up by SubjectId.
                obj=dtAttendence.Compute("Sum([" + PeriodCode + "])", "");
                if(obj!=System.DBNull.Value)
                {
                    SubTotalAttend=System.Convert.ToInt16(obj);
                }
                sb.Append("<td>"+SubTotalAttend+"</td>");
                TotalAttend+=SubTotalAttend;
                ClassesAttended[c] = SubTotalAttend;
                c++;

            }
            sb.Append("<td>"+TotalAttend+"</td></tr>");

            double percentage=0;
            sb.Append("<tr style='background-color:White' class='reportData1'><td>%</td>");
            c=0;
            // Each percentage is attended divided by held, times 100, and stays 0 when nothing was
            // held. For example, 9 of 12 gives "75.00", while the "#.00" format prints 0 as ".00"
            // and 0.5 as ".50".
            for (; c < ClassesAttended.Length; c++)
            {
                percentage = 0;
                if (ClassesHeld[c] > 0)
                {
                    percentage = ClassesAttended[c] / ClassesHeld[c] * 100;
                }
                sb.Append("<td>" + percentage.ToString("#.00") + "</td>");
            }
            percentage = 0;
            // The overall percentage uses only the totals, so it counts type T theory subjects and
            // all labs.
            if (TotalHeld > 0)
            {
                percentage = TotalAttend / TotalHeld * 100;
            }
            string TotalPercentage = percentage.ToString("#.00");
            sb.Append("<td>" +TotalPercentage  + "</td></tr>");
            sb.Append("</table>");
            // Columns 0 to 2 of the student attendance table are not periods. Each column from
            // index 3 onward becomes a period header, giving t-3 period columns.
            if(dtStudentAttn.Rows.Count>0)
            {
                //Student Attendance
                int t=dtStudentAttn.Columns.Count;
                sb.Append("</br><table width='100%'  border='1'>");
                sb.Append("<tr class='reportHeading1'><td style='width:15'>Date</td>");
                for (c = 3; c < t; c++)
                {
                    sb.Append("<td>"+dtStudentAttn.Columns[c].ColumnName+"</td>");
                }
                sb.Append("<td>Held</td><td>Attend</td>");
                sb.Append("</tr>");
                // MonthNYear is read as its first two characters for the month and the rest for
                // the year, and is turned into a "MM-01-year" string for DateTime.Parse. The parse
                // result follows the current culture's date rules.
                DateTime FromDate=DateTime.Parse(MonthNYear.Substring(0,2)+"-01-"+MonthNYear.Substring(2));
                int c2=0,c3=0;
            
                int DayDiff=DateTime.DaysInMonth(FromDate.Year,FromDate.Month);
                double ActivePeriod=0,AttendedPeriod=0;
                DataRow[] drLabOrHoliday;
                DataRow[] dr2;
                char Flag;
                // The loop visits every day of the month. c2 and c3 count the periods held and
                // attended for that day, while ActivePeriod and AttendedPeriod add up the same
                // counts across the month.
                for (int day = 1; day <= DayDiff; day++)
                {
                    c2 = 0; c3 = 0;
                    sb.Append("<tr class='reportData1'>");
                    sb.Append("<td>" + FromDate.ToString("dd-MM-yyyy") + "</td>");
                    // A Sunday becomes one cell spanning all period columns and adds nothing to
                    // any count.
                    if (FromDate.DayOfWeek == DayOfWeek.Sunday)
                    {
                        sb.Append("<td style='color:Maroon' colspan='" + (t-3) + "'><b>Sunday</b></td>");
                    }
                    else
                    {
                        // Both tables are matched on the DOA text in dd/MM/yyyy form, so the DOA
                        // column must hold dates in exactly that text format.
                        drLabOrHoliday=dtLabOrHoliday.Select("DOA='"+FromDate.ToString("dd/MM/yyyy")+"'");
                        dr2=dtStudentAttn.Select("DOA='"+FromDate.ToString("dd/MM/yyyy")+"'");//Get Periods for the day
                        // A day with no row in the lab-or-holiday table is shown as not held
                        // across all periods and counts nothing.
                        if (drLabOrHoliday.Length > 0)
                        {
                            for (c = 3; c < t; c++)
                            {
                                // The lab-or-holiday row is read one column to the left (c-1) of
                                // the attendance column c. A DBNull or "-" there marks the period
                                // not held and excludes it from the counts.
                                if (drLabOrHoliday[0][c-1] == System.DBNull.Value || drLabOrHoliday[0][c-1].ToString() == "-")
                                {
                                    sb.Append("<td style='color:Blue'><b>NH</b></td>");
                                }
                                else
                                {
                                    // A P flag adds to both held and attended, an A flag adds to
                                    // held only, and an N flag shows NH and adds to neither.
                                    Flag = Convert.ToChar(dr2[0][c]);
                                    if (Flag == 'P')
                                    {
                                        sb.Append("<td style='color:Green'><b>P</b></td>");
                                        c3++; AttendedPeriod++;
                                    }
                                    else if (Flag == 'A')
                                    {
                                        sb.Append("<td style='color:Red'><b>A</b></td>");
                                    }
                                    else if (Flag == 'N')
                                    {
                                        sb.Append("<td style='color:Blue'><b>NH</b></td>");

                                    }
                                    if (Flag != 'N')
                                    {
                                        c2++; ActivePeriod++;
                                    }
                                }
                            }
                        }
                        else
                        {
                            sb.Append("<td style='color:Blue' colspan='" + (t-3) + "'><b>NH</b></td>");
                        }
                    }
                    // Each day row ends with that day's held and attended period counts.
                    sb.Append("<td>" + c2 + "</td><td>" + c3 + "</td></tr>");
                    FromDate = FromDate.AddDays(1);
                }

                // The span of t-2 covers the date column plus the t-3 period columns. For example,
                // t=9 gives 6 periods plus the date, which is 7.
                sb.Append("<tr class='reportHeading1'><td align='right' colspan='"+(t-2)+"'>Total</td>");
                sb.Append("<td>" + ActivePeriod + "</td><td>" + AttendedPeriod + "</td></tr>");
                sb.Append("<tr class='reportHeading1'><td colspan='" + (t - 2) + "' align='left'>Note : NH=>Not Held</td>");
                // This percentage comes only from the daily grid, so it can differ from the
                // summary table's total percentage.
                double AttnPctE = 0;
                if (ActivePeriod > 0)
                {
                    AttnPctE = (AttendedPeriod / ActivePeriod) * 100;
                }
                sb.Append("<td colspan='2'> " + AttnPctE.ToString("#.00") + "</td></tr>");
                sb.Append("</table>");
                
            }

            sb.Append("</div>");

            //To Display Utility    
            sb.Append(General.AppendUtilityButtons(AllowPrint,"_onCancelClick()",true));
        }
        else
        {
            // This message is shown when the DataSet is null or has fewer than five tables.
            sb.Append("<span class='style24'>Sorry, error while getting data..</span>");
        }

        return sb.ToString();
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string ShowPeriodAttendance(string RollNo,string FromDate,string ToDate,bool AllowPrint)
    {
     
           if(Session["LevelId"]==null && Session["UserCode"]!=null)
                RollNo=Session["UserCode"].ToString();
           StringBuilder sb=new StringBuilder();
           admdal=new NsCAPDAL.CAPAdminDAL();
        // Both dates pass through General.DateConversion before the query. The converted strings,
        // not the originals, appear in the report title.
        FromDate=General.DateConversion(FromDate);
        ToDate=General.DateConversion(ToDate);
        DataSet ds=admdal.ShowStudentAttendance(RollNo,FromDate,ToDate);
        // The period report needs exactly three tables, and any other count produces the error
        // message.
        if(ds!=null && ds.Tables.Count==3)
        {
            DataTable dtStudData=ds.Tables[0];
            DataTable dtSubjects=ds.Tables[1];
            DataTable dtAttendence=ds.Tables[2];
            sb.Append("<div id='tblReport' style='background-color:White'>");
            string Subject="Student attendance for the period "+HttpUtility.HtmlEncode(FromDate) +" to "+HttpUtility.HtmlEncode(ToDate);
            sb.Append(General.ReportHead(Subject));

            sb.Append("<table width='100%'  cellspacing='0' border='1' class='reportTable'>");
            sb.Append("<tr><td colspan='6'>&nbsp;</td></tr>");
            DataRow dr=dtStudData.Rows[0];
            // The roll number shown is the method argument, which may have been replaced by the
            // session code, rather than a column from the data.
            sb.Append("<tr><td style='width:15%' align='right' class='reportHeading1'>Roll.No</td><td style='width:1%'>:</td><td style='width:34%' align='left' class='reportData1'>"+HttpUtility.HtmlEncode(RollNo)+"</td>");
            sb.Append("<td style='width:15%' align='right' class='reportHeading1'>Name</td><td style='width:1%'>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td></tr>");
            sb.Append("<tr><td align='right' class='reportHeading1'>Semester</td><td>:</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(dr["SemesterName"].ToString()) + "</td>");
            sb.Append("<td align='right' class='reportHeading1'>Branch</td><td>:</td><td class='reportData1' align='left'>" + HttpUtility.HtmlEncode(dr["Branch"].ToString()) + "</td></tr>");
            sb.Append("<tr><td colspan='6'></td></tr></table>");
      
            
            // Separate builders let a single pass over the subjects fill the header, Held, Attend
            // and % rows side by side. They are appended after the header row is closed.
            StringBuilder sbHeld=new StringBuilder();
            StringBuilder sbAttend=new StringBuilder();
            StringBuilder sbPctg=new StringBuilder();
            sb.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
            sb.Append("<tr class='reportHeading2' style='background-color:White'><td style='width:10%'>Subject</td>");
            sbHeld.Append("<tr style='background-color:White'><td class='reportHeading2' >Held</td>");
            sbAttend.Append("<tr style='background-color:White'><td class='reportHeading2'>Attend</td>");
            sbPctg.Append("<tr style='background-color:White'><td class='reportHeading2'>%</td>");

            double TotalHeld = 0, TotalAttend = 0, SubSubjectPct = 0;
           // Only subjects with no BatchId, or with the student's BatchId from the first student
           // row, are listed.
           DataRow[] drs=dtSubjects.Select("BatchId Is Null Or BatchId="+dr["BatchId"].ToString());
            double SubSubjectHeld=0,SubSubjectAttend=0;
            char SubjectType;
            DataRow[] drAttn;
            foreach(DataRow dr1 in drs)
            {
               SubSubjectPct=0;
               sb.Append("<td style='width:5%'>" + dr1["ShortName"].ToString() + "</td>");
               // Held is read directly from the subject row, and only types T and L add to the
               // totals.
               SubSubjectHeld=Convert.ToDouble(dr1["Held"]);
               SubjectType=Convert.ToChar(dr1["SubjectType"]);
               if(SubjectType=='T' || SubjectType=='L')
               {    
                    TotalHeld += SubSubjectHeld;
               }
               sbHeld.Append("<td>"+SubSubjectHeld+"</td>");
               // Attended comes from the first dtAttendence row with the same SubjectId.
               drAttn=dtAttendence.Select("SubjectId=" + dr1["SubjectId"].ToString());
                SubSubjectAttend = Convert.ToDouble(drAttn[0]["Attended"]);
                if (SubjectType == 'T' || SubjectType == 'L')
                {
                    TotalAttend += SubSubjectAttend;
                }
                sbAttend.Append("<td>"+SubSubjectAttend+"</td>");
                // A subject with nothing held shows a percentage of 0, printed as ".00".
                if (SubSubjectHeld > 0)
                {
                    SubSubjectPct = (SubSubjectAttend / SubSubjectHeld) * 100;
                }
               sbPctg.Append("<td>" + SubSubjectPct.ToString("#.00") + "</td>");
            }
            // The percentage is reset so that the total percentage stays 0 when TotalHeld is 0.
            SubSubjectPct=0;
            sb.Append("<td style='width:5%'>Total</td></tr>");
            sbHeld.Append("<td>" + TotalHeld + "</td></tr>");
            sbAttend.Append("<td>" + TotalAttend + "</td></tr>");
            if (TotalHeld>0)
            {
                SubSubjectPct = (TotalAttend / TotalHeld) * 100;
            }

            sbPctg.Append("<td>" + SubSubjectPct.ToString("#.00") + "</td></tr>");

            // The rows are appended in this order: header, Held, Attend, then %.
            sb.Append(sbHeld.ToString());
            sb.Append(sbAttend.ToString());
            sb.Append(sbPctg.ToString());
            sb.Append("</table>");
            sb.Append("</div>");
          
            //To Display Utility    
            sb.Append(General.AppendUtilityButtons(AllowPrint,"_onCancelClick()"));
        }
        else
        {            
            sb.Append("<span class='style24'>Sorry, error while getting data</span>");
        }
        return sb.ToString();
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]    
    public string ShowAttendance(string rollNo,string fromDate,string toDate,bool excludeothersubjects)
    {
        // The same session rule applies here: without LevelId, the session's UserCode replaces the
        // requested roll number.
        if(Session["LevelId"]==null && Session["UserCode"]!=null)
            rollNo=Session["UserCode"].ToString();

        General objG = new General();
        
        // Report building is delegated to General.ShowStudentAttendance, and the caller's
        // excludeothersubjects flag is passed through unchanged.
        return objG.ShowStudentAttendance(rollNo, fromDate, toDate,true,true,true,excludeothersubjects);
    }

}
