<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="marks_report.aspx.cs" Inherits="Academics_marks_report" Title="Marks Report" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<center><span class="reportMainHeading">Marks Report</span></center>
</asp:Content>
