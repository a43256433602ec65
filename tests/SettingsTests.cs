/*
 * Drives the settings window end to end. Each test starts a fresh App and posts a buttonSettings
 * click into the main window's header view. It waits for Settings_Form and its filled-in page,
 * then posts checkbox, select, radio, mouse and button messages into its views. Results are
 * checked in three places: the first row of the Settings table in settings.db, Main_Home fields
 * and views read by reflection, and the alerts, guidance window and message boxes that open in
 * response. Every wait goes through Ui.Until, so a missing reaction fails with a timeout naming
 * what was awaited instead of hanging.
 */
using System;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Win32;
using Xunit;

namespace Stop_Automatic_Windows_Update.Tests
{
    // Settings_Form and GWUForm as buttonSettings opens them, their pages played through the stand-in
    public class SettingsTests
    {
        /// <summary>
        /// Returns only after two waits. First the form must exist; then webViewBackFirst must have
        /// run a script containing congratsimg, which marks the stored values as pushed into the
        /// page. Posting choices before that would race with the page being filled.
        /// </summary>
        private static Settings_Form OpenSettings(App app)
        {
            app.View("webViewTopHeaderButtons").PostMessageFromPage("{\"type\":\"button.click\",\"target\":\"buttonSettings\",\"jmessage\":\"\"}");
            Ui.Until(() => Ui.Open<Settings_Form>() != null, "the Settings window");
            var settings = Ui.Open<Settings_Form>();
            Ui.Until(() => Ui.View(settings, "webViewBackFirst").ExecutedScripts.Any(s => s.Contains("congratsimg")), "the settings set on the page");
            return settings;
        }

        /// <summary>
        /// Delivers the message to the named view of the form as if its page had sent it.
        /// </summary>
        private static void Play(Form form, string view, string message) => Ui.View(form, view).PostMessageFromPage(message);

        /// <summary>
        /// Builds a checkbox message; for example Checkbox("enablealertsoundscheckbox", false)
        /// gives {"type":"checkbox","id":"enablealertsoundscheckbox","checked":false}. The id goes
        /// in without escaping, so it must not contain quotes.
        /// </summary>
        private static string Checkbox(string id, bool on) => "{\"type\":\"checkbox\",\"id\":\"" + id + "\",\"checked\":" + (on ? "true" : "false") + "}";

        /// <summary>
        /// Reads one column of the first Settings row through a new connection to settings.db,
        /// resolved in the current directory that App has pointed at its own folder. The column
        /// name is concatenated into the SQL, so only literal column names belong here. Values come
        /// back as SQLite types, hence the 2000L long and the boolean comparisons in callers.
        /// </summary>
        private static object Db(string column)
        {
            using (var connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                return new SQLiteCommand("SELECT " + column + " FROM Settings LIMIT 1;", connection).ExecuteScalar();
            }
        }

        /// <summary>
        /// Waits for a CustomAlertBox whose lblMsg text contains the fragment and returns that box.
        /// Matching on text lets a test wait for one alert among several, as the radio test does
        /// with two.
        /// </summary>
        private static CustomAlertBox Alert(string text)
        {
            Ui.Until(() => Ui.Open<CustomAlertBox>(a => a.Controls.Find("lblMsg", true)[0].Text.Contains(text)) != null, "the alert " + text);
            return Ui.Open<CustomAlertBox>(a => a.Controls.Find("lblMsg", true)[0].Text.Contains(text));
        }

