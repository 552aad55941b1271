<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptdayclasswork.aspx.cs" Inherits="Academics_rptdayclasswork" Title=""%>
<%@ Register Assembly="ControlFreak" Namespace="ControlFreak" TagPrefix="cc2" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
    <script type="text/javascript" language="javascript">

        window.resizeTo(screen.availWidth - 10, screen.availHeight - 80);
        window.moveTo(0, 0)
        document.title = 'Day Class Work Report';
        function _showReport() {

            var _wqd = $get('ContentPlaceHolder1_ctrlwqd3_cmbWeekEndingDate').value;
            var _wrd = $get('ContentPlaceHolder1_ctrlwqr1_cmbWeekEndingDate').value;
            var _CommonParams = "$_AS_$" + _wqd + '$_AS_$' + _wrd;
            var _ReportName = "DayClassWorkReport.rpt";

            document.getElementById('<%=hndValue.ClientID %>').value = _CommonParams;
            document.getElementById('<%=hndRptName.ClientID %>').value = _ReportName;

            document.forms(0).target = '_blank';
            document.forms(0).submit();
            document.forms(0).target = '_self';
            __doPostBack('', '');

        }
    </script>
    <asp:Panel ID="_pnlData" runat="server">

        <table width="100%">
            <tr>
                <td class="gvHeaderStyle" align="left">Week Ending Date</td>
                <td>
                    <control:WeekEndingDate ID="cmbWeekEndingDate" runat="server" AutoPostBack="True" />
                </td>
                <td class="gvHeaderStyle">
                    <asp:RadioButton ID="rdoDetailed1" runat="server" GroupName="type" />Detailed
                <asp:RadioButton ID="rdoSummary1" runat="server" GroupName="type" />Summary
                </td>
            </tr>
        </table>
        <asp:Panel ID="pnlWorkDone" runat="server">
            <control:ctrlWQ ID="ctrlwqd3" runat="server" Title="Worked Done" />
        </asp:Panel>
        <asp:Panel ID="pnlWorkReceived" runat="server">
            <control:ctrlWQ ID="ctrlwqr1" runat="server" Title="Work To be Done" />
           
        
         <asp:Panel ID="pnlSaveReport" runat="server" Visible="False">
            <table width="100%" cellpadding="2" cellspacing="0">
               <tr>
                    <td class="headerStyle" colspan="2">Save Report</td>
                </tr>
                <tr>
                    <td align="left">File Name :<asp:TextBox ID="txtFileName" runat="server" Width="130px"></asp:TextBox>
                        &nbsp;<asp:DropDownList ID="cmbOutputType" runat="server">
                            <asp:ListItem Value="PDF">PDF</asp:ListItem>
                            <asp:ListItem Value="EXCEL">Excel</asp:ListItem>
                            <asp:ListItem Value="WORD">Word</asp:ListItem>
                            <asp:ListItem Value="XML">XML</asp:ListItem>
                        </asp:DropDownList>
                        &nbsp;<asp:Button ID="butSaveReport" runat="server" Text="Save" CssClass="buttonStyle" OnClick="butSaveReport_Click" />
                        &nbsp;<asp:Button ID="butCancelSave" runat="server" CssClass="buttonStyle" Text="Cancel" OnClick="butCancelSave_Click" />
                    </td>
                </tr>
            </table>
        </asp:Panel>
</asp:Panel>
        <asp:Panel ID="pnlReprtInfo" runat="server">
            <table width="100%" cellspacing="0" cellpadding="2">
                <tr align="center">
                    <td>
                        <asp:Label ID="lblInfo" runat="server"></asp:Label>
                    </td>
                </tr>
            </table>
        </asp:Panel>
        <table width="100%">
            <tr align="center">
                <td>
                    <asp:Button ID="btnExit" runat="server" CssClass="buttonStyle" OnClick="btnExit_Click" Text="Exit" />
                    <asp:Button ID="btnShow" runat="server" CssClass="buttonStyle" Text="Report" OnClick="btnShow_Click" />
                    <asp:Button ID="btnSave" runat="server" CssClass="buttonStyle" Text="Save Report" />
                </td>
            </tr>
        </table>

    </asp:Panel>
    <asp:Panel ID="pnlValue" runat="server">
        <asp:HiddenField ID="hndValue" runat="server" />
        <asp:HiddenField ID="hndRptName" runat="server" />
    </asp:Panel>
    <asp:Panel ID="pnlMsg" runat="server">
        <table width="100%">
            <tr align="center">
                <td>
                    <asp:Label ID="lblMsg" runat="server">Sorry, No Results found!</asp:Label><br />
                    <asp:Button ID="btnOK" runat="server" CssClass="buttonStyle" OnClick="btnOK_Click" Text="OK" />
                </td>
            </tr>
        </table>
    </asp:Panel>
</asp:Content>
