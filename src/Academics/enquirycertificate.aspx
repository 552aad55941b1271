<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="enquirycertificate.aspx.cs" Inherits="Academics_enquirycertificate" Title="Untitled Page" %>
<%@ Register Assembly="ControlFreak" Namespace="ControlFreak" TagPrefix="cc2" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">

    <script language="javascript" type="text/javascript">
var _rtype;
function _onBodyLoad()
{
    GetPermissions()
    var _hdntype=document.getElementById('<%=hdnType.ClientID %>');
    var _ouftype=_hdntype.value;
    if(_ouftype=="EQ")
    {
        _rtype="EQ";
        document.title='Enquiry Certificate';
        _showGrid();
    }
    else if(_ouftype=="EL")
    {
        _rtype="EL";
        document.title='Estimation Letter';
        _showGrid();
    }
}
    </script>
   
    <input id="hdnType" type="hidden" runat="server" />
</asp:Content>
