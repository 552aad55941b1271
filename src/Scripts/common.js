// Script functions shared by the Academics pages (loaded by CAPMaster.master).

// The check boxes in column `col` of the table's rows after the header row `headerRow` (default 0).
function _columnCheckBoxes(tableId, col, headerRow) {
    var boxes = [], rows = document.getElementById(tableId).rows;
    for (var i = (headerRow || 0) + 1; i < rows.length; i++) {
        var cell = rows[i].cells[col];
        var box = cell ? cell.querySelector("input[type='checkbox']") : null;
        if (box != null) boxes.push(box);
    }
    return boxes;
}

// The header check box ticks or clears every row's check box in its column.
function OnClickHeaderCheckBox(tableId, col, header, headerRow) {
    var boxes = _columnCheckBoxes(tableId, col, headerRow);
    for (var i = 0; i < boxes.length; i++) boxes[i].checked = header.checked;
}

// The header check box of the column is ticked when every row's check box is.
function OnClickRowCheckBox(tableId, col, headerRow) {
    var boxes = _columnCheckBoxes(tableId, col, headerRow), all = boxes.length > 0;
    for (var i = 0; i < boxes.length; i++) all = all && boxes[i].checked;
    var header = document.getElementById(tableId).rows[headerRow || 0].querySelector("input[type='checkbox']");
    if (header != null) header.checked = all;
}

// A page shown in an iframe of another page makes the frame as tall as its content.
function ResizeIFrame() {
    if (window.frameElement != null) window.frameElement.style.height = document.body.scrollHeight + "px";
}

// dd/mm/yyyy, a real date.
function _checkDate(value) {
    var m = /^(\d{1,2})\/(\d{1,2})\/(\d{4})$/.exec(value);
    if (m == null) return false;
    var d = new Date(m[3], m[2] - 1, m[1]);
    return d.getFullYear() == m[3] && d.getMonth() == m[2] - 1 && d.getDate() == m[1];
}

function _toDate(value) {
    var p = value.split("/");
    return new Date(p[2], p[1] - 1, p[0]);
}

// True when the first dd/mm/yyyy date is on or after the second.
function _compareDates(later, earlier) {
    return _toDate(later) >= _toDate(earlier);
}

function _convertToFloat(value) {
    var f = parseFloat(value);
    return isNaN(f) ? 0 : f;
}

// The Print button of General.AppendUtilityButtons: prints the report without the buttons.
function PrintReport(landscape) {
    var buttons = document.getElementById("divUtilityButtons"), style = null;
    if (landscape) {
        style = document.createElement("style");
        style.innerHTML = "@page { size: landscape; }";
        document.head.appendChild(style);
    }
    if (buttons != null) buttons.style.display = "none";
    window.print();
    if (buttons != null) buttons.style.display = "";
    if (style != null) document.head.removeChild(style);
}

// What the user may do on a page: pages with no permissions source of their own offer everything.
var AllowRead = true, AllowNew = true, AllowEdit = true, AllowDelete = true, AllowPrint = true;
function GetPermissions()
{
    AllowRead = AllowNew = AllowEdit = AllowDelete = AllowPrint = true;
}
