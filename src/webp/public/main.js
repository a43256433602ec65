// Shared by the main window pages (after common.js).

// Newtonsoft MouseMessage shape, read by the bottom buttons and header handlers:
// {"type":"mouse","event":"mouse.over"|"mouse.out","target":ID}
function mouseMessages(ids) {
    ids.forEach(function (id) {
        var el = document.getElementById(id);
        if (!el) return;
        el.addEventListener('mouseenter', function () { post({ type: 'mouse', event: 'mouse.over', target: id }); });
        el.addEventListener('mouseleave', function () { post({ type: 'mouse', event: 'mouse.out', target: id }); });
    });
}

// Short congratulation banner, for {"status":"Stopped","type":"Success"}.
function showCongrats(text) {
    var old = document.querySelector('.congrats');
    if (old) old.remove();
    var div = document.createElement('div');
    div.className = 'congrats';
    div.textContent = text || 'Congratulations! Windows Update has been stopped';
    document.body.appendChild(div);
    setTimeout(function () { div.remove(); }, 3600);
}

// Called by C# whenever it closes its WinForms menu strip: close any open in-page popup.
function ckl() {
    document.querySelectorAll('.congrats').forEach(function (el) { el.remove(); });
}

// A log list page: a table filled by change.status messages.
// cfg: { clear: ID, exportId: ID, columns: [message field names] }
function logList(cfg) {
    var tbody = document.querySelector('.list tbody');
    var empty = document.querySelector('.empty');
    function count() { return tbody.rows.length; }
    function refresh() { empty.classList.toggle('hidden', count() > 0); }
    function clearList() { tbody.textContent = ''; refresh(); }
    function addRow(data) {
        var max = parseInt(data.maxRowsStatusLog, 10);
        if (max > 0 && count() >= max) clearList();
        var tr = tbody.insertRow(0);
        cfg.columns.forEach(function (key) { tr.insertCell().textContent = data[key] == null ? '' : String(data[key]); });
        refresh();
    }
    document.getElementById(cfg.clear).addEventListener('click', function () {
        clearList();
        post({ type: 'button.click', target: cfg.clear, jmessage: '' });
    });
    document.getElementById(cfg.exportId).addEventListener('click', function () {
        if (count() === 0) post({ type: 'button.click', target: cfg.exportId, jmessage: 'nodatainalllist' });
        else window.print();
    });
    tooltips([cfg.clear, cfg.exportId]);
    hideMenuOnMouseDown();
    onMessage(function (data) {
        if (data.type === 'change.status') addRow(data);
        else if (data.type === 'theme.changed.success') post({ type: 'reply.theme' });
        else if (data.status === 'Stopped' && data.type === 'Success' && cfg.congrats) showCongrats();
    });
    refresh();
}
