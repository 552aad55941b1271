<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="uploadresources.aspx.cs" Inherits="Academics_uploadresources" %>


<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

    <script type="text/javascript">
        function checkEmpty(field, name, allowEmpty) {
            if (!allowEmpty && $.trim(field.val()) == '') {
                alert('Please enter the ' + name);
                field.focus();
                return false;
            }
            return true;
        }
        function CloseThisWindow() {
            window.close();
        }
        function HandleOnClose(e) {
            window.close();
        }
        function validateTitle() {
            if (!checkEmpty($("#<%=txtResTitle.ClientID%>"), "Title", false)) {
                return false;
            }
        }
    </script>
    

    <table id="idContent" border="0" cellspacing="0" align="center" width="100%">
        <tr height="30">
            <th align="left"></th>
        </tr>
        <tr>
            <td height="5">
            </td>
        </tr>
        <tr>
            <td height="20">
            </td>
        </tr>
        <tr height="*">
            <td>
                <table class="tblYear" border="0">
                    <tr>
                        <td align="left">
                            <b>Upload</b>
                        </td>
                    </tr>
                    <tr><td height="10"></td></tr>
                    <tr height="20">
                        <td align="left">
                        <asp:RadioButton ID="rbtFile" Checked="True" runat="server" GroupName="rbtResFileType" 
                                Text="Content" oncheckedchanged="rbtFile_CheckedChanged" />
                                    <asp:RadioButton ID="rbtVideo" runat="server" GroupName="rbtResFileType" 
                                Text="Video" oncheckedchanged="rbtVideo_CheckedChanged" />
                        </td>
                    </tr>
                    <tr height="20">
                        <td align="left">
                            Title&nbsp;&nbsp;<asp:TextBox ID="txtResTitle" runat="server" Width="300px"></asp:TextBox></td>
                            </tr>
                            <tr>
                                <td>
                                </td>
                                <td align="left">
                                    <input type="file" id="fileUploader" runat="server" 
                                style="width: 300px;"/>
                        </td>
                    </tr>
                    <tr><td height="10"></td></tr>
                    <tr height="30">
                            <td align="left">
                            &nbsp;&nbsp;<asp:Button ID="btnClose" runat="server" Text="Close" 
                                    OnClientClick="CloseThisWindow()" onclick="btnClose_Click1"/>
                                    <asp:Button ID="upload" runat="server" Text="Upload" OnClick="upload_Click" OnClientClick="return validateTitle()" />
                                    <input onpropertychange="" id="hdnClose" type="hidden" runat="server" />
                        </td>
                    </tr>
                    <tr><td height="10"></td></tr>
                     <tr height="20">
                        <td align="left">
                        <asp:Label ID="lblError" runat="server"></asp:Label>
                        </td>
                     </tr>
                     <tr height="20">
                        <td align="left">
                       <asp:Label ID="lblNote" Font-Bold="true" runat="server"></asp:Label>
                        </td>
                     </tr>
                 </table>
            </td>
        </tr>
       
    </table>
</asp:Content>
