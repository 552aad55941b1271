<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="shortage_attendance.aspx.cs" Inherits="Academics_shortage_attendance" Title="Untitled Page" ClientIDMode="Static" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script>
    function _onBodyLoad()
    {
        _fillCourses();
    }

    function _showReport()
    {
        var Course = 0;
        var Branch = 0;
        var Semester = 0;
        var Section = 1;
        var FromPerc=document.getElementById('txtPercentFrom').value;
        var ToPerc=document.getElementById('txtPercentTo').value;

        var fromdate='';
        var todate='';
        if(document.getElementById('txtPercentFrom').value=='')
        {
            alert('Type Percent');
            return;
        }
        
        if(document.getElementById('txtPercentTo').value=='')
        {
            alert('Type Percent');
            return;
        }
        
        if(_convertToFloat(document.getElementById('txtPercentFrom').value)>_convertToFloat(document.getElementById('txtPercentTo').value))
        {
            alert('From % should be less than To %');
            return;
        }

        if(document.getElementById('txtFromDate').value != '')
        {
            if(!_checkDate(document.getElementById('txtFromDate').value))
            {
                document.getElementById('lblmessage').innerHTML = "Invalid From Date(dd/mm/yyyy)!";
                return;
            }
        }

        if(document.getElementById('txtToDate').value != '')
        {
            if(!_checkDate(document.getElementById('txtToDate').value))
            {
                document.getElementById('lblmessage').innerHTML = "Invalid To Date(dd/mm/yyyy)!";
                return;
            }
        }
        
        if(document.getElementById('txtFromDate').value != '' && document.getElementById('txtToDate').value != '')
        {
            if(!_compareDates(document.getElementById('txtToDate').value,document.getElementById('txtFromDate').value))
            {
                alert('From date should not be greater than To date !');
                return;
            }
        }
        
        // Course list
        if(document.getElementById('chkCourse').checked)
        {
            if(document.getElementById('ddlCourse').value=='-1' )
                {
                    document.getElementById('lblmessage').innerHTML='Select Course !';
                    document.getElementById('ddlCourse').focus();
                    return;
                }
            var valueSplit = document.getElementById('ddlCourse').value.split('-');
            Course = valueSplit[0];
        }
        
        // Branch list
        if(document.getElementById('chkBranch').checked)
        {
            if(document.getElementById('ddlBranch').value=='-1' )
                {
                    document.getElementById('lblmessage').innerHTML='Select Branch !';
                    document.getElementById('ddlBranch').focus();
                    return;
                }
            Branch = document.getElementById('ddlBranch').value;
        }

        // Semester list
        if(document.getElementById('chkSemester').checked)
        {
            if(document.getElementById('ddlSemester').value=='-1')
            {
                document.getElementById('lblmessage').innerHTML='Select Semester!';
                document.getElementById('ddlSemester').focus();
                return;
            }
            
            Semester = document.getElementById('ddlSemester').value;
        }

        if(document.getElementById('chkSection').checked)
        {
            Section=8;
        }
        else
         {
            if(document.getElementById('ddlSection').value=='-1')
            {
                document.getElementById('lblmessage').innerHTML='Select Section !';
                document.getElementById('ddlSection').focus();
                return;
            }
            Section = document.getElementById('ddlSection').value;
        }
        
        var excludeOtherSubjects = document.getElementById('chkexcludeothersubjects').checked;
        tbl=document.getElementById('tblshortageattendance');
        if(tbl!=null)
        {
            document.getElementById('DivEmptyTable').removeChild(tbl);
        }
        document.getElementById('lblmessage').style.display="";
        document.getElementById('lblmessage').innerHTML='<img src="../Images/ajax-loader3.gif">';

        fromdate=document.getElementById('txtFromDate').value;
        todate=document.getElementById('txtToDate').value;
        
        var rValue=Academics_shortage_attendance.ShowShortageAttendanceNew(Course,Branch,Semester,Section,FromPerc,document.getElementById('ddlCourse').options[document.getElementById('ddlCourse').selectedIndex].text,
        document.getElementById('ddlBranch').options[document.getElementById('ddlBranch').selectedIndex].text,
        document.getElementById('ddlSemester').options[document.getElementById('ddlSemester').selectedIndex].text,true,
        ToPerc,fromdate,todate,excludeOtherSubjects);

        document.getElementById('lblmessage').style.display="none";
        document.getElementById('DivEmptyTable').innerHTML=rValue.value;
    }
    
    function _refreshReport()
    {
        tbl=document.getElementById('tblshortageattendance');
        if(tbl!=null)
        {
            document.getElementById('DivEmptyTable').removeChild(tbl);
        }
        id=document.getElementById('tdselect').style.display="";
        id1=document.getElementById('tdprint').style.display="";
        id=document.getElementById('ddlSemester');
        id.selectedIndex=-1;
        id=document.getElementById('ddlBranch');
        id.selectedIndex=-1;
        document.getElementById('DivEmptyTable').innerHTML='';
    }
    function _onCancelClick() { _refreshReport(); }
    // The course list, and the branches and semesters of the chosen course, from the course picker's lists.
    function _fillCourses()
    {
        GetCourseBranchControls();
        var ddl=document.getElementById('ddlCourse');
        ddl.options.length=0;
        ddl.options.add(new Option('-SELECT-','-1'));
        for(var i=1;i<_ctlcourse.options.length;i++)
            ddl.options.add(new Option(_ctlcourse.options[i].text,_ctlcourse.options[i].value+'-'));
        _fillBranches();
        document.getElementById('tdprint').style.display="";
    }
    function _fillBranches()
    {
        var lists=_courseLists[document.getElementById('ddlCourse').value.split('-')[0]] || { Branches: [], Semesters: [] };
        var fill=function(ddl,items){ ddl.options.length=0; ddl.options.add(new Option('-SELECT-','-1')); for(var i=0;i<items.length;i++) ddl.options.add(new Option(items[i][1],items[i][0])); };
        fill(document.getElementById('ddlBranch'),lists.Branches);
        fill(document.getElementById('ddlSemester'),lists.Semesters);
    }
    // Print
    function _print()
    {
      var htmlFile=document.getElementById('tblReport').innerHTML;
   
         document.getElementById('printiframe').contentWindow.document.body.innerHTML=htmlFile;
          window.frames["printiframe"].focus();
          window.frames["printiframe"].print();
          return false;
        
    }
