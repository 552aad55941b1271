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



// Shows the class's day: its timetable, and the students with their marks when entered.
function ShowStudents()
{
    if (_ctlcourse.selectedIndex <= 0 || !_checkDate(_txtdate.value)) { _divstudents.innerHTML = '&nbsp;'; return; }
    _checkfor = 'A';
    _divstudents.innerHTML = Academics_onlinedayattendance.ShowTimeTableAndStudents(parseInt(_ctlcourse.value), parseInt(_ctlbranch.value), parseInt(_ctlsemester.value),
        parseInt(_ctlsection.value), _txtdate.value, AllowNew, AllowEdit, _checkfor).value;
    // Each period's list shows what is held in it (its cell's title); a period not held takes no marks.
    $('#tblStudents tr:eq(1) td[title]').each(function() {
        var select = $(this).find('select');
        select.val(this.title == '-Not Held-' ? '-' : this.title);
        if (select.val() == '-') select.change();
    });
}
function _onCancelClick()
{
    if (_txtdate != null) ShowStudents();
}
function _onNextClick()
{
    var d = _toDate(_txtdate.value);
    d.setDate(d.getDate() + 1);
    _txtdate.value = ('0' + d.getDate()).slice(-2) + '/' + ('0' + (d.getMonth() + 1)).slice(-2) + '/' + d.getFullYear();
    ShowStudents();
}
function _studentRows() { return $('#tblStudents tr:gt(2)'); }
// A period's subject: Not Held disables its marks, a lab lets its batch be chosen.
function _disableCheckBoxes(select, col)
{
    var notHeld = select.value == '-';
    _studentRows().each(function() { $(this.cells[col]).find('input').prop('disabled', notHeld); });
    $($('#tblStudents tr')[2].cells[col]).find('select').prop('disabled', $(select).find('option:selected').attr('title') != 'L');
}
// A lab period's batch: only its students are marked.
function _onBatchChange(select)
{
    var col = parseInt(select.parentNode.title), batch = select.value;
    _studentRows().each(function() { $(this.cells[col]).find('input').prop('disabled', batch != '100' && this.cells[2].title != batch); });
}
function _onSaveClick(button)
{
    var periods = [], held = [], rolls = [], marks = [], labSubjects = [], labPeriods = [], labBatches = [], ttLabPeriods = [], ttLabBatches = [], ttLabSubjects = [], elePeriods = [], eleSubjects = [];
    var header = $('#tblStudents tr')[0].cells, selects = $('#tblStudents tr')[1].cells, batches = $('#tblStudents tr')[2].cells;
    for (var c = 3; c < header.length; c++)
    {
        var period = header[c].innerText, select = $(selects[c - 2]).find('select')[0], option = $(select).find('option:selected');
        periods.push(period);
        held.push(select.value == '-' ? '-Not Held-' : select.value);
        var batch = $(batches[c]).find('select').val();
        if (option.attr('title') == 'L' && batch != '100') { labSubjects.push(parseInt(option.attr('id'))); labPeriods.push(parseInt(period.substring(6))); labBatches.push(parseInt(batch)); }
        $('#tblLabsHeld tr:gt(0)').each(function() { if (select.value == '-Lab-' && this.cells[0].innerText == period.substring(6)) { ttLabPeriods.push(parseInt(this.cells[0].innerText)); ttLabBatches.push(this.cells[1].innerText); ttLabSubjects.push(this.cells[2].innerText); } });
        $('#tblEleHeld tr:gt(0)').each(function() { if (select.value == '-SPZ-' && this.cells[0].innerText == period) { elePeriods.push(period); eleSubjects.push(this.cells[1].innerText); } });
    }
    _studentRows().each(function() {
        rolls.push(this.cells[2].innerText);
        var m = [];
        for (var c = 3; c < this.cells.length; c++)
        {
            var box = $(this.cells[c]).find('input')[0];
            m.push(box.disabled ? 'N' : box.checked ? _checkfor : (_checkfor == 'A' ? 'P' : 'A'));
        }
        marks.push(m.join('|'));
    });
    if (elePeriods.length == 0) { elePeriods.push('0'); eleSubjects.push(''); }
    var args = [$('#spnTName').text(), periods, held, rolls, marks, parseInt(_ctlcourse.value), parseInt(_ctlbranch.value), parseInt(_ctlsemester.value), parseInt(_ctlsection.value), _txtdate.value, labSubjects, labPeriods, labBatches];
    var result = button.value == 'Save'
        ? Academics_onlinedayattendance.InsertOnlineAttendance.apply(null, args.concat([ttLabPeriods, ttLabBatches, ttLabSubjects, elePeriods, eleSubjects]))
        : Academics_onlinedayattendance.UpdateOnlineAttendance.apply(null, args.concat([elePeriods, eleSubjects]));
    alert(result.error != null ? result.error : result.value);
    ShowStudents();
}
</script>
    
    	      <table>
    	      <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" IsShowSection="true" />
                </table>
                <div id="divCourse"></div>
                    
        

                <input type="text" id="txtDate" name="txtDate" onpropertychange="_onCancelClick()" runat="server" />
                    <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(<%=txtDate.ClientID%>);return false;">
                    <img src="../images/showcalendar.gif" border="0" align="middle" alt="Show Calendar" /></a>
                      <a style="height: 20px; width: 45px" href="#" onclick="_onCancelClick()"><< 
                    Back</a><a style="height: 20px; width: 45px" href="#" onclick="_onNextClick()">Next 
                    >></a>
                <div id="divstudents"></div>
</asp:Content>
