// Stand-in for the ddsmoothmenu menu script, which no package registry reached here serves; the
// build copies it to src/Academics/Scripts/. init marks the menu element with the menu's class and
// shows each item's sub-list while the pointer is over the item.
var ddsmoothmenu = {
    init: function (setting) {
        var run = function () {
            var menu = document.getElementById(setting.mainmenuid);
            if (menu == null) return;
            menu.className += ' ' + setting.classname + (setting.orientation == 'v' ? '-v' : '');
            var items = menu.getElementsByTagName('li');
            for (var i = 0; i < items.length; i++) {
                var sub = items[i].getElementsByTagName('ul')[0];
                if (sub == null) continue;
                sub.style.display = 'none';
                items[i].onmouseenter = (function (list) { return function () { list.style.display = 'block'; }; })(sub);
                items[i].onmouseleave = (function (list) { return function () { list.style.display = 'none'; }; })(sub);
            }
        };
        if (document.readyState == 'loading') document.addEventListener('DOMContentLoaded', run); else run();
    }
};