        /// <summary>
        /// The initial script must carry the values of a new database's default row:
        /// checkrunninglower, 1000, 150 and auto-disable off. Closing via buttonClose must dispose
        /// both Settings_Form and its Page_Background overlay and leave the main form visible and
        /// enabled.
        /// </summary>
        [Fact]
        public void SettingsOpenWithTheStoredValuesAndClose()
        {
            using (var app = new App())
            {
                var settings = OpenSettings(app);
                // Captured now so its disposal can be awaited after closing.
                var overlay = Ui.Open<Page_Background>();
                Assert.NotNull(overlay);
                string script = Ui.View(settings, "webViewBackFirst").ExecutedScripts.Last(s => s.Contains("congratsimg"));
                Assert.Contains("radio.value == 'checkrunninglower'", script);
                Assert.Contains("options[i].value == 1000)", script);
                Assert.Contains("options[i].value == 150)", script);
                Assert.Contains("getElementById('autodisableupdatecheckbox').checked = false", script);
                // The loading panel is expected hidden only after the header posts theme.Changed.
                Play(settings, "webViewTopHeaderButtons", "{\"type\":\"theme.Changed\"}");
                Ui.Until(() => !Ui.Field<Panel>(settings, "loadingWait").Visible, "the loading panel hidden");
                Play(settings, "webViewTopHeaderButtons", "{\"type\":\"button.click\",\"target\":\"buttonClose\",\"jmessage\":\"\"}");
                Ui.Until(() => settings.IsDisposed && overlay.IsDisposed, "Settings and its overlay closed");
                // Visible and Enabled are read on the UI thread through Ui.Run.
                Assert.True(Ui.Run(() => app.Form.Visible && app.Form.Enabled));
            }
        }

        /// <summary>
        /// Choosing 2000 must both persist the value and retime Main_Home's timer1 away from the
        /// 1000 ms it starts with.
        /// </summary>
        [Fact]
        public void CheckIntervalIsSavedAndSetsTheCheckTimer()
        {
            using (var app = new App())
            {
                Play(OpenSettings(app), "webViewBackFirst", "{\"type\":\"select\",\"id\":\"checkupdaterunningeveryseconds\",\"value\":\"2000\"}");
                Alert("Every [2] Seconds");
                Assert.Equal(2000L, Db("checkupdaterunningeveryseconds"));
                Assert.Equal(2000, app.Field<Timer>("timer1").Interval);
            }
        }

        [Fact]
        public void LogSizeIsSavedAndSentWithTheNextRow()
        {
            using (var app = new App())
            {
                Play(OpenSettings(app), "webViewBackFirst", "{\"type\":\"select\",\"id\":\"maxrowsstatuslog\",\"value\":\"50\"}");
                Alert("reach [50] lines");
                Assert.Equal(50, app.Field<int>("maxRowsStatusLog"));
                // A status row is added directly by reflection so the next message to
                // webViewListViewAll can be read. The new limit must appear in it as the string
                // "50".
                app.Call("AddServiceCheckToListView", "Stopped", "");
                Assert.Contains("\"maxRowsStatusLog\": \"50\"", app.View("webViewListViewAll").PostedMessages.Last());
            }
        }

        /// <summary>
        /// Two radio messages from different groups each produce their own alert. The header must
        /// then run doIt with the chosen style, and Main_Home's animatedScanPic must hold the
        /// chosen picture.
        /// </summary>
        [Fact]
        public void CheckStatusStyleAndAnimationAreSavedAndChangeTheHeader()
        {
            using (var app = new App())
            {
                var settings = OpenSettings(app);
                Play(settings, "webViewBackFirst", "{\"type\":\"radio.change\",\"id\":\"checkrunningupper\",\"jmessage\":{\"group\":\"check-running\",\"id\":\"checkrunningupper\",\"value\":\"checkrunningupper\",\"checked\":true}}");
                Play(settings, "webViewBackFirst", "{\"type\":\"radio.change\",\"id\":\"animation2\",\"jmessage\":{\"group\":\"scan-animation\",\"id\":\"animation2\",\"value\":\"animbird\",\"checked\":true}}");
                Alert("placed on [Bottom]");
                Alert("[Animation-Bird.gif]");
                Assert.Equal("checkrunningupper", Db("scanstatusdivstyle"));
                Assert.Equal("animbird", Db("animatedscanpic"));
                Assert.Contains("doIt('checkrunningupper')", app.View("webViewHeader").ExecutedScripts);
                Assert.Equal("animbird", app.Field<string>("animatedScanPic"));
            }
        }

