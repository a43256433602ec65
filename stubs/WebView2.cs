// Stand-in for Microsoft's WebView2 browser control (NuGet package Microsoft.Web.WebView2), a browser
// engine that cannot run here (Linux, Mono). On Windows the program builds against the real package
// (1.0.2903.40) instead, so every member below has the real one's signature, and only the members the
// program calls are here, plus what tests and a person use to play the pages: ExecutedScripts,
// PostedMessages, ScriptHandler and PostMessageFromPage.
//
// It runs no script and draws no page: it paints the page's file name, so a screenshot shows which
// page stands where. Setting Source (or Navigate) records the page and raises NavigationCompleted later
// on the UI thread, with IsSuccess true exactly when the local file exists.
//
// A person plays the pages on standard input, one line each:
//   <control Name> <message>   that control's page posts <message>   (splashWebView {"Status":"success"})
//   <control Name> =<text>     <text> answers the next script run in that control
// A line goes to the newest open control of that Name, on its UI thread.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
        private CoreWebView2Environment() { }
    }

    public enum CoreWebView2WebResourceContext
    {
        All = 0,
    }

    public class CoreWebView2Settings
    {
        internal CoreWebView2Settings() { }

        public bool AreDefaultContextMenusEnabled { get; set; } = true;
        public bool AreBrowserAcceleratorKeysEnabled { get; set; } = true;
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        internal CoreWebView2NavigationCompletedEventArgs(bool isSuccess) { IsSuccess = isSuccess; }

        public bool IsSuccess { get; }
    }

    public class CoreWebView2WebMessageReceivedEventArgs : EventArgs
    {
        private readonly string message;

        internal CoreWebView2WebMessageReceivedEventArgs(string message) { this.message = message; }

        public string TryGetWebMessageAsString() => message;
    }

    public class CoreWebView2
    {
        private readonly Microsoft.Web.WebView2.WinForms.WebView2 owner;
        private readonly CoreWebView2Settings settings = new CoreWebView2Settings();

        internal CoreWebView2(Microsoft.Web.WebView2.WinForms.WebView2 owner) { this.owner = owner; }

        internal bool IsClosed { get; set; }

        public CoreWebView2Settings Settings { get { VerifyOpen(); return settings; } }

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;
        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs> WebMessageReceived;

        public void Navigate(string uri)
        {
            VerifyOpen();
            var page = new Uri(uri);
            owner.ShowPage(page);
            owner.Later(() =>
            {
                if (!IsClosed)
                    NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs(
                        page.IsFile && File.Exists(page.LocalPath)));
            });
        }

        // Pages load at once here, so there is never a navigation to stop.
        public void Stop() { VerifyOpen(); }

        // No request leaves the control, so there is nothing to filter.
        public void AddWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext ResourceContext) { VerifyOpen(); }

        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            VerifyOpen();
            return Task.FromResult(owner.RunScript(javaScript));
        }

        public void PostWebMessageAsString(string webMessageAsString)
        {
            VerifyOpen();
            owner.PostedMessages.Add(webMessageAsString);
        }

        internal void RaiseWebMessageReceived(string message)
        {
            if (!IsClosed)
                WebMessageReceived?.Invoke(this, new CoreWebView2WebMessageReceivedEventArgs(message));
        }

        private void VerifyOpen()
        {
            if (IsClosed)
                throw new InvalidOperationException("CoreWebView2 members cannot be accessed after the WebView2 control is disposed.");
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    using Microsoft.Web.WebView2.Core;

    // The real class lives in this namespace (not in .Core); the program only ever sets it to null.
    public class CoreWebView2CreationProperties
    {
    }

    public class WebView2 : Control, ISupportInitialize
    {
        private static readonly List<WebView2> openControls = new List<WebView2>();
        private static Thread standardInputReader;

        private readonly List<Action> waitingForHandle = new List<Action>();
        private CoreWebView2 core;
        private Uri source;
        private bool inInit;
        private string nextAnswer;
        private Color defaultBackgroundColor = Color.White;

        public WebView2()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                     | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            lock (openControls)
            {
                openControls.Add(this);
                if (standardInputReader == null)
                {
                    standardInputReader = new Thread(ReadStandardInput) { IsBackground = true, Name = "WebView2 stand-in: standard input" };
                    standardInputReader.Start();
                }
            }
        }

        /// <summary>Every script run in this control (through the control or its CoreWebView2), in order.</summary>
        public List<string> ExecutedScripts { get; } = new List<string>();

        /// <summary>Every message the program posted to this control's page, in order.</summary>
        public List<string> PostedMessages { get; } = new List<string>();

        /// <summary>Plays the page's answer to a script; without it a script answers "null".</summary>
        public Func<string, string> ScriptHandler { get; set; }

        public CoreWebView2CreationProperties CreationProperties { get; set; }

        public CoreWebView2 CoreWebView2 => core;

        public double ZoomFactor { get; set; } = 1.0;

        public bool AllowExternalDrop { get; set; } = true;

        public Color DefaultBackgroundColor
        {
            get => defaultBackgroundColor;
            set { defaultBackgroundColor = value; Invalidate(); }
        }

        public Uri Source
        {
            get => source;
            set
            {
                if (core != null && source != null && source.AbsoluteUri == value.AbsoluteUri)
                    return; // the real control does not navigate again to the page it shows
                source = value;
                if (inInit) return;
                if (core == null) EnsureCoreWebView2Async(null); // navigates to Source
                else core.Navigate(value.AbsoluteUri);
            }
        }

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (IsDisposed)
                throw new InvalidOperationException("The instance of CoreWebView2 is disposed and unable to complete this operation.");
            if (core == null)
            {
                core = new CoreWebView2(this);
                if (source != null) core.Navigate(source.AbsoluteUri);
            }
            return Task.FromResult(0);
        }

        public Task<string> ExecuteScriptAsync(string script)
        {
            if (core == null)
                return Task.FromException<string>(new InvalidOperationException(
                    "The instance of CoreWebView2 is uninitialized and unable to complete this operation. See EnsureCoreWebView2Async."));
            return core.ExecuteScriptAsync(script);
        }

        /// <summary>Plays the page's window.chrome.webview.postMessage(message): raises
        /// CoreWebView2.WebMessageReceived later, on the UI thread.</summary>
        public void PostMessageFromPage(string message)
        {
            var page = core ?? throw new InvalidOperationException(
                "WebView2 '" + Name + "' has no page: call EnsureCoreWebView2Async or set Source first.");
            Later(() => page.RaiseWebMessageReceived(message));
        }

        void ISupportInitialize.BeginInit() { inInit = true; }

        void ISupportInitialize.EndInit()
        {
            inInit = false;
            if (source == null) return;
            if (core == null) EnsureCoreWebView2Async(null);
            else core.Navigate(source.AbsoluteUri);
        }

        internal void ShowPage(Uri page)
        {
            source = page;
            Invalidate();
        }

        internal string RunScript(string script)
        {
            ExecutedScripts.Add(script);
            if (nextAnswer != null)
            {
                string answer = nextAnswer;
                nextAnswer = null;
                return answer;
            }
            return ScriptHandler?.Invoke(script) ?? "null";
        }

        // Runs the action later on this control's UI thread, never inside the caller.
        internal void Later(Action action)
        {
            var context = SynchronizationContext.Current;
            if (context is WindowsFormsSynchronizationContext) context.Post(_ => action(), null);
            else if (IsHandleCreated) BeginInvoke(action);
            else if (context != null) context.Post(_ => action(), null);
            else lock (waitingForHandle) waitingForHandle.Add(action);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            lock (waitingForHandle)
            {
                foreach (var action in waitingForHandle) BeginInvoke(action);
                waitingForHandle.Clear();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color back = DefaultBackgroundColor.A == 255 ? DefaultBackgroundColor : BackColor;
            e.Graphics.Clear(back);
            string page = source == null ? "(no page)" : source.IsFile ? Path.GetFileName(source.LocalPath) : source.AbsoluteUri;
            Color ink = back.GetBrightness() > 0.5f ? Color.Black : Color.White;
            using (var pen = new Pen(Color.Gray))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            TextRenderer.DrawText(e.Graphics, page, Font, ClientRectangle, ink,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (openControls) openControls.Remove(this);
                if (core != null)
                {
                    core.IsClosed = true;
                    core = null;
                }
            }
            base.Dispose(disposing);
        }

        private static void ReadStandardInput()
        {
            try
            {
                using (var reader = new StreamReader(Console.OpenStandardInput(), new UTF8Encoding(false)))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        PlayLine(line);
                }
            }
            catch (Exception)
            {
                // no readable standard input: nobody plays the pages
            }
        }

        private static void PlayLine(string line)
        {
            line = line.Trim();
            if (line.Length == 0) return;
            int space = line.IndexOf(' ');
            string name = space < 0 ? line : line.Substring(0, space);
            string text = space < 0 ? "" : line.Substring(space + 1);

            WebView2 target = null;
            lock (openControls)
            {
                for (int i = openControls.Count - 1; i >= 0 && target == null; i--)
                {
                    var control = openControls[i];
                    if (control.Name == name && control.IsHandleCreated && !control.IsDisposed) target = control;
                }
            }
            if (target == null)
            {
                Console.WriteLine("WebView2 stand-in: no open control named '" + name + "', line ignored: " + line);
                return;
            }
            try
            {
                target.BeginInvoke((Action)(() => target.Play(text)));
            }
            catch (Exception ex)
            {
                Console.WriteLine("WebView2 stand-in: '" + name + "' closed, line ignored: " + ex.Message);
            }
        }

        private void Play(string text)
        {
            if (text.StartsWith("="))
                nextAnswer = text.Substring(1);
            else if (core == null)
                Console.WriteLine("WebView2 stand-in: '" + Name + "' has no page yet, message ignored: " + text);
            else
                core.RaiseWebMessageReceived(text);
        }
    }
}
