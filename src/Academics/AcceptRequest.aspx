<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="AcceptRequest.aspx.cs" Inherits="Academics_AcceptRequest" Title="Substitute Requests" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<style type="text/css">.tickimage { width: 16px; height: 16px; cursor: pointer; background-color: green; }</style>
<script type="text/javascript">
function _onBodyLoad()
{
    $('#divrequests').html(Academics_AcceptRequest.showRequests().value);
}
function acceptRequest(id, index, element)
{
    var subject = $("select[name$='ddlsubject_" + index + "']").val();
    if (subject == '0') { alert('Please select the subject'); return; }
    $('#lblmessage').html(Academics_AcceptRequest.acceptRequest(id, parseInt(subject)).value);
    _onBodyLoad();
}
</script>
<center>
    <span id="lblmessage" class="style24"></span>
    <div id="divrequests"></div>
</center>
</asp:Content>