        [Fact]
        public void StartWithWindowsAddsAndRemovesTheRunValue()
        {
            const string run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
            // Ensures the Run key exists so that value() can open it before the program has
            // written anything.
            Registry.LocalMachine.CreateSubKey(run).Close();
            // Opens the key afresh on every call, so each read sees the registry as it is at that
            // moment.
            Func<object> value = () => { using (var key = Registry.LocalMachine.OpenSubKey(run)) return key.GetValue("Stop Automatic Windows Update"); };
            using (var app = new App())
            {
                var settings = OpenSettings(app);
                Play(settings, "webViewBackFirst", Checkbox("startprogramonstartupcheckbox", true));
                Alert("has been successfully enabled");
                Assert.Equal(Application.ExecutablePath, value());
                Play(settings, "webViewBackFirst", Checkbox("startprogramonstartupcheckbox", false));
                Alert("is no longer active");
                Assert.Null(value());
                // Unticking must remove the Run value and also store false in the database.
                Assert.Equal(false, Db("startprogramonstartup"));
            }
        }

        [Fact]
        public void AlertSoundAndCongratsGifFollowTheirSettings()
        {
            using (var app = new App())
            {
                var settings = OpenSettings(app);
                Play(settings, "webViewBackFirst", Checkbox("enablealertsoundscheckbox", false));
                // The returned alert box is inspected directly: its infoSoundPlayer must be null
                // while sounds are off and set once they are back on.
                Assert.Null(Ui.Field<object>(Alert("Alert sounds have been successfully disabled"), "infoSoundPlayer"));
                Play(settings, "webViewBackFirst", Checkbox("enablealertsoundscheckbox", true));
                Assert.NotNull(Ui.Field<object>(Alert("Alert sounds have been successfully enabled"), "infoSoundPlayer"));
                // A start time is set before the first Add2HeaderAndDetectListAnimation call,
                // which is then expected to post a Success message.
                app.Set("lastStartTime", (DateTime?)DateTime.Now);
                // Counts the Success messages posted to the header so far.
                Func<int> gifs = () => app.View("webViewHeader").PostedMessages.Count(m => m.Contains("\"type\": \"Success\""));
                app.Call("Add2HeaderAndDetectListAnimation", "Stopped", "Success");
                Assert.Equal(1, gifs());
                Play(settings, "webViewBackFirst", Checkbox("playcongratsgifwhenupdaterunningstopedcheckbox", false));
                Alert("GIF has been successfully disabled");
                app.Call("Add2HeaderAndDetectListAnimation", "Stopped", "Success");
                // Still 1: the second call posts no Success message once the GIF setting is off.
                Assert.Equal(1, gifs());
            }
        }

        /// <summary>
        /// Starts with wuauserv Stopped Manual in services.txt. Ticking opens GWUForm. Answering no
        /// shows a "Please read the Tips" warning over its own overlay; answering yes closes the
        /// guidance and stores true. Later service checks move the start type to Disabled, and back
        /// to Manual after unticking.
        /// </summary>
        [Fact]
        public void GuidanceAgreedDisablesTheServiceAndUncheckingSetsItToManual()
        {
            using (var app = new App("wuauserv Stopped Manual"))
            {
                var settings = OpenSettings(app);
                Play(settings, "webViewBackFirst", Checkbox("autodisableupdatecheckbox", true));
                Ui.Until(() => Ui.Open<GWUForm>() != null, "the guidance window");
                var gwu = Ui.Open<GWUForm>();
                Play(gwu, "webViewBackFirst", "{\"type\":\"reply.gwu\",\"target\":\"canProceed\",\"jmessage\":\"no\"}");
                // Taken before Answer, because answering closes the message and only the overlay's
                // disposal is left to await.
                var overlay = Ui.Overlay();
                Assert.Contains("Please read the Tips", Ui.Answer("buttonOk"));
                Ui.Until(() => overlay.IsDisposed, "the warning's overlay released");
                Play(gwu, "webViewBackFirst", "{\"type\":\"reply.gwu\",\"target\":\"canProceed\",\"jmessage\":\"yes\"}");
                Ui.Until(() => gwu.IsDisposed && Equals(Db("autodisableupdate"), true), "the guidance agreed and saved");
                Assert.Contains(app.View("webViewBottomButtons").ExecutedScripts, s => s.Contains("if (true)") && s.Contains("autodisableupdatecheckboxDiv2"));
                // The test calls PerformServiceCheck itself and then polls services.txt until the
                // start type reads Disabled.
                app.Call("PerformServiceCheck");
                Ui.Until(() => app.Services == "wuauserv Stopped Disabled", "the service disabled");
                Play(settings, "webViewBackFirst", Checkbox("autodisableupdatecheckbox", false));
                Ui.Until(() => Equals(Db("autodisableupdate"), false), "unchecking saved");
                app.Call("PerformServiceCheck");
                Ui.Until(() => app.Services == "wuauserv Stopped Manual", "the service back to Manual");
            }
        }

