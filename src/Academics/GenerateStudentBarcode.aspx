<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="GenerateStudentBarcode.aspx.cs" Inherits="Academics_GenerateStudentBarcode" Title="Barcodes" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<table align="center">
    <tr><td colspan="2" align="center"><span class="reportMainHeading">Barcodes</span></td></tr>
    <tr><td colspan="2" align="center"><asp:RadioButton ID="rbtStd" runat="server" GroupName="rbtPeople" Text="Students" Checked="true" />
        <asp:RadioButton ID="rbtEmp" runat="server" GroupName="rbtPeople" Text="Staff" /></td></tr>
    <tr><td align="right">Course:</td><td align="left"><asp:DropDownList ID="drpCourse" runat="server" AutoPostBack="true" OnSelectedIndexChanged="drpCourse_SelectedIndexChanged" /></td></tr>
    <tr><td align="right">Branch:</td><td align="left"><asp:DropDownList ID="drpBranch" runat="server" /></td></tr>
    <tr><td align="right">Semester:</td><td align="left"><asp:DropDownList ID="drpSemester" runat="server" /></td></tr>
    <tr><td align="right">Department:</td><td align="left"><asp:DropDownList ID="ddlDepartment" runat="server" /></td></tr>
    <tr><td align="right">Staff:</td><td align="left"><asp:RadioButton ID="rbtAll" runat="server" GroupName="rbtStaff" Text="All" Checked="true" />
        <asp:RadioButton ID="rbtT" runat="server" GroupName="rbtStaff" Text="Teaching" /><asp:RadioButton ID="rbtNT" runat="server" GroupName="rbtStaff" Text="Non-teaching" /></td></tr>
    <tr><td colspan="2" align="center"><asp:Button ID="Button1" runat="server" Text="Barcodes" OnClick="Button1_Click" />
        <asp:Button ID="btnproducts" runat="server" Text="Product codes" OnClick="btnproducts_Click" /></td></tr>
</table>
</asp:Content>
