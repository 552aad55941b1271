<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head><title>Academics - Login</title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>Code / Roll No</td><td><asp:TextBox ID="txtUserCode" runat="server" /></td></tr>
            <tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td></tr>
            <tr><td></td><td><asp:Button ID="btnLogin" runat="server" Text="Login" OnClick="btnLogin_Click" /></td></tr>
        </table>
        <asp:Label ID="lblMessage" runat="server" CssClass="style24" />
    </form>
</body>
</html>
