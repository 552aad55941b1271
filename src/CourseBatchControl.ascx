<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CourseBatchControl.ascx.cs" Inherits="CourseBatchControl" %>
<tr>
    <td align="right">Course:</td>
    <td align="left"><asp:DropDownList ID="ddlCourse" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCourse_SelectedIndexChanged" /></td>
</tr>
<tr>
    <td align="right">Branch:</td>
    <td align="left"><asp:DropDownList ID="ddlBranch" runat="server" /></td>
</tr>
<tr>
    <td align="right">Semester:</td>
    <td align="left"><asp:DropDownList ID="ddlSemester" runat="server" /></td>
</tr>
<tr>
    <td align="right">Batch:</td>
    <td align="left"><asp:DropDownList ID="ddlBatch" runat="server" /></td>
</tr>
<script type="text/javascript">
var _ctlcourse = document.getElementById('<%= ddlCourse.ClientID %>');
var _ctlbranch = document.getElementById('<%= ddlBranch.ClientID %>');
var _ctlsemester = document.getElementById('<%= ddlSemester.ClientID %>');
var _ctlbatch = document.getElementById('<%= ddlBatch.ClientID %>');
</script>
