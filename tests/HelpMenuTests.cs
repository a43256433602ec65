/*
 * Drives the help menu, help window, feedback form and update window by making a named browser
 * control post a JSON message as its page would, then checking which forms open, which scripts ran
 * and which forms end disposed. Messages share the shape {"type","target","jmessage"}: a
 * button.click on buttonHelp opens the menu, one on buttonClose asks a window to close, and
 * formData or canProceed carry the feedback page's answers. Each test owns an App inside a using
 * block, so its windows go away at the end.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Stop_Automatic_Windows_Update.Tests
{
    public class HelpMenuTests
    {
        /// <summary>
        /// PostMessageFromPage only queues WebMessageReceived for the control's UI thread, so the
        /// form reacts after this returns; it throws InvalidOperationException when the control has
        /// no page yet.
        /// </summary>
        private static void Post(Control form, string view, string message) => Ui.View(form, view).PostMessageFromPage(message);

        private static CustomizedMenuStrip OpenMenu(App app)
        {
            // Every script run in the header buttons' page gets back a JSON string literal whose
            // text is {"mode":false,"theme":"colored"}. It is set before the click is posted so
            // the answer is in place when the click is handled, and the first test's back-color
            // check relies on the menu taking its theme from it.
            app.View("webViewTopHeaderButtons").ScriptHandler = s => "\"{\\\"mode\\\":false,\\\"theme\\\":\\\"colored\\\"}\"";
            app.View("webViewTopHeaderButtons").PostMessageFromPage("{\"type\":\"button.click\",\"target\":\"buttonHelp\",\"jmessage\":\"\"}");
            Ui.Until(() => Ui.Open<CustomizedMenuStrip>() != null, "the help menu");
            return Ui.Open<CustomizedMenuStrip>();
        }

        // the button's Click as a mouse click raises it (PerformClick does nothing on these buttons under Mono here)
        private static void Click(CustomizedMenuStrip menu, string text) =>
            Ui.Post(() => Ui.Call(menu.Controls.OfType<Button>().First(b => b.Text.Trim() == text), "OnClick", EventArgs.Empty));

        [Fact]
        public void MenuShowsItemsInTheAnsweredThemeAndOpensAbout()
        {
            using (var app = new App())
            {
                var menu = OpenMenu(app);
                // The five texts must come in this order; Trim lets the item texts carry
                // surrounding spaces.
                Assert.Equal(new[] { "View Help ?", "Program Website", "Send Feedback", "Check for Update", "About" },
                    Ui.Run(() => menu.Controls.OfType<Button>().Select(b => b.Text.Trim()).ToArray()));
                // RGB 204, 255, 102 is the back color this test ties to the answered colored
                // theme.
                Assert.Equal(System.Drawing.Color.FromArgb(204, 255, 102), Ui.Run(() => menu.BackColor));
                Assert.All(Ui.Run(() => menu.Controls.OfType<Button>().ToArray()), b => Assert.NotNull(b.Image));
                // Together with the five buttons above, a disposed rjButton_Link means that item
                // is left out of the menu.
                Assert.True(Ui.Field<Button>(menu, "rjButton_Link").IsDisposed);

                // a sub-menu opened on hover closes once the pointer has left it and the timer fires
                Ui.Run(() => Ui.Call(menu.Controls.OfType<Button>().First(b => b.Text.Trim() == "View Help ?"), "OnMouseHover", EventArgs.Empty));
                var subMenu = Ui.Open<CustomizedMenuStrip>(m => m != menu);
                Assert.NotNull(subMenu);
                // Putting the cursor on the screen's bottom-left pixel, x 0 and y height − 1,
                // places the pointer off the sub-menu before OnMouseLeave is raised, which the
                // close described above needs.
                Ui.Run(() => { Cursor.Position = new System.Drawing.Point(0, Screen.PrimaryScreen.Bounds.Height - 1); Ui.Call(subMenu, "OnMouseLeave", EventArgs.Empty); });
                Ui.Until(() => subMenu.IsDisposed, "the sub-menu closed");
                Assert.False(menu.IsDisposed);
                Click(menu, "About");
                Ui.Until(() => Ui.Open<AboutForm>() != null, "the About dialog");
                var about = Ui.Open<AboutForm>();
                // Choosing About both opens the dialog and disposes the menu.
                Assert.True(menu.IsDisposed);
                Assert.Equal("https://example.com/stop-automatic-windows-update/developer", Ui.Run(() => about.Controls["linkDeveloper"].Text));
                Ui.Run(() => about.AcceptButton.PerformClick());
                Ui.Until(() => about.IsDisposed, "About to close");
                // A fresh menu is opened because the first one was disposed; a hide.menu message
                // from the main form's webViewBackFirst page must close it.
                menu = OpenMenu(app);
                Post(app.Form, "webViewBackFirst", "{\"type\":\"hide.menu\",\"x\":1,\"y\":1}");
                Ui.Until(() => menu.IsDisposed, "hide.menu to close the menu");
            }
        }

        [Fact]
        public void HelpOpensOnceWithItsLanguageAndClosesFromItsButtons()
        {
            using (var app = new App())
            {
                // Asking for the Arabic help opens one ViewHelp window; its loadingWait panel
                // turning hidden marks the page as loaded before the script and viewhelpar.html
                // checks.
                app.Call("ViewHelpInArabicVoid");
                var help = Ui.Open<ViewHelp>();
                Ui.Until(() => !Ui.Field<Panel>(help, "loadingWait").Visible, "the help page loaded");
                Assert.True(Ui.Run(() => Ui.View(help, "webViewBackFirst").ExecutedScripts.Any(s => s.Contains("'mouseover'"))));
                Assert.EndsWith("viewhelpar.html", Ui.Run(() => Ui.View(help, "webViewBackFirst").Source.LocalPath));
                Ui.Until(() => Ui.View(help, "webViewHeader").ExecutedScripts.Any(s => s.Contains("View Help ?")), "the header title");
                app.Call("ViewHelpInEnglishVoid");
                // A second request, in English, while the window is open gives back the same
                // instance rather than a new window.
                Assert.Same(help, Ui.Open<ViewHelp>());
                Post(help, "webViewTopHeaderButtons", "{\"type\":\"button.click\",\"target\":\"buttonClose\",\"jmessage\":\"\"}");
                Ui.Until(() => help.IsDisposed, "the help window closed");
                app.Call("ViewHelpInEnglishVoid");
                // Only after the window has closed does the English request open a new one, on
                // viewhelpen.html.
                Assert.EndsWith("viewhelpen.html", Ui.Run(() => Ui.View(Ui.Open<ViewHelp>(), "webViewBackFirst").Source.LocalPath));
            }
        }

        [Fact]
        public void FeedbackShowsValidationErrorsThenSendErrorThenThanksAndCloses()
        {
            using (var app = new App())
            {
                Ui.Post(() => app.Call("ReportProblemVoid"));
                Ui.Until(() => Ui.Open<SendFeedBack>() != null, "the report form");
                var form = Ui.Open<SendFeedBack>();
                Assert.EndsWith("feedbackreport.html", Ui.Run(() => Ui.View(form, "webViewBackFirst").Source.LocalPath));
                // A validation.Error carries a jmessage object of field to message; the alert
                // numbers the messages, so the email error shows as 1- followed by its text.
                Post(form, "webViewBackFirst", "{\"type\":\"validation.Error\",\"target\":\"report\",\"jmessage\":{\"email\":\"Email address is not valid\"}}");
                Assert.Contains("1- Email address is not valid", Ui.Answer("buttonOk"));
                Ui.Until(() => Ui.Open<LoadingBlur>() == null, "the blur to close");
                // Both formData posts share this payload and only target decides the outcome:
                // error gives the unexpected-error message and leaves the form open, success gives
                // the thanks and closes it.
                string data = "\"jmessage\":{\"feedbackType\":\"report\",\"subject\":\"Update runs\",\"name\":\"Ann\",\"email\":\"ann@example.com\",\"message\":\"It started again.\"}}";
                Post(form, "webViewBackFirst", "{\"type\":\"formData\",\"target\":\"error\"," + data);
                var overlay = Ui.Overlay();
                Assert.Contains("unexpected error", Ui.Answer("buttonOk"));
                Ui.Until(() => overlay.IsDisposed, "the error's overlay released");
                Assert.False(form.IsDisposed);
                Post(form, "webViewBackFirst", "{\"type\":\"formData\",\"target\":\"success\"," + data);
                Assert.Contains("received your problem report", Ui.Answer("buttonOk"));
                Ui.Until(() => form.IsDisposed, "the form to close");
            }
        }

        [Fact]
        public void FeedbackCanProceedNoWarnsAndYesCloses()
        {
            using (var app = new App())
            {
                Ui.Post(() => app.Call("SuggestFeatureVoid"));
                Ui.Until(() => Ui.Open<SendFeedBack>() != null, "the suggest form");
                var form = Ui.Open<SendFeedBack>();
                // A canProceed of no warns about the Tips and keeps the form; the later yes closes
                // it.
                Post(form, "webViewBackFirst", "{\"type\":\"button.click\",\"target\":\"canProceed\",\"jmessage\":\"no\"}");
                Assert.Contains("Please read the Tips", Ui.Answer("buttonOk"));
                Post(form, "webViewTopHeaderButtons", "{\"type\":\"mouse.over\",\"target\":\"buttonMinimize\",\"jmessage\":\"\"}");
                Ui.Until(() => Ui.Field<bool>(form, "isTooltipVisible"), "the Minimize tooltip");
                // The Minimize tooltip is set on the form itself, not on a control.
                Assert.Equal("Minimize", Ui.Run(() => Ui.Field<ToolTip>(form, "tip").GetToolTip(form)));
                Post(form, "webViewBackFirst", "{\"type\":\"button.click\",\"target\":\"canProceed\",\"jmessage\":\"yes\"}");
                Ui.Until(() => form.IsDisposed, "the form to close");
            }
        }

        [Fact]
        public void UpdateWindowClosesAfterConfirmation()
        {
            using (var app = new App())
            {
                var update = Ui.Run(() => { var f = new UpdateForm(); f.Show(); return f; });
                Post(update, "webViewTopHeaderButtons", "{\"type\":\"button.click\",\"target\":\"buttonClose\",\"jmessage\":\"\"}");
                var confirmation = Ui.Overlay();
                // The first close is answered No and must leave the window open; the second,
                // answered Yes, disposes it.
                Assert.Contains("close the update program", Ui.Answer("buttonNo"));
                Ui.Until(() => confirmation.IsDisposed, "the confirmation's overlay released");
                Assert.False(update.IsDisposed);
                Post(update, "webViewTopHeaderButtons", "{\"type\":\"button.click\",\"target\":\"buttonClose\",\"jmessage\":\"\"}");
                Ui.Answer("buttonYes");
                Ui.Until(() => update.IsDisposed, "the update window closed");
            }
        }
    }
}