        /// <summary>
        /// Closing the guidance with its own close button must untick the box on the settings page
        /// and store false.
        /// </summary>
        [Fact]
        public void GuidanceClosedUnticksTheBox()
        {
            using (var app = new App())
            {
                var settings = OpenSettings(app);
                Play(settings, "webViewBackFirst", Checkbox("autodisableupdatecheckbox", true));
                Ui.Until(() => Ui.Open<GWUForm>() != null, "the guidance window");
                Play(Ui.Open<GWUForm>(), "webViewTopHeaderButtons", "{\"type\":\"button.click\",\"target\":\"buttonClose\",\"jmessage\":\"\"}");
                Ui.Until(() => Ui.View(settings, "webViewBackFirst").ExecutedScripts.Any(s => s.Contains("checkbox.checked = false")), "the box unticked");
                Assert.Equal(false, Db("autodisableupdate"));
            }
        }

        /// <summary>
        /// Body hovers arrive as type mouse with an event field, while header hovers use type
        /// mouse.over directly; both must show a tooltip on the form itself. A button message for
        /// autodisableupdatecheckbox must raise an AppMessage, which is then dismissed.
        /// </summary>
        [Fact]
        public void BodyTooltipAndButtonMessages()
        {
            using (var app = new App())
            {
                var settings = OpenSettings(app);
                Play(settings, "webViewBackFirst", "{\"type\":\"mouse\",\"event\":\"mouse.over\",\"target\":\"autodisableupdatecheckboxDiv\"}");
                Ui.Until(() => Ui.Field<bool>(settings, "isTooltipVisible"), "the tooltip");
                Assert.Equal("Automatically Disable Windows Updates Permanently If Not Needed", Ui.Run(() => Ui.Field<ToolTip>(settings, "tip").GetToolTip(settings)));
                Play(settings, "webViewBackFirst", "{\"type\":\"mouse\",\"event\":\"mouse.out\",\"target\":\"autodisableupdatecheckboxDiv\"}");
                Ui.Until(() => !Ui.Field<bool>(settings, "isTooltipVisible"), "the tooltip hidden");
                Play(settings, "webViewTopHeaderButtons", "{\"type\":\"mouse.over\",\"target\":\"buttonMinimize\",\"jmessage\":\"\"}");
                Ui.Until(() => Ui.Field<bool>(settings, "isTooltipVisible"), "the Minimize tooltip");
                Assert.Equal("Minimize", Ui.Run(() => Ui.Field<ToolTip>(settings, "tip").GetToolTip(settings)));
                Play(settings, "webViewBackFirst", "{\"type\":\"button\",\"id\":\"autodisableupdatecheckbox\"}");
                // Selects the message whose body ran a script with the expected text, not just any
                // open AppMessage.
                Ui.Until(() => Ui.Open<AppMessage>(m => Ui.View(m, "webViewMsgBody").ExecutedScripts.Any(t => t.Contains("no longer directly available"))) != null, "the Critical Message");
                var overlay = Ui.Overlay();
                Ui.Answer("buttonOk");
                Ui.Until(() => overlay.IsDisposed, "the message's overlay released");
            }
        }
    }
}
