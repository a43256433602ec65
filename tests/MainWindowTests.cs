/*
 * Checks the main window's service check end to end. Each App starts from a services line such as
 * "wuauserv Stopped Manual", read as service name, state and start type and kept in services.txt;
 * a test changes that file or posts the bottom buttons' JSON messages, then looks at what the
 * program posted to or ran in its page controls, at the Settings row in settings.db and at form
 * fields read by name. settings.db and services.txt are opened by relative path, so they resolve
 * against the current directory.
 */
using System;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Stop_Automatic_Windows_Update.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// The same message starts a stopped check and pauses a running one, so posting it twice
        /// goes start, then pause.
        /// </summary>
        const string StartButton = "{\"type\":\"button\",\"id\":\"startresumecheckbutton\"}";

        /// <summary>
        /// Opens a new connection on settings.db in the current directory for each statement and
        /// closes it when the using block ends.
        /// </summary>
        static void Sql(string command)
        {
            using (var connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                new SQLiteCommand(command, connection).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Gives the first row's value of one Settings column; the name is pasted into the SQL
        /// text, so it must be a plain column name. Callers pass integer settings through
        /// Convert.ToInt64 before comparing with 0L or 1L, so the check does not depend on which
        /// integer type comes back.
        /// </summary>
        static object Setting(string column)
        {
            using (var connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                return new SQLiteCommand("SELECT " + column + " FROM Settings;", connection).ExecuteScalar();
            }
        }

        /// <summary>
        /// Substring match over every message posted to that page, so expected JSON fragments must
        /// match the program's spacing exactly, such as the space after each colon.
        /// </summary>
        static bool Posted(App app, string view, string text) => Ui.Run(() => app.View(view).PostedMessages.Any(m => m.Contains(text)));

        static bool Ran(App app, string view, string text) => Ui.Run(() => app.View(view).ExecutedScripts.Any(m => m.Contains(text)));

        /// <summary>
        /// Only a visible CustomAlertBox with that exact Name counts; names such as
        /// UpdateAutoStopUpdate_yes[False] carry the setting's new value in brackets.
        /// </summary>
        static bool Alert(string name) => Ui.Open<CustomAlertBox>(a => a.Name == name && a.Visible) != null;

        [Fact]
        public void StartAndPauseTheCheck()
        {
            using (var app = new App("wuauserv Stopped Manual"))
            {
                app.View("webViewBottomButtons").PostMessageFromPage(StartButton);
                // Starting posts a row to the all-checks list and a Checking Status header entry,
                // and relabels the button to Pause Check.
                Ui.Until(() => Posted(app, "webViewListViewAll", "\"status\": \"Stopped\""), "a row in the all-checks list");
                Ui.Until(() => Posted(app, "webViewHeader", "\"scanAttempts\": \"Checking Status\""), "the header's check");
                Assert.True(Ran(app, "webViewBottomButtons", "'Pause Check'"));
                Assert.True(app.Field<Timer>("timer1").Enabled);
                Ui.Until(() => app.Field<int>("checkCount") > 2, "the timer's checks");
                Ui.Until(() => Ran(app, "webViewHeader", "checktimer"), "the running time");

                app.View("webViewBottomButtons").PostMessageFromPage(StartButton);
                // The second post pauses: both timers stop and the active time kept so far stays
                // above zero.
                Ui.Until(() => !app.Field<bool>("isRunning"), "the pause");
                Assert.True(Ran(app, "webViewBottomButtons", "'Resume Check'"));
                Assert.False(app.Field<Timer>("timer1").Enabled);
                Assert.False(app.Field<Timer>("timer").Enabled);
                Assert.True(app.Field<TimeSpan>("totalActiveDuration") > TimeSpan.Zero);
            }
        }

        [Fact]
        public void RunningUpdateIsStoppedAndLogged()
        {
            using (var app = new App("wuauserv Running Manual"))
            {
                app.View("webViewBottomButtons").PostMessageFromPage(StartButton);
                // A running service is stopped and logged as a Success row in the detected list,
                // and services.txt reads Stopped afterwards.
                Ui.Until(() => Posted(app, "webViewListViewDetect", "\"stoppedType\": \"Success\""), "the success row");
                Assert.Equal("wuauserv Stopped Manual", app.Services);
                Assert.True(Alert("Add2HeaderAndDetectListAnimation"));
                Assert.True(Posted(app, "webViewHeader", "{\"status\": \"Stopped\", \"type\": \"Success\"}"));

                // the alert's close tooltip hides after its time and shows on the next hover; closing releases the alert's font
                var alert = Ui.Open<CustomAlertBox>(a => a.Name == "Add2HeaderAndDetectListAnimation");
                var close = Ui.Run(() => alert.Controls.Find("pictureClose", true)[0]);
                var tooltips = Ui.Field<object>(alert, "tooltipManager");
                Ui.Run(() => Ui.Call(close, "OnMouseHover", EventArgs.Empty));
                Ui.Until(() => Ui.Field<bool>(tooltips, "isTooltipVisible"), "the tooltip");
                Ui.Until(() => !Ui.Field<bool>(tooltips, "isTooltipVisible"), "the tooltip hidden after its time");
                Ui.Run(() => Ui.Call(close, "OnMouseHover", EventArgs.Empty));
                Ui.Until(() => Ui.Field<bool>(tooltips, "isTooltipVisible"), "the tooltip again");
                Ui.Run(() => Ui.Call(close, "OnClick", EventArgs.Empty));
                Ui.Until(() => alert.IsDisposed, "the alert closed");
                // Families throws ArgumentException once the PrivateFontCollection is disposed, so
                // this passes only if closing the alert disposed pfc.
                Assert.Throws<ArgumentException>(() => Ui.Field<System.Drawing.Text.PrivateFontCollection>(alert, "pfc").Families);

                // the alert gives the time of the stop, not the time the check began
                string began = DateTime.Now.AddHours(-1).ToString("hh:mm:ss tt");
                // Moving lastStartTime an hour back and setting the service running again makes
                // the next timed check stop it a second time, with a begin time an hour before the
                // stop; successAlertTime must not equal that begin time in hh:mm:ss tt form.
                app.Set("lastStartTime", DateTime.Now.AddHours(-1));
                File.WriteAllText("services.txt", "wuauserv Running Manual");
                Ui.Until(() => app.Services == "wuauserv Stopped Manual", "the second stop");
                Assert.NotEqual(began, app.Field<string>("successAlertTime"));
            }
        }

        [Fact]
        public void StopAndDisableTakeAPausedOrStoppingService()
        {
            // A fresh, uniquely named temporary folder becomes the current directory, so this
            // test's services.txt is its own; StopService and DisableService are called statically
            // with no App.
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sawu-test-" + Guid.NewGuid().ToString("N"))).FullName);
            File.WriteAllText("services.txt", "wuauserv Paused Manual");
            // A Paused service is stopped; a StopPending one is disabled, which changes only the
            // start type to Disabled and keeps StopPending.
            Assert.True(Main_Home.StopService("wuauserv", 3, 50));
            Assert.Equal("wuauserv Stopped Manual", File.ReadAllText("services.txt").Trim());
            File.WriteAllText("services.txt", "wuauserv StopPending Automatic");
            Assert.True(Main_Home.DisableService("wuauserv", 3, 50));
            Assert.Equal("wuauserv StopPending Disabled", File.ReadAllText("services.txt").Trim());
        }

        [Fact]
        public void AutoStopOffOnlyLogsTheRunningUpdate()
        {
            using (var app = new App("wuauserv Running Manual"))
            {
                // Unchecking auto-stop saves autostopupdate as 0 and raises the [False] alert; the
                // next check then logs the service with stoppedType Running and leaves
                // services.txt unchanged.
                app.View("webViewBottomButtons").PostMessageFromPage("{\"type\":\"checkbox\",\"id\":\"autostopupdatecheckbox\",\"checked\":false}");
                Ui.Until(() => Alert("UpdateAutoStopUpdate_yes[False]"), "the auto-stop alert");
                Assert.Equal(0L, Convert.ToInt64(Setting("autostopupdate")));
                app.View("webViewBottomButtons").PostMessageFromPage(StartButton);
                Ui.Until(() => Posted(app, "webViewListViewDetect", "\"status\": \"Running\", \"stoppedType\": \"Running\""), "the running row");
                Assert.Equal("wuauserv Running Manual", app.Services);
            }
        }

        [Fact]
        public void StartPendingGivesItsAlertAndRow()
        {
            using (var app = new App("wuauserv StartPending Manual"))
            {
                app.View("webViewBottomButtons").PostMessageFromPage(StartButton);
                Ui.Until(() => Posted(app, "webViewListViewDetect", "\"status\": \"StartPending\", \"stoppedType\": \"\""), "the pending row");
                Assert.True(Alert("StartPending"));
            }
        }

        [Fact]
        public void StartCheckWhenOpenedIsSavedAndUsedAtTheNextStart()
        {
            string dir;
            using (var app = new App("wuauserv Stopped Manual"))
            {
                dir = app.Dir;
                app.View("webViewBottomButtons").PostMessageFromPage("{\"type\":\"checkbox\",\"id\":\"startcheckwhenopencheckbox\",\"checked\":true}");
                Ui.Until(() => Alert("UpdateStartWhenOpen_yes[True]"), "the alert");
                Assert.Equal(1L, Convert.ToInt64(Setting("startwhenopen")));
            }
            // The extra action copies the first run's saved settings.db to settings.db in the
            // current directory; with startwhenopen at 1 the check starts with no start message
            // posted.
            using (var app = new App("wuauserv Stopped Manual", () => File.Copy(Path.Combine(dir, "settings.db"), "settings.db")))
            {
                Ui.Until(() => app.Field<bool>("isRunning"), "the check to start by itself");
            }
        }

        [Fact]
        public void AutoDisableSetDisablesTheServiceAndUnsetSetsItBackToManual()
        {
            using (var app = new App("wuauserv Running Automatic"))
            {
                // The setting is written after the App is up but before Start is posted, and the
                // Running Automatic service must then end Stopped Disabled.
                Sql("UPDATE Settings SET autodisableupdate = 1;");
                app.View("webViewBottomButtons").PostMessageFromPage(StartButton);
                Ui.Until(() => app.Services == "wuauserv Stopped Disabled", "the service disabled");
                Ui.Until(() => Alert("DisableService_yes[True]"), "the disable alert");

                // Unchecking the box sets the start type back to Manual, shows
                // autodisableupdatecheckboxDiv2 by removing its hidden class, and saves 0.
                app.View("webViewBottomButtons").PostMessageFromPage("{\"type\":\"checkbox\",\"id\":\"autodisableupdatecheckbox\",\"checked\":false}");
                Ui.Until(() => app.Services == "wuauserv Stopped Manual", "the service back to Manual");
                Assert.True(Ran(app, "webViewBottomButtons", "autodisableupdatecheckboxDiv2').classList.remove('hidden')"));
                Assert.Equal(0L, Convert.ToInt64(Setting("autodisableupdate")));
            }
        }

        [Fact]
        public void DisabledAutoDisableBoxShowsTheCriticalMessage()
        {
            using (var app = new App("wuauserv Stopped Manual"))
            {
                // The message has type button rather than checkbox, as a click on the disabled box
                // posts, and it answers with the critical message.
                app.View("webViewBottomButtons").PostMessageFromPage("{\"type\":\"button\",\"id\":\"autodisableupdatecheckbox\"}");
                Assert.Contains("no longer directly available", Ui.Answer("buttonOk"));
            }
        }

        [Fact]
        public void RestartWarningComesWarningSecondsBeforeTheRestart()
        {
            using (var app = new App("wuauserv Stopped Manual"))
            {
                int threshold = app.Field<int>("restartThreshold"), seconds = app.Field<int>("warningSeconds");
                // checkCount is set warningSeconds × 1000 / checkAfterSec checks before
                // restartThreshold, with integer division. With, say, restartThreshold 100,
                // warningSeconds 30 and checkAfterSec 1000, checkCount becomes 100 − 30000 / 1000
                // = 70, and one check there must raise WarningTimer_Tick without starting the
                // restart.
                app.Set("checkCount", threshold - seconds * 1000 / app.Field<int>("checkAfterSec"));
                app.Call("PerformServiceCheck");
                Ui.Until(() => Alert("WarningTimer_Tick"), "the restart warning");
                Assert.False(app.Field<bool>("isRestarting"));
            }
        }

        [Fact]
        public void ThemeSwitchTogglesSavesAndBroadcasts()
        {
            using (var app = new App())
            {
                Ui.Until(() => app.Field<bool>("checkLoading"), "the start to settle");
                // The theme message is posted only once checkLoading is true; nas.change.theme
                // with jmessage true,colored runs newTheme(true, 'colored') in the header buttons'
                // page, shows the Toggling overlay and saves apptheme as dark.
                app.View("webViewTopHeaderButtons").PostMessageFromPage("{\"type\":\"nas.change.theme\",\"target\":\"nas.buttonTheme\",\"jmessage\":\"true,colored\"}");
                Ui.Until(() => Ui.Open<LoadingBlur>() != null, "the Toggling overlay");
                Ui.Until(() => Ran(app, "webViewTopHeaderButtons", "newTheme(true, 'colored');"), "newTheme");
                Ui.Until(() => "dark".Equals(Setting("apptheme")), "apptheme saved");

                // nas2.change.theme sends theme.changed.success with the same value and color to
                // the detected list and to each of the seven listed pages, and sets the form's
                // back color to RGB 17, 24, 39; a reply.theme then hides the overlay.
                app.View("webViewTopHeaderButtons").PostMessageFromPage("{\"type\":\"nas2.change.theme\",\"value\":true,\"color\":\"colored\"}");
                Ui.Until(() => Posted(app, "webViewListViewDetect", "theme.changed.success"), "the broadcast");
                foreach (var view in new[] { "webViewBackBack", "webViewBackFirst", "webViewTopHeader", "webViewHeader", "webViewBottomButtons", "webViewListViewAll", "webViewTopHeaderButtons" })
                    Assert.True(Posted(app, view, "{\"type\":\"theme.changed.success\",\"value\":true,\"color\":\"colored\"}"), view);
                Assert.Equal(Color.FromArgb(17, 24, 39).ToArgb(), Ui.Run(() => app.Form.BackColor.ToArgb()));
                app.View("webViewListViewAll").PostMessageFromPage("{\"type\":\"reply.theme\"}");
                Ui.Until(() => Ui.Open<LoadingBlur>() == null, "the overlay hidden");
            }
        }

        [Fact]
        public void TooltipShowsAfterTheDelayAndHidesOnMouseOut()
        {
            using (var app = new App())
            {
                app.View("webViewTopHeaderButtons").PostMessageFromPage("{\"type\":\"mouse.over\",\"target\":\"buttonClose\",\"jmessage\":\"\"}");
                // The tooltip is not shown at once; it appears only after its delay.
                Assert.False(app.Field<bool>("isTooltipVisible"));
                Ui.Until(() => app.Field<bool>("isTooltipVisible"), "the tooltip");
                Assert.Equal("Close", app.Field<string>("currentTooltipMessage"));
                // A mouse move at the cursor's current spot, converted to form coordinates, keeps
                // the tooltip; only mouse.out from the page hides it.
                Point at = Ui.Run(() => app.Form.PointToClient(Cursor.Position));
                app.Call("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0));
                Assert.True(app.Field<bool>("isTooltipVisible"));
                app.View("webViewTopHeaderButtons").PostMessageFromPage("{\"type\":\"mouse.out\",\"target\":\"buttonClose\"}");
                Ui.Until(() => !app.Field<bool>("isTooltipVisible"), "the tooltip hidden");
            }
        }

        [Fact]
        public void ExportingAnEmptyListSaysThereIsNoData()
        {
            using (var app = new App())
            {
                app.View("webViewListViewDetect").PostMessageFromPage("{\"type\":\"button.click\",\"target\":\"exportdetectedtopdf\",\"jmessage\":\"nodatainalllist\"}");
                Assert.Contains("No data available in detected update log list", Ui.Answer("buttonOk"));
            }
        }

        [Fact]
        public void CloseAnsweredNoKeepsTheWindow()
        {
            using (var app = new App())
            {
                app.View("webViewTopHeaderButtons").PostMessageFromPage("{\"type\":\"button.click\",\"target\":\"buttonClose\",\"jmessage\":\"\"}");
                // Answering No removes the MessageBackground overlay and leaves the window
                // visible.
                Assert.Contains("Do you want to close the program?", Ui.Answer("buttonNo"));
                Ui.Until(() => Ui.Open<MessageBackground>() == null, "the overlay gone");
                Assert.False(Ui.Run(() => app.Form.IsDisposed));
                Assert.True(Ui.Run(() => app.Form.Visible));
            }
        }

        [Fact]
        public void ExitWithAWrongPasswordKeepsTheProgram()
        {
            using (var app = new App())
            {
                // Security mode with a password makes the exit_H menu choice ask for the password
                // in a form found by its title; a wrong one closes the prompt and keeps the main
                // window.
                Sql("UPDATE Settings SET securitymode = 1, password = 'secret';");
                app.View("webViewHeader").PostMessageFromPage("{\"type\":\"hide.menu\",\"id\":\"exit_H\",\"x\":1,\"y\":1}");
                Ui.Until(() => Ui.Open<Form>(f => f.Text == "Enter Password To Continue Exit Window") != null, "the password prompt");
                var prompt = Ui.Open<Form>(f => f.Text == "Enter Password To Continue Exit Window");
                Ui.Run(() => { prompt.Controls.OfType<TextBox>().Single().Text = "wrong"; prompt.AcceptButton.PerformClick(); });
                Ui.Until(() => prompt.IsDisposed, "the prompt closed");
                Assert.True(Ui.Run(() => !app.Form.IsDisposed && app.Form.Visible));
            }
        }

        [Fact]
        public void CheckErrorsAreLogged()
        {
            using (var app = new App())
            {
                // A services line for spooler instead of wuauserv makes PerformServiceCheck fail,
                // and the failure must be written to error_log.txt.
                File.WriteAllText("services.txt", "spooler Running Automatic");
                app.Call("PerformServiceCheck");
                Ui.Until(() => File.Exists("error_log.txt") && File.ReadAllText("error_log.txt").Contains("Error in PerformServiceCheck"), "the error in error_log.txt");
            }
        }

        [Fact]
        public void MessageAnswerReachesSendData()
        {
            // The background is built with GetType NotTimer and three LoaderMessages ending in
            // YesNo; answering Yes yields text containing the quoted YesNo, and SendData
            // afterwards gives Yes.
            var background = Ui.Run(() => new MessageBackground { GetType = "NotTimer", LoaderTitle = "Title", LoaderMessages = new[] { "Text", "Question", "YesNo" } });
            Ui.Post(() => background.ShowDialog());
            string script = Ui.Answer("buttonYes");
            Assert.Contains("\"YesNo\"", script);
            Ui.Until(() => background.IsDisposed || !background.Visible, "the overlay closed");
            Assert.Equal("Yes", Ui.Run(() => background.SendData()));

            // MsgBox with OK must return DialogResult.OK when buttonOk is pressed, and with YesNo
            // must return No for buttonNo.
            foreach (var button in new[] { "buttonOk", "buttonNo" })
            {
                DialogResult answer = DialogResult.None;
                Ui.Post(() => { using (var box = new MsgBox("Text", "Title", button == "buttonOk" ? MessageBoxButtons.OK : MessageBoxButtons.YesNo, MessageBoxIcon.Question, null)) answer = box.ShowDialog(); });
                Ui.Answer(button);
                Ui.Until(() => answer != DialogResult.None, "the answer");
                Assert.Equal(button == "buttonOk" ? DialogResult.OK : DialogResult.No, answer);
            }
            Ui.CloseAll();
        }
    }
}
