<%@ Page Language="C#"  AutoEventWireup="true" Inherits="StudentAttendance" CodeBehind="StudentAttendance.aspx.cs" MasterPageFile="~/CAPMaster.master" Title="Untitled Page"%>            

<asp:content id="Content1" contentplaceholderid="CapPlaceHolder" runat="Server">

    <script language="javascript" type="text/javascript">
    var _ctlmonth,_ctlyear;
    var _flag,_hdn;
    function _onBodyLoad()
    {
        setDatePicker();
         GetPermissions();
         _flag=false;
        _ctlmonth=$('#<%= ddlMonth.ClientID %>');
        _ctlyear=$('#<%= ddlYear.ClientID %>');
        _hdn=$('#<%= hdnType.ClientID %>');
        
        if(_hdn.val())
        {
            _ShowGridDetails();
        }  
    }
    
    function _ShowGridDetails()
    {
        var e=$('#divGridDetails').html('');
        var RollNo=_ctlRegNo.val().split('^')[0];
        if(RollNo!="" && _ctlmonth.val()!=0 && _ctlyear.val()!=0)
        {
            StudentAttendance.ShowMonthlyAttendance(RollNo,_ctlmonth.val()+_ctlyear.val(),AllowPrint,function(result){ e.html(result.value);});
       }
       else
        {
            e.html('');
        }
    }
    var _ctlRegNo;
    function setDatePicker()
    {
        _ctlRegNo=$('#NSC_TXT_AutoSearchTextBox');
    }
    // The roll number box: the report is shown once a roll number is entered.
    function getAutoCompletePartIds(e,populated)
    {
        e.target.onchange=populated;
    }
    function _onRegNoAutoCompleteClientPopulated()
    {
        _ShowGridDetails();
    }
    function _showPeriod(subjectWise)
    {
        var f=$('#txtFromDate').val(),t=$('#txtToDate').val();
        if(!_checkDate(f) || !_checkDate(t)) { alert('Please enter the dates as dd/mm/yyyy'); return; }
        var RollNo=_ctlRegNo.val().split('^')[0];
        var result=subjectWise ? StudentAttendance.ShowAttendance(RollNo,f,t,$('#chkExclude').prop('checked')) : StudentAttendance.ShowPeriodAttendance(RollNo,f,t,AllowPrint);
        $('#divGridDetails').html(result.error!=null ? "<span class='style24'>"+result.error+"</span>" : result.value);
    }
    function _onCancelClick()
    {
        document.location.href = "studentattendance.aspx";
        return false;
    }
    
    </script>
    
    <table width="100%">
       <tr>
            <td style="width:5%"></td>
           <td style="width:10%" align="left"> Roll.No</td><td style="width:2%">:</td>
           <td style="width:20%">
               <input id="NSC_TXT_AutoSearchTextBox" name="ctlRegNo" type="text" title="Enter Registration No" style="width:40%;" onclick="getAutoCompletePartIds(event,_onRegNoAutoCompleteClientPopulated)" MaxLength="25"/>
           </td>
           <td style="width:15%" align="right">Month NYear</td><td style="width:2%">:</td>                   
           <td align="left">
               <asp:dropdownlist id="ddlMonth" runat="server" Width="20%" >
                   <asp:ListItem Value="0">-Month-</asp:ListItem>
                   <asp:ListItem Value="01">Jan</asp:ListItem>
                   <asp:ListItem Value="02">Feb</asp:ListItem>
                   <asp:ListItem Value="03">Mar</asp:ListItem>
                   <asp:ListItem Value="04">Apr</asp:ListItem>
                   <asp:ListItem Value="05">May</asp:ListItem>
                   <asp:ListItem Value="06">Jun</asp:ListItem>
                   <asp:ListItem Value="07">Jul</asp:ListItem>
                   <asp:ListItem Value="08">Aug</asp:ListItem>
                   <asp:ListItem Value="09">Sep</asp:ListItem>
                   <asp:ListItem Value="10">Oct</asp:ListItem>
                   <asp:ListItem Value="11">Nov</asp:ListItem>
                   <asp:ListItem Value="12">Dec</asp:ListItem>
               </asp:dropdownlist>&nbsp;
                <asp:dropdownlist id="ddlYear" runat="server" Width="20%" >
               </asp:dropdownlist>
           </td>
       </tr>
       <tr>
            <td></td><td colspan="6" align="left"><input type="button" class="buttonStyle" value="Monthly" onclick="_ShowGridDetails()" />
               From: <input type="text" id="txtFromDate" /> To: <input type="text" id="txtToDate" />
               <input type="button" class="buttonStyle" value="Period" onclick="_showPeriod(false)" />
               <input type="button" class="buttonStyle" value="Subject-wise" onclick="_showPeriod(true)" />
               <input type="checkbox" id="chkExclude" />Leave out other subjects</td>
       </tr>
    </table> 
    <input type="hidden" id="hdnType" runat="server" />
    <div id="divGridDetails"></div>
 </asp:content>
