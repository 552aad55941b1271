<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master"
    AutoEventWireup="true" CodeBehind="onlinedayattendance.aspx.cs"
    Inherits="Academics_onlinedayattendance" %>

<%@ Register src="../CourseBranchSemester.ascx" tagname="CourseBranchSemester" tagprefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
 <script language="javascript" type="text/javascript">
var _txtdate,_divstudents,_checkfor;
function _onBodyLoad()
{
    GetCourseBranchControls();
    GetPermissions();
    _txtdate=document.getElementById('<%=txtDate.ClientID%>');
	_divstudents= document.getElementById('divstudents');
    _divstudents.innerHTML = "&nbsp";
    if(_ctlcourse.selectedIndex>0)
    {
        divCourse.innerHTML = _ctlcourse.options[_ctlcourse.selectedIndex].text;
	    ShowStudents();
    }

}


function CheckForNotes()
{
         
            if(event.srcElement.innerText == 'Class Notes')
            {
                if(_ctlcourse.selectedIndex ==0)
                {
                     window.showModalDialog('../coursenotice.aspx',divCourse,'dialogHeight:530px;dialogWidth:940px;center:true;resizable:0;status:0;scroll:yes;');
            
                }
                else
                {
                     var topic=document.getElementById('hfSubject_'+dayCount).value;
                     if(topic != "0")
                     {
                         window.showModalDialog('../coursenotice.aspx?cansee=1&&dayCount='+(dayCount+1),divCourse,'dialogHeight:530px;dialogWidth:940px;center:true;resizable:0;status:0;scroll:yes;');
                     }
                 }    
            }
            else if(event.srcElement.innerText == 'Warn Students')
            {

                
               if(document.getElementById("chkWarntoday" + dayCount).checked ==false)
                {
                    alert('please check the checkBox');
                    
                }
                else
                {
                        window.showModalDialog('../dayattendancewarn.aspx?dayCount='+(dayCount+1),divCourse,'dialogHeight:530px;dialogWidth:940px;center:true;resizable:0;status:0;scroll:yes;');
                }
            }

            else if(event.srcElement.innerText == 'Records')
            {
                   var topic=document.getElementById('hfSubject_'+dayCount).value;
                   if(topic != "0")
                   {
                        window.showModalDialog('../coursenotice.aspx?cansee=0',divCourse,'dialogHeight:530px;dialogWidth:940px;center:true;resizable:0;status:0;scroll:yes;');
                   }
            }
            else if(event.srcElement.innerText == 'Course Notice')
            {
                   if(_ctlcourse.selectedIndex ==0)
                   {
                       alert('Please select Courses.');
                   }
                   else
                   {
                      if(txtDate.value != '')
                      { 
                        if(document.getElementById("chkNotice"+dayCount).checked ==false)
                        {
                            alert('please check the checkBox');
                            
                        }
                        else
                        {
                          window.showModalDialog('../coursenotice.aspx?cansee=1&&dayCount='+(dayCount+1),divCourse,'dialogHeight:530px;dialogWidth:940px;center:true;resizable:0;status:0;scroll:yes;');
                        }
                     }
                     else
                     {
                        alert('Please Enter the Date.');
                     }
                  }  
            }
            else if(event.srcElement.innerText == 'Extras')
            {
                if(document.getElementById('lblCourseTitle').value.indexOf('Exchange:')<0)
                {
                    window.showModalDialog('../extraslogged.aspx?dayCount='+(dayCount+1),divCourse,'dialogHeight:530px;dialogWidth:940px;center:true;resizable:0;status:0;scroll:yes;');
                }
                else
                {
                    alert("For online classes, please send mail.");
                }
            }
        

}



</script>
    
    	      <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" />
                    
        

                <input type="text" id="txtDate" name="txtDate" onpropertychange="_onCancelClick()" runat="server" />
                    <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(<%=txtDate.ClientID%>);return false;">
                    <img src="../images/showcalendar.gif" border="0" align="middle" alt="Show Calendar" /></a>
                      <a style="height: 20px; width: 45px" href="#" onclick="_onCancelClick()"><< 
                    Back</a><a style="height: 20px; width: 45px" href="#" onclick="_onNextClick()">Next 
                    >></a>
</asp:Content>
