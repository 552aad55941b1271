<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SaveFile.aspx.cs" Inherits="Academics_SaveFile" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Attach files</title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:FileUpload ID="fileupload1" runat="server" />
        <asp:Button ID="btnUpload" runat="server" Text="Upload" OnClick="Upload" />
    </form>
</body>
</html>
