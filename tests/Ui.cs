/*
 * Gives the tests one STA thread running a WinForms message loop for the whole process, and routes
 * every read, write and call on program objects through it with Control.Invoke. Until polls a
 * condition on that thread. Open, Field, Set, Call and View reach forms, private members and named
 * WebView2 controls by reflection. Answer and Overlay deal with message boxes, and CloseAll tears
 * down what a test opened. App prepares a temporary working folder, builds Main_Home, answers the
 * splash and closes everything on Dispose. Parallel tests are off because the single UI thread and
 * the process-wide current directory are shared.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Stop_Automatic_Windows_Update.Tests
{
    // One UI thread for the whole run: every form of the program is created and runs on it.
    public static class Ui
    {
        /// <summary>
        /// Its handle belongs to the UI thread, so Invoke and BeginInvoke on it run code there.
        /// </summary>
        private static readonly Control marshal;

        /// <summary>
        /// Blocks until the thread has created the control's handle; without this wait, marshal
        /// could still be null. The thread is STA as WinForms requires, and a background thread so
        /// the loop does not keep the process alive.
        /// </summary>
        static Ui()
        {
            var ready = new ManualResetEventSlim();
            Control created = null;
            var thread = new Thread(() =>
            {
                // as Program.Main: UI-thread errors are logged, not shown in Mono's error dialog
                Application.ThreadException += (s, e) => Console.WriteLine("Unhandled UI error: " + e.Exception.Message);
                created = new Control();
                // Forces the handle to be created on this thread, which binds Invoke to it.
                created.CreateControl();
                ready.Set();
                // Runs without a main form, so the loop lasts until the process ends.
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            marshal = created;
        }

        public static T Run<T>(Func<T> f) => (T)marshal.Invoke(f);

        public static void Run(Action a) => marshal.Invoke(a);

        // for calls that open a modal dialog: they return only when it closes
        public static void Post(Action a) => marshal.BeginInvoke(a);

        /// <summary>
        /// The condition runs on the UI thread while the 50 ms sleep happens on the test thread, so
        /// the loop keeps handling messages between polls. The timeout is checked only after a
        /// false result, so a slow condition can overrun it by one evaluation plus a sleep.
        /// </summary>
        public static void Until(Func<bool> condition, string what, int timeoutMs = 20000)
        {
            var watch = Stopwatch.StartNew();
            while (!Run(condition))
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                    throw new TimeoutException("waited for " + what);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Takes the last match, the most recently opened form, and skips disposed ones.
        /// </summary>
        public static T Open<T>(Func<T, bool> match = null) where T : Form =>
            Run(() => Application.OpenForms.OfType<T>().LastOrDefault(f => !f.IsDisposed && (match == null || match(f))));

        public static T Field<T>(object target, string name) =>
            Run(() => (T)Find(target.GetType(), name).GetValue(target));

        public static void Set(object target, string name, object value) =>
            Run(() => Find(target.GetType(), name).SetValue(target, value));

        /// <summary>
        /// Looks the method up by name alone, so overloaded names throw AmbiguousMatchException.
        /// Exceptions from the method arrive wrapped in TargetInvocationException.
        /// </summary>
        public static object Call(object target, string name, params object[] args) =>
            Run(() => target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args));

        /// <summary>
        /// Walks up the base types because GetField does not return private fields declared in a
        /// base class.
        /// </summary>
        private static FieldInfo Find(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return field;
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// Searches child controls at every depth and returns null when the name is absent.
        /// </summary>
        public static WebView2 View(Control form, string name) =>
            Run(() => (WebView2)form.Controls.Find(name, true).FirstOrDefault());

        // the message box behind MsgBox / MessageBackground: answers with one of its buttons
        public static string Answer(string button)
        {
            Until(() => Open<AppMessage>() != null, "a message");
            var message = Open<AppMessage>();
            // Collects the scripts before clicking, while the box is still open.
            string text = Run(() => string.Join("|", View(message, "webViewMsgBody").ExecutedScripts));
            View(message, "webViewMsgBody").PostMessageFromPage("{\"type\":\"button.click\",\"target\":\"" + button + "\",\"jmessage\":\"\"}");
            Until(() => message.IsDisposed || !message.Visible, "the message to close");
            return text;
        }

        // the overlay under the message now shown (a MessageBackground of its own, not a LoadingBlur or Page_Background)
        public static MessageBackground Overlay()
        {
            Until(() => Open<MessageBackground>(m => m.GetType() == typeof(MessageBackground)) != null, "a message overlay");
            return Open<MessageBackground>(m => m.GetType() == typeof(MessageBackground));
        }

        public static void CloseAll()
        {
            // the dialogs first, newest first, so that their ShowDialog loops end
            for (int i = 0; i < 10; i++)
            {
                // Disposing the newest modal form ends its ShowDialog loop. The sleep lets the
                // loop unwind before the next one is looked up, and at most ten rounds are tried.
                var dialog = Run(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !f.IsDisposed));
                if (dialog == null) break;
                Run(() => dialog.Dispose());
                Thread.Sleep(100);
            }
            Run(() =>
            {
                // Copied with ToList because disposing forms changes OpenForms while it is being
                // walked.
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form is Main_Home)
                    {
                        // Before Main_Home is disposed, isRestarting is set and timer1 stopped, so
                        // no tick runs against a form being torn down.
                        Find(typeof(Main_Home), "isRestarting").SetValue(form, true);
                        ((System.Windows.Forms.Timer)Find(typeof(Main_Home), "timer1").GetValue(form)).Stop();
                    }
                    form.Dispose();
                }
            });
        }
    }

    // The program as Program.Main starts it, in a folder of its own (settings.db, services.txt)
    public sealed class App : IDisposable
    {
        /// <summary>
        /// A new GUID per App gives every test its own settings.db and services.txt.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "sawu-test-" + Guid.NewGuid().ToString("N"));
        public Main_Home Form;

        /// <summary>
        /// Each services line reads as name, status and start type. beforeStart runs once the
        /// folder and services.txt exist but before Main_Home is built.
        /// </summary>
        public App(string services = "wuauserv Running Manual", Action beforeStart = null, string restartReason = null)
        {
            Directory.CreateDirectory(Dir);
            // The current directory is process-wide; the relative settings.db in Db and StartTests
            // resolves here.
            Directory.SetCurrentDirectory(Dir);
            File.WriteAllText("services.txt", services + "\n");
            beforeStart?.Invoke();
            Form = Ui.Run(() => { var f = new Main_Home(restartReason); f.Show(); return f; });
            // Accepts the success status whether it appears escaped or plain inside the scripts.
            Ui.Until(() => View("splashWebView") != null && View("splashWebView").ExecutedScripts.Any(s => s.Contains("\\\"Status\\\":\\\"success\\\"") || s.Contains("\"Status\":\"success\"")), "all pages loaded");
            View("splashWebView").PostMessageFromPage("{\"Status\":\"success\"}");
            // The splash counts as gone once the splashWebView field is null.
            Ui.Until(() => Field<WebView2>("splashWebView") == null, "the splash hidden");
        }

        public WebView2 View(string name) => Ui.View(Form, name);

        public T Field<T>(string name) => Ui.Field<T>(Form, name);

        public void Set(string name, object value) => Ui.Set(Form, name, value);

        public object Call(string name, params object[] args) => Ui.Call(Form, name, args);

        /// <summary>
        /// Trimmed, so the newline written by the constructor does not spoil comparisons such as
        /// "wuauserv Stopped Disabled".
        /// </summary>
        public string Services => File.ReadAllText(Path.Combine(Dir, "services.txt")).Trim();

        public void Dispose()
        {
            Ui.CloseAll();
        }
    }
}