</script>
    <div>
        <table width="100%">
            <tr id="tdselect" style="display: ;">
                <td>
                    <asp:Panel CssClass="displayPanel" ID="PnlMain" runat="server">
                        <table width="100%" cellpadding="2" cellspacing="2">
                        <tr style="background-color:White" align="right">                      
                              <td align="right" colspan="4"  class="head"><b>% From</b>(<span class="style20">Shortage 0 to below</span>)&nbsp;<asp:TextBox ID="txtPercentFrom" runat="server" Text="0" Width="40px" />&nbsp;
                              <b>To</b>(<span class="style20">below</span>)&nbsp;<asp:TextBox ID="txtPercentTo" runat="server" width="40px" Text="50" /></td>
                            </td> 
                            <td align="right"  class="head">
                            <b>From Date</b>
                            </td>
                            <td align="left">
                            <asp:TextBox ID="txtFromDate" MaxLength="10" Width="80px" runat="server"></asp:TextBox>                             
                            </td>
                            <td align="right" class="head">
                            <b>To Date</b>
                            </td>
                            <td align="left">
                            <asp:TextBox ID="txtToDate" MaxLength="10" Width="80px" runat="server"></asp:TextBox> 
                            <tr><td colspan="6">&nbsp;</td></tr>
                            <tr><td class="leftHeading" colspan="6">Student List Based On</td></tr>
                            <tr style="background-color:White">
                              <td align="left" width="15%">
                                <asp:CheckBox ID="chkCourse" ToolTip="select to get student list based on course" runat="server" Text="Course" />
                              </td>
                              <td colspan="2" align="left"> 
                                <asp:DropDownList ID="ddlCourse" runat="server" onchange="_fillBranches()" 
                                      CssClass="comboMedium" Width="300px" >
                                </asp:DropDownList>
                              </td>
                              <td align="left"> <asp:CheckBox ID="chkBranch" ToolTip="select to get student list based on branch" runat="server" Text="Branch" /></td>
                              <td colspan="2" align="left">
                                <asp:DropDownList ID="ddlBranch" CssClass="comboMedium" runat="server" >
                                </asp:DropDownList>
                              </td>
                            </tr>
                            
                             <tr style="background-color:White">
                              <td align="left">
                                <asp:CheckBox ID="chkSemester" ToolTip="select to get student list based on semester" runat="server" Text="Semester" />
                              </td>
                              <td align="left"> 
                                <asp:DropDownList ID="ddlSemester" runat="server" 
                                      CssClass="comboMedium">
                                </asp:DropDownList>
                              </td>
                              <td align="left">
                                 <asp:CheckBox ID="chkSection" runat="server" Text="Section" ToolTip="Select to get Section student list" />
                              </td> <td align="left">
                                <asp:DropDownList ID="ddlSection" CssClass="comboSmall" runat="server" >
                                <asp:ListItem Value="-1" Text="-SELECT-">                                </asp:ListItem>
                                    <asp:ListItem Value="1" Text="A">                                    </asp:ListItem>
                                    <asp:ListItem Value="2" Text="B">                                    </asp:ListItem>
                                    <asp:ListItem Value="3" Text="C">                                    </asp:ListItem>
                                    <asp:ListItem Value="4" Text="D">                                    </asp:ListItem>
                                    <asp:ListItem Value="5" Text="E">                                    </asp:ListItem>
                                    <asp:ListItem Value="6" Text="F">                                    </asp:ListItem>
                                    <asp:ListItem Value="7" Text="G">                                    </asp:ListItem>
                                </asp:DropDownList>
                                
                              </td>
                                <td align="left">
                                    <asp:CheckBox ID="chkexcludeothersubjects" 
                                        ToolTip="select to get others attendance count based on from date to to date" 
                                        runat="server" Text="Exclude Others Subjects" />
                                </td>

                            </tr>
                            <tr style="background-color:White">
                                <td></td>
                                <td colspan="5" align="left" class="head">Note : Select Section to get only date to date attendance report.</td>
                            </tr>
                            <tr style="background-color:White">
                              <td align="center" colspan="6">
                                <input type="button" ID="btnSubmit" class="addButton" Text="Submit"  OnClientClick="return btnSubmit_onclick()" runat="server" value="Submit" onclick="return _showReport();" />
                                <input type="button" ID="Button2" Text="Cancel" class="cancelButton"  runat="server" value="Cancel" onclick="_refreshReport();" />
                              </td>
                            </tr>
                        </table>
                    </asp:Panel>
                </td>
            </tr>
            <tr id="tdprint" style="display:none;">
                <td width="100%" height="100%" valign="top">
                    <div id="DivEmptyTable" style="width:100%;height:100%;">
                    
                    </div>
                </td>
            
            </tr>
        </table>
    </div>
    <span id="lblmessage" class="style24"></span><span id="tdselect"></span>
    <table style="display:none"><uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" /></table>
    <%-- Loading Image --%>
    <div align="center">
        <asp:Label ID="lblLoad" runat="server" Text="<img src='../Images/ajax-loader.gif' />"
            Style="display: none">
        </asp:Label></div>
    <%-- Print --%>
    <iframe name="printiframe" id="printiframe" frameborder="0" height="0px" width="0px">
    </iframe>
</asp:Content>
