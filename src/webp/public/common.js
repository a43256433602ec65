// Shared by every page: posting to C#, the stored theme, closing the WinForms menu on a click.
function post(obj) {
    if (window.chrome && window.chrome.webview) window.chrome.webview.postMessage(JSON.stringify(obj));
}
function applyTheme(dark, color) {
    document.documentElement.classList.toggle('dark', !!dark);
    if (document.body) {
        document.body.classList.toggle('lite', color === 'lite');
        document.body.classList.toggle('colored', color !== 'lite');
    }
}
function storedDark() {
    try { return JSON.parse(localStorage.getItem('dark')) || false; } catch (e) { return false; }
}
function storedColor() { return localStorage.getItem('color') || 'colored'; }
document.addEventListener('DOMContentLoaded', function () { applyTheme(storedDark(), storedColor()); });
// Each page adds its own handler with onMessage(fn); theme.changed.success is applied here.
var messageHandlers = [];
function onMessage(fn) { messageHandlers.push(fn); }
if (window.chrome && window.chrome.webview) {
    window.chrome.webview.addEventListener('message', function (event) {
        var data;
        try { data = JSON.parse(event.data); } catch (e) { return; }
        if (data.type === 'theme.changed.success') applyTheme(data.value, data.color);
        messageHandlers.forEach(function (fn) { fn(data); });
    });
}
function hideMenuOnMouseDown() {
    document.addEventListener('mousedown', function (e) {
        post({ type: 'hide.menu', id: e.target.id || '', x: Math.round(e.screenX), y: Math.round(e.screenY) });
    });
}
// mouse.over / mouse.out for the elements with these ids, in the WebViewMessage shape
function tooltips(ids, jmessage) {
    ids.forEach(function (id) {
        var el = document.getElementById(id);
        if (!el) return;
        el.addEventListener('mouseover', function () { post({ type: 'mouse.over', target: id, jmessage: jmessage ? jmessage(id) : '' }); });
        el.addEventListener('mouseout', function () { post({ type: 'mouse.out', target: id }); });
    });
}
function clickPosts(ids) {
    ids.forEach(function (id) {
        var el = document.getElementById(id);
        if (el) el.addEventListener('click', function () { post({ type: 'button.click', target: id, jmessage: '' }); });
    });
}
