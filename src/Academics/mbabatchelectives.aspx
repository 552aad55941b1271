<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="mbabatchelectives.aspx.cs" Inherits="Academics_mbabatchelectives" Title="Untitled Page" ClientIDMode="Static" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script type="text/javascript" language="javascript">

function _onBodyLoad()
{
    if(document.getElementById('DivShowElectives')==null)
    {
        var div = document.createElement('DIV');
        div.id='DivShowElectives';
        div.className='popupDiv';
        div.style.width='300px';
        div.style.top='220px';
        div.style.left='370px';
        div.style.position='absolute';
        document.body.appendChild(div);
     }   
     Academics_mbabatchelectives.FillElectives(_completeFillElectives);
}

function _completeFillElectives(response)
{
    document.getElementById('DivShowElectives').innerHTML=response.value;
}

function _setElectives()
{
    var course = document.getElementById('ddlCourse').value;
    var ddlBatch = document.getElementById('ddlBatch').value;
    if(course==-1 || ddlBatch==-1)
    {
        _fillElectives([]);
        return;
    }
    
    var courseId = 0;
    var batch=0;
    var semesterId=0;
    var branchId=0;
    
    if(course!='-1')
    {
         var arr = course.split('-');
        courseId = arr[0];
    }
    
    if(ddlBatch!='-1')
    {
         var arrB = ddlBatch.split('-');
         batch = arrB[0];
         semesterId=arrB[1];
    }
   
    if(document.getElementById('ddlBranch')!=null)
    {
        branchId = document.getElementById('ddlBranch').value;
    }
  
    
    var value = Academics_mbabatchelectives.GetElectives(courseId,batch,semesterId,branchId).value;
    _fillElectives(value);
}


function _fillElectives(value)
{
    
    var tbl  = document.getElementById('tblelectives');
    if(tbl!=null)
    {
        for(var i=1;i<tbl.rows.length;i++)
        {
            var row =tbl.rows[i];
            if(row.cells[0].children[0].checked==true)
                row.cells[0].children[0].checked=false;
        }  
     }  
     for(var i=0;i<value.length;i++)
     {
        _fillElectiveInList(value[i]);
     } 
}

function _getSelectedElectives()
{
    var arr = new Array();
    var tbl  = document.getElementById('tblelectives');
    if(tbl!=null)
    {
        for(var i=1;i<tbl.rows.length;i++)
        {
            var row =tbl.rows[i];
            if(row.cells[0].children[0].checked==true)
                arr[arr.length]=row.cells[0].children[0].value;
        }  
    }  
     return arr;
}

// The batches (and branches) of the chosen course.
function _fillBatches()
{
    var lists = Academics_mbabatchelectives.FillBatches(parseInt(document.getElementById('ddlCourse').value)).value;
    document.getElementById('DivBatch').innerHTML = 'Batch : ' + lists[0] + (lists[1] != '' ? ' Branch : ' + lists[1] : '');
    _setElectives();
}
function _fillCourses()
{
    document.getElementById('ddlCourse').selectedIndex = 0;
    _fillBatches();
    document.getElementById('tblReport').innerHTML = '';
}
function _fillElectiveInList(electiveId)
{
    $("#tblelectives input[value='" + electiveId + "']").prop('checked', true);
}
function _showDiv(id)
{
    var div = document.getElementById(id);
    div.style.display = div.style.display == 'none' ? '' : 'none';
}
function _close()
{
    document.getElementById('DivShowElectives').style.display = 'none';
}
function _saveElectives()
{
    var batch = document.getElementById('ddlBatch');
    if (batch == null || batch.value == '-1') { alert('Please select the batch'); return; }
    var arrB = batch.value.split('-'), branch = document.getElementById('ddlBranch');
    var result = Academics_mbabatchelectives.SaveElectives(parseInt(document.getElementById('ddlCourse').value), parseInt(arrB[0]), parseInt(arrB[1]),
        $.map(_getSelectedElectives(), function(v) { return parseInt(v); }), branch != null ? parseInt(branch.value) : 0);
    document.getElementById('tblReport').innerHTML = result.error != null ? result.error : result.value;
}
</script>
<br />
<center>
<div class="popupLookUpHeadingBar">
                Batch Wise Electives </div>
                <table class='reportData1'>
                    <tr>
                        <td class="reportHeading2">
                            Course :
                        </td>
                        <td>
                            <asp:DropDownList ID="ddlCourse" CssClass="comboStyle" runat="server">
                                
                            </asp:DropDownList>
                        </td>
                    </tr>
                    <tr><td colspan="2" align="left" valign="top">
                    <div id="DivBatch"></div>
                    </td></tr>
                    <tr><td colspan="2">
                    <table>
                    <tr>
                    <td class='reportContentData1' align="right" id="tdelective">
                    Electives :
                    </td>
                    <td>
                    <input type="button" class="cancelBtnStyle" onclick="_showDiv('DivShowElectives')" value="Select" title="Click to select electives"/>
                    </td>
                    </tr>
                    </table>
                    </td>
                    </tr>
                    <tr><td align="center" colspan="2">
                    <br />
                    <input type="button" class="btnStyle" value="Submit" onclick="_saveElectives()" />
                    &nbsp;
                        <input type="button" class="cancelBtnStyle" value="Cancel" onclick="_fillCourses()" />
                    &nbsp;
                        <input type="button" class="closeBtnStyle" value="Close" onclick="_close()" />
                    </td></tr>
                </table>
           
                <br />
                <div id="tblReport" style="text-align:center">
                </div>
                </center>
</asp:Content>
