// Splash page. C# calls window.receiveMessage('<json>') with {"Status","FileName","Loaded","Total"};
// after "success" the page answers {"Status":"success"}, which makes C# hide the splash and start.
(function () {
    var last = null, answered = false;
    function render() {
        var d = last, bar = document.getElementById('bar');
        if (!d || !bar) return;
        var total = d.Total > 0 ? d.Total : 8, loaded = Math.min(d.Loaded || 0, total);
        bar.style.width = Math.round(100 * loaded / total) + '%';
        document.getElementById('count').textContent = loaded + ' / ' + total;
        document.getElementById('file').textContent = d.FileName || '';
        var failed = d.Status === 'failed';
        document.body.classList.toggle('failed', failed);
        document.getElementById('state').textContent = failed ? 'Failed to load: ' + (d.FileName || '')
            : d.Status === 'success' ? 'Ready' : 'Loading...';
    }
    window.receiveMessage = function (str) {
        try { last = typeof str === 'string' ? JSON.parse(str) : str; } catch (e) { return; }
        if (!last) return;
        render();
        if (last.Status === 'success' && !answered) {
            answered = true;
            setTimeout(function () { post({ Status: 'success' }); }, 500);
        }
    };
    document.addEventListener('DOMContentLoaded', render);
})();
