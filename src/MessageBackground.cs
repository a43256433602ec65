/*
 * Dimming overlays that cover a form. The base form is borderless, black and semi-transparent, and
 * it takes its bounds from GetX, GetY, GetWidth and GetHeight when both sizes are positive. In
 * "Timer" mode OnLoad shows the title and steps through LoaderMessages once a second, then closes
 * the overlay. In any other mode OnShown posts ShowInnerDialog, which runs a modal dialog owned by
 * the overlay, stores the answer in result and closes the overlay. LoadingBlur is a Timer-mode
 * overlay that can also be faded out early, and Page_Background overrides ShowInnerDialog to open
 * a form chosen by GetPage; SendData returns result, which stays "Cancel" until a dialog sets it.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Stop_Automatic_Windows_Update
{
    // Dimming overlay over the owner's client area.
    // "NotTimer": shows LoaderMessages = { text, type, buttons } in an AppMessage, SendData() gives the answer.
    // "Timer": shows LoaderTitle and LoaderMessages, then closes itself.
    public class MessageBackground : Form
    {
        /// <summary>
        /// Hides Object.GetType() on this class. Only the exact string "Timer" selects the timed
        /// mode; every other value selects the dialog mode.
        /// </summary>
        public new string GetType { get; set; } = "NotTimer";
        /// <summary>
        /// Applied only in OnLoad, so changing it after the form has loaded has no effect.
        /// </summary>
        public double GetOpacity { get; set; } = 0.75;
        public int GetX { get; set; }
        public int GetY { get; set; }
        public int GetWidth { get; set; }
        public int GetHeight { get; set; }
        public string LoaderTitle { get; set; }
        public string[] LoaderMessages { get; set; }

        protected string result = "Cancel";
        private readonly Label labelTitle = new Label();
        private readonly Label labelMessage = new Label();
        private Timer messagesTimer;
        private int messageIndex;

        public MessageBackground()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.Black;
            ForeColor = Color.White;
            labelTitle.Dock = DockStyle.Top;
            labelTitle.Height = 60;
            labelTitle.Font = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold);
            labelTitle.TextAlign = ContentAlignment.BottomCenter;
            labelMessage.Dock = DockStyle.Top;
            labelMessage.Height = 40;
            labelMessage.Font = new Font(FontFamily.GenericSansSerif, 11f);
            labelMessage.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(labelMessage);
            // Both labels dock to Top, and the one added last takes the topmost slot, so the title
            // sits above the message.
            Controls.Add(labelTitle);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Opacity = GetOpacity;
            // A zero or negative width or height keeps the form's own bounds.
            if (GetWidth > 0 && GetHeight > 0)
            {
                Bounds = new Rectangle(GetX, GetY, GetWidth, GetHeight);
            }
            // Gives the title about the upper half: a 600 px tall overlay gets a 280 px title, but
            // never less than 60, which puts the message just below the centre.
            labelTitle.Height = Math.Max(60, Height / 2 - 20);
            if (GetType == "Timer")
            {
                labelTitle.Text = LoaderTitle;
                string[] messages = LoaderMessages ?? new string[0];
                labelMessage.Text = messages.Length > 0 ? messages[0] : "";
                // This is a Windows Forms timer, so Tick runs on the UI thread and can call Close
                // directly.
                messagesTimer = new Timer { Interval = 1000 };
                messagesTimer.Tick += (s, ev) =>
                {
                    messageIndex++;
                    // The overlay closes after Math.Max(3, count) one-second ticks. With two
                    // messages it stays about 3 s and the second message remains through the extra
                    // tick; with five messages it stays 5 s.
                    if (messageIndex >= Math.Max(3, messages.Length))
                    {
                        messagesTimer.Stop();
                        Close();
                    }
                    else if (messageIndex < messages.Length)
                    {
                        labelMessage.Text = messages[messageIndex];
                    }
                };
                messagesTimer.Start();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (GetType != "Timer")
            {
                // Posted with BeginInvoke so the modal dialog opens after the Shown event returns
                // instead of blocking inside it.
                BeginInvoke(new Action(ShowInnerDialog));
            }
        }

        protected virtual void ShowInnerDialog()
        {
            string[] messages = LoaderMessages ?? new string[0];
            string text = messages.Length > 0 ? messages[0] : "";
            // A missing type defaults to "Information" and missing buttons default to "OK".
            string type = messages.Length > 1 ? messages[1] : "Information";
            string buttons = messages.Length > 2 ? messages[2] : "OK";
            using (AppMessage message = new AppMessage(text, LoaderTitle, buttons, type, null))
            {
                DialogResult answer = message.ShowDialog(this);
                // Yes maps to "Yes". Any other answer maps to "No" for a YesNo dialog and to "OK"
                // otherwise, so closing a YesNo dialog counts as No.
                result = answer == DialogResult.Yes ? "Yes" : buttons == "YesNo" ? "No" : "OK";
            }
            Close();
        }

        public string SendData()
        {
            return result;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Stops the message timer if one was created, so no later Tick closes an already
            // closed form.
            messagesTimer?.Stop();
            base.OnFormClosed(e);
        }
    }

    // The overlay of a waiting time ("Toggling Mode...", "Sending..."): closes on HideBlurMessageAsync() or by its own timer
    public class LoadingBlur : MessageBackground
    {
        public LoadingBlur(Form owner)
        {
            // As the owned form, the overlay stays above its owner.
            Owner = owner;
            GetType = "Timer";
        }

        /// <summary>
        /// Lowers Opacity by 0.15 about every 15 ms until it is 0.05 or less, then closes. From
        /// 0.75 that takes five steps (0.60, 0.45, 0.30, 0.15, about 0) and roughly 75 ms. The loop
        /// ends early if the form is hidden or disposed.
        /// </summary>
        public async Task HideBlurMessageAsync()
        {
            while (!IsDisposed && Visible && Opacity > 0.05)
            {
                Opacity -= 0.15;
                await Task.Delay(15);
            }
            // Checked again because the form may have been disposed during the delays, for example
            // when its own message timer closed it first.
            if (!IsDisposed)
            {
                Close();
            }
        }
    }

    // The overlay under a dialog: GetPage names the dialog it opens, SendData() gives "OK" or "Cancel"
    public class Page_Background : MessageBackground
    {
        public string GetPage { get; set; }
        public string GetUser_id { get; set; }
        public string developerPage { get; set; }

        protected override void ShowInnerDialog()
        {
            Form page = null;
            // The keys are exact strings, including the parentheses. An unknown key only writes to
            // the console, leaves result at "Cancel" and still closes the overlay.
            switch (GetPage)
            {
                case "SettingsForm()":
                    page = new Settings_Form();
                    break;
                case "ViewHelp()":
                    page = new ViewHelp(GetUser_id);
                    break;
                case "SendFeedBack()":
                    page = new SendFeedBack(GetUser_id);
                    break;
                case "GWUForm()":
                    page = new GWUForm();
                    break;
                case "AboutForm()":
                    page = new AboutForm(developerPage);
                    break;
                default:
                    Console.WriteLine("Page_Background: unknown page " + GetPage);
                    break;
            }
            if (page != null)
            {
                using (page)
                {
                    // The chosen form is disposed after its modal run. Only DialogResult.OK counts
                    // as "OK"; every other outcome is "Cancel".
                    result = page.ShowDialog(this) == DialogResult.OK ? "OK" : "Cancel";
                }
            }
            Close();
        }
    }
}
