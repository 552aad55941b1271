<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Title="Untitled Page" CodeBehind="rptcircular.aspx.cs" Inherits="Academics_rptcircular" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
    <table cellpadding="0" cellspacing="0" border="0" width="100%">
        <tr>
            <td colspan="4">
            &nbsp;
            </td>
        </tr>
        <tr>
            <td colspan="4" align="center">
                <span class="reportMainHeading">Circulars/Notifications</span></td>
        </tr>
        <tr>
          <td colspan="4">
             &nbsp;
          </td>
        </tr>
        <tr>
          <td colspan="4" align="center">
             <div id="divCirculars" runat="server"></div></td></tr>
</table>
</asp:Content>
