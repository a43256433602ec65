// Shared by the dialog pages, loaded after common.js (post, applyTheme, storedDark, storedColor,
// tooltips, clickPosts). Dialogs get no theme from C#: common.js applies the stored one on load,
// and the storage event below follows a change made meanwhile in the main window.
window.addEventListener('storage', function (e) {
    if (e.key === 'dark' || e.key === 'color' || e.key === null) applyTheme(storedDark(), storedColor());
});
// A missing picture shows nothing rather than a broken-image mark.
document.addEventListener('error', function (e) {
    if (e.target && e.target.tagName === 'IMG') e.target.style.visibility = 'hidden';
}, true);

function onReady(fn) {
    if (document.readyState === 'loading') document.addEventListener('DOMContentLoaded', fn);
    else fn();
}

// Close/minimize buttons: button.click + mouse.over/mouse.out with the button id as target.
function windowButtons(ids) {
    onReady(function () { clickPosts(ids); tooltips(ids); });
}

// ---- Feedback forms (feedbackreport.html, feedbacksuggest.html); settings in feedbackconfig.js ----
var FEEDBACK_FIELDS = ['subject', 'name', 'email', 'message'];

function validateFeedback(data) {
    var errors = {};
    if (!data.subject) errors.subject = 'Subject is required';
    else if (data.subject.length < 3) errors.subject = 'Subject must be at least 3 characters';
    if (!data.name) errors.name = 'Name is required';
    else if (data.name.length < 2) errors.name = 'Name must be at least 2 characters';
    if (!data.email) errors.email = 'Email is required';
    else if (!/^[^\s@]+@[^\s@]+\.[^\s@]{2,}$/.test(data.email)) errors.email = 'Email address is not valid';
    if (!data.message) errors.message = 'Message is required';
    else if (data.message.length < 10) errors.message = 'Message must be at least 10 characters';
    return errors;
}

function feedbackText(data) {
    return (data.feedbackType === 'report' ? 'Problem report' : 'Feature suggestion') +
        ' - Stop Automatic Windows Update\n' +
        'Subject: ' + data.subject + '\nName: ' + data.name + '\nEmail: ' + data.email +
        '\n\n' + data.message;
}

// Resolves 'success' only when the Bot API answers {"ok":true}; anything else is 'error'.
function sendFeedback(data) {
    var c = window.feedbackConfig || {};
    var token = String(c.botToken || '').trim();
    var chat = String(c.chatId || '').trim();
    var base = String(c.apiBase || 'https://api.telegram.org').replace(/\/+$/, '');
    if (!token || !chat || !window.fetch) return Promise.resolve('error');
    var ctrl = window.AbortController ? new AbortController() : null;
    var timer = ctrl ? setTimeout(function () { ctrl.abort(); }, 20000) : 0;
    return fetch(base + '/bot' + token + '/sendMessage', {
        method: 'POST',
        headers: { 'Content-Type': 'application/json' },
        body: JSON.stringify({ chat_id: chat, text: feedbackText(data) }),
        signal: ctrl ? ctrl.signal : undefined
    }).then(function (r) { return r.json(); })
      .then(function (j) { return j && j.ok === true ? 'success' : 'error'; })
      .catch(function () { return 'error'; })
      .then(function (t) { clearTimeout(timer); return t; });
}

function feedbackForm(kind) {   // kind: 'report' | 'suggest'
    onReady(function () {
        var form = document.getElementById('fbForm');
        var button = document.getElementById('submitFeedback');
        form.addEventListener('submit', function (e) {
            e.preventDefault();
            if (button.disabled) return;
            var data = { feedbackType: kind };
            FEEDBACK_FIELDS.forEach(function (f) { data[f] = form.elements[f].value.trim(); });
            var errors = validateFeedback(data);
            FEEDBACK_FIELDS.forEach(function (f) { form.elements[f].classList.toggle('invalid', !!errors[f]); });
            if (Object.keys(errors).length) {
                post({ type: 'validation.Error', target: kind, jmessage: errors });
                return;
            }
            post({ type: 'validation.Error2' });
            button.disabled = true;
            sendFeedback(data).then(function (target) {
                post({ type: 'formData', target: target, jmessage: data });
                button.disabled = false;
                if (target === 'success') form.reset();
            });
        });
        FEEDBACK_FIELDS.forEach(function (f) {
            form.elements[f].addEventListener('input', function () { this.classList.remove('invalid'); });
        });
    });
}
