/*
 * Shows a borderless, topmost notification window that slides up from below the work area, fades
 * in, waits, then fades out and closes. showAlert places the alert in one of two bottom-corner
 * stacks, up to three per side, using the static activeAlerts list that all instances share, and
 * then starts timer1. timer1_Tick moves the alert through the start, wait and close phases; when
 * the alert has faded out it leaves the list and ReorganizeAlerts restacks the rest. A sound is
 * played only if the SQLite settings table enables it. Hovering the close icon shows a delayed
 * tooltip through the nested TooltipManager.
 */
using Newtonsoft.Json;
using NAudio.Wave;
using RJCodeAdvance.RJControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Stop_Automatic_Windows_Update
{
    public partial class CustomAlertBox : Form
    {
        /// <summary>
        /// Application base directory; the fonts folder is resolved against it.
        /// </summary>
        string appPath = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, ""));

        bool enablealertsounds;
        /// <summary>
        /// One player per alert type; each call to PlayNotificationSound replaces the player for
        /// that type, and FormClosed stops and disposes whichever players exist.
        /// </summary>
        private WaveOutEvent successSoundPlayer;
        private WaveOutEvent warningSoundPlayer;
        private WaveOutEvent errorSoundPlayer;
        private WaveOutEvent infoSoundPlayer;
        /// <summary>
        /// Reader for the most recently played sound, disposed when the form closes.
        /// </summary>
        private AudioFileReader audioFile;

        private Point _lastTooltipPosition;
        /// <summary>
        /// Distance the pointer may move before TooltipManager hides a shown tooltip; the nested
        /// class reads this private constant directly.
        /// </summary>
        private const int HideDistance = 5;
        bool checkLoading = false;
        private CustomToolTip tip;
        private Timer tooltipTimer;
        private string currentTooltipMessage;
        private Point currentTooltipPosition;
        private bool isTooltipVisible = false;
        private bool isHandlingClick = false;

        private TooltipManager tooltipManager;


        // Font & Text settings
        readonly System.Drawing.Text.PrivateFontCollection pfc = new System.Drawing.Text.PrivateFontCollection();
        /// <summary>
        /// A relative file name; GetEnableAlertSounds uses it as given and does not combine it with
        /// appPath.
        /// </summary>
        const string databaseFile = "settings.db"; // Database file name
        /// <summary>
        /// Applies window composition data such as the accent policy built in EnableBlur.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int SetWindowCompositionAttribute(IntPtr hwnd, ref WindowCompositionAttributeData data);
        double BackgroundOpacity = 0.75;
        double _blurOpacity = 0.95;
        /// <summary>
        /// Default tint for EnableBlur; its alpha is ignored because EnableBlur takes transparency
        /// from _blurOpacity.
        /// </summary>
        Color _blurBackgroundColor = Color.FromArgb(153, 0, 0);
        Color _borderColor = Color.Black;
        /// <summary>
        /// Set when the instance is constructed, not when shown; ReorganizeAlerts and the eviction
        /// in showAlert order alerts by it, oldest first.
        /// </summary>
        private DateTime CreatedTime { get; set; } = DateTime.Now;

        /// <summary>
        /// Applies a drop shadow, loads the private font that showAlert later reads as
        /// pfc.Families[0], and creates the tooltip objects that FormClosed disposes.
        /// </summary>
        public CustomAlertBox()
        {
            InitializeComponent();

            new Core.DropShadow().ApplyShadows(this, 1);
            tooltipManager = new TooltipManager();
            pfc.AddFontFile(Path.Combine(appPath, "fonts", "Cairo-Regular.ttf"));
            tip = new CustomToolTip();
        }
        /// <summary>
        /// Target opacity for the fade-in; the start phase stops raising Opacity once it reaches
        /// this value.
        /// </summary>
        public double alertOpacity { get; private set; }
        public enum enmType { Success, Warning, Error, Info };
        /// <summary>
        /// Animation phases run by timer1_Tick: start slides in and fades up, wait holds the alert
        /// on screen for closeTimer milliseconds, close fades out and closes it.
        /// </summary>
        public enum enmAction { start, close, wait }
        /// <summary>
        /// Display time in milliseconds; it becomes timer1.Interval in the wait phase, so it must
        /// be at least 1 because Timer.Interval rejects smaller values.
        /// </summary>
        public int closeTimer
        {
            get { return _closeTimer; }
            internal set
            {
                _closeTimer = value;
            }
        }
        enmAction action = enmAction.start;
        int x, y;
        private int _closeTimer;
        private void button1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Drives the whole lifecycle; each tick runs one step of the current phase, and the
        /// interval chosen in a phase decides when the next step runs.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            switch (action)
            {
                // Raising the interval to _closeTimer here means the next tick, which starts the
                // close phase, comes only after the display time.
                case enmAction.wait:
                    this.Opacity = 0.95;
                    timer1.Interval = _closeTimer;
                    action = enmAction.close;
                    break;
                // Example: with a 250-pixel-high form in slot 0, the alert starts 280 pixels below
                // its target y, so 14 steps of 20 bring it there; fading from 0.01 by 0.09 reaches
                // 0.95 after 11 steps, so the slide is the longer of the two.
                case enmAction.start:
                    timer1.Interval = 1;

                    if (this.Top > y)
                    {
                        this.Top -= 20;
                    }
                    if (this.Opacity < alertOpacity)
                    {
                        this.Opacity += 0.09;
                    }

                    // Both the position and the opacity must have arrived before the wait phase
                    // begins.
                    if (this.Top <= y && this.Opacity >= alertOpacity)
                    {
                        action = enmAction.wait;
                    }
                    break;
                // Each step lowers opacity by 0.1 and lifts the alert 3 pixels; starting from
                // 0.95, about ten steps reach zero.
                case enmAction.close:
                    timer1.Interval = 1;
                    this.Opacity -= 0.1;
                    this.Top -= 3;
                    if (this.Opacity <= 0)
                    {
                        // The timer is stopped and the alert removed from the shared list before
                        // restacking, so ReorganizeAlerts never assigns a slot to this closing
                        // alert.
                        timer1.Enabled = false;
                        activeAlerts.Remove(this);
                        this.Close();
                        ReorganizeAlerts();
                    }
                    break;
            }
        }
        /// <summary>
        /// Restacks the remaining alerts on each side with no gaps: sides are split at half the
        /// work-area width, and the oldest alert on a side gets slot 0, nearest the bottom.
        /// </summary>
        private void ReorganizeAlerts()
        {
            // Separate alerts by side
            var rightHandAlerts = activeAlerts
                .Where(a => a.Location.X > Screen.PrimaryScreen.WorkingArea.Width / 2)
                .OrderBy(a => a.CreatedTime)
                .ToList();

            var leftHandAlerts = activeAlerts
                .Where(a => a.Location.X <= Screen.PrimaryScreen.WorkingArea.Width / 2)
                .OrderBy(a => a.CreatedTime)
                .ToList();

            // Assign new positions for right-hand alerts
            for (int i = 0; i < rightHandAlerts.Count; i++)
            {
                // Slot heights are taken from this form's Height, which works because every alert
                // uses the same fixed client size.
                var newLocation = GetNewLocationOnRight(i);
                // Updating y as well as Top keeps an alert that is still sliding in heading for
                // its new slot instead of the old one.
                rightHandAlerts[i].y = newLocation.Y;
                rightHandAlerts[i].Top = newLocation.Y;
            }

            // Assign new positions for left-hand alerts
            for (int i = 0; i < leftHandAlerts.Count; i++)
            {
                var newLocation = GetNewLocationOnLeft(i);
                leftHandAlerts[i].y = newLocation.Y;
                leftHandAlerts[i].Top = newLocation.Y;
            }
        }

        /// <summary>
        /// Alerts currently shown, shared by all instances; showAlert adds to it and timer1_Tick or
        /// an eviction removes from it.
        /// </summary>
        private static List<CustomAlertBox> activeAlerts = new List<CustomAlertBox>();
        /// <summary>
        /// With three per side, at most six alerts are shown at once before the oldest is evicted.
        /// </summary>
        private static int maxAlertsPerSide = 3; // Adjust this limit as needed

        /// <summary>
        /// Slot index counts up from the bottom with a 15-pixel gap. Example: work area 1040 high
        /// and form height 250 give alertHeight 265, so slot 0 has y 775 and slot 1 has y 510.
        /// </summary>
        private Point GetNewLocationOnRight(int index)
        {
            int targetX = Screen.PrimaryScreen.WorkingArea.Width - this.Width - 15; // Bottom-right corner
            int alertHeight = this.Height + 15; // Height + padding
            int targetY = Screen.PrimaryScreen.WorkingArea.Height - (alertHeight * (index + 1));
            return new Point(targetX, targetY);
        }
        /// <summary>
        /// Same stacking as the right side, but placed 15 pixels from the left edge.
        /// </summary>
        private Point GetNewLocationOnLeft(int index)
        {
            int targetX = 15; // Bottom-left corner with padding
            int alertHeight = this.Height + 15; // Height + padding
            int targetY = Screen.PrimaryScreen.WorkingArea.Height - (alertHeight * (index + 1));
            return new Point(targetX, targetY);
        }

        /// <summary>
        /// Skips the call if a visible alert with the same alertName exists. Otherwise it picks a
        /// slot (the right side first, then the left), or evicts the oldest alert when both sides
        /// are full. It then fills in the text, icon and colour, shows the form off screen and
        /// starts the animation. closeTimer is the display time in milliseconds.
        /// </summary>
        public void showAlert(int closeTimer, string alertTitle, string alertMsg, double alertOpacity, enmType alertType, string alertName)
        {
            // Prevent duplicate alerts by checking the names of visible active alerts
            if (activeAlerts.Any(a => a.Name == alertName && a.Visible))
            {
                return; // If duplicate found, exit the method
            }

            // Count active alerts on each side
            var rightAlerts = activeAlerts.Count(a => a.Location.X > Screen.PrimaryScreen.WorkingArea.Width / 2);
            // Counts are taken from X, which is fixed during the slide, so alerts still animating
            // in are counted on the correct side.
            var leftAlerts = activeAlerts.Count(a => a.Location.X <= Screen.PrimaryScreen.WorkingArea.Width / 2);

            Point newLocation;
            // The next free slot index equals the number of alerts already on that side.
            if (rightAlerts < maxAlertsPerSide)
            {
                newLocation = GetNewLocationOnRight(rightAlerts);
            }
            else if (leftAlerts < maxAlertsPerSide)
            {
                newLocation = GetNewLocationOnLeft(leftAlerts);
            }
            else
            {
                // Close the oldest alert if limits are reached on both sides
                var oldestAlert = activeAlerts.OrderBy(a => a.CreatedTime).First();
                // The evicted alert takes over its slot; it is closed directly, without the
                // fade-out phase.
                oldestAlert.Close();
                activeAlerts.Remove(oldestAlert);

                // Reassign the position from the closed alert
                newLocation = oldestAlert.Location;
            }

            // Set initial position off-screen for animation and define target height
            Location = new Point(newLocation.X, Screen.PrimaryScreen.WorkingArea.Height + 15);
            // The slide starts 15 pixels below the work area and ends at y.
            y = newLocation.Y;

            this.Name = alertName;
            this.alertOpacity = alertOpacity;
            // Opacity starts near zero so the form does not flash at full strength when Show is
            // called.
            this.Opacity = 0.01;

            // Replaces the designer fonts with the privately loaded font family at 13 points.
            this.lblTitle.Font = new Font(pfc.Families[0], 13f, System.Drawing.FontStyle.Regular);
            this.lblTitle.Text = alertTitle;
            this.lblMsg.Font = new Font(pfc.Families[0], 13f, System.Drawing.FontStyle.Regular);
            this.lblMsg.Text = alertMsg;

            // Each type sets its own icon and header colour; the designer defaults remain for any
            // value outside these four.
            switch (alertType)
            {
                case enmType.Success:
                    this.pictureBoxIcon.Image = Stop_Automatic_Windows_Updates.Properties.Resources.success2;
                    this.panelHeader.BackColor = Color.LimeGreen;
                    break;
                case enmType.Error:
                    this.pictureBoxIcon.Image = Stop_Automatic_Windows_Updates.Properties.Resources.error2;
                    this.panelHeader.BackColor = Color.FromArgb(255, 73, 130);
                    break;
                case enmType.Info:
                    this.pictureBoxIcon.Image = Stop_Automatic_Windows_Updates.Properties.Resources.info;
                    this.panelHeader.BackColor = Color.RoyalBlue;
                    break;
                case enmType.Warning:
                    this.pictureBoxIcon.Image = Stop_Automatic_Windows_Updates.Properties.Resources.warning;
                    this.panelHeader.BackColor = Color.FromArgb(192, 0, 192);
                    break;
            }

            // The form is shown before the timer starts; it is added to activeAlerts only after
            // the sound call, so a failure in that call leaves it out of the list.
            this.Show();
            this._closeTimer = closeTimer;
            action = enmAction.start;
            // A 1 ms interval makes the first animation step follow as soon as the timer can fire.
            timer1.Interval = 1;
            timer1.Start();

            // Play sound on display
            PlayNotificationSound(alertType);

            // Add this alert to the list of active alerts
            activeAlerts.Add(this);
        }


        /// <summary>
        /// Reads the sound setting on every call, picks a file by alert type (Warning and Info
        /// share one file), and plays it on a new player. Only playback errors are caught; an
        /// exception from reading the setting propagates to showAlert.
        /// </summary>
        private void PlayNotificationSound(enmType alertType)
        {
            enablealertsounds = GetEnableAlertSounds();
            if (enablealertsounds == true)
            {
                string soundFilePath = string.Empty;
                switch (alertType)
                {
                    case enmType.Success:
                        soundFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sounds", "notification1.mp3");
                        successSoundPlayer = new WaveOutEvent();
                        break;
                    case enmType.Warning:
                        soundFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sounds", "notification2.mp3");
                        warningSoundPlayer = new WaveOutEvent();
                        break;
                    case enmType.Error:
                        soundFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sounds", "alert.mp3");
                        errorSoundPlayer = new WaveOutEvent();
                        break;
                    case enmType.Info:
                        soundFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sounds", "notification2.mp3");
                        infoSoundPlayer = new WaveOutEvent();
                        break;
                }

                // A missing sound file is skipped silently, and the alert still shows.
                if (File.Exists(soundFilePath))
                {
                    try
                    {
                        // The reader is stored in a field so that FormClosed can dispose it after
                        // playback.
                        audioFile = new AudioFileReader(soundFilePath);
                        switch (alertType)
                        {
                            case enmType.Success:
                                successSoundPlayer.Init(audioFile);
                                successSoundPlayer.Play();
                                break;
                            case enmType.Warning:
                                warningSoundPlayer.Init(audioFile);
                                warningSoundPlayer.Play();
                                break;
                            case enmType.Error:
                                errorSoundPlayer.Init(audioFile);
                                errorSoundPlayer.Play();
                                break;
                            case enmType.Info:
                                infoSoundPlayer.Init(audioFile);
                                infoSoundPlayer.Play();
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A playback failure is reported to the user and does not stop the alert
                        // from showing.
                        MessageBox.Show("Failed to play sound: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first row's enablealertsounds value. A boolean is returned as is; any other
        /// value counts as true only if its text parses to the integer 1. Example: 1 or "1" gives
        /// true, 2 or "yes" gives false. A null result, meaning no row, or a value that does not
        /// parse gives false.
        /// </summary>
        private bool GetEnableAlertSounds()
        {
            using (SQLiteConnection conn = new SQLiteConnection($"Data Source={databaseFile};Version=3;"))
            {
                conn.Open();

                string query = "SELECT enablealertsounds FROM Settings LIMIT 1;";

                using (SQLiteCommand cmd = new SQLiteCommand(query, conn))
                {
                    object result = cmd.ExecuteScalar();
                    Console.WriteLine($"Result from database enablealertsounds: {result}");

                    // A database NULL is not null here; its text is empty, it fails to parse, and
                    // the method returns false.
                    if (result != null)
                    {
                        if (result is bool)
                        {
                            bool booleanValue = (bool)result;
                            Console.WriteLine($"Boolean Value: {booleanValue}");
                            return booleanValue; // Return the boolean directly
                        }

                        if (int.TryParse(result.ToString(), out int intValue))
                        {
                            Console.WriteLine($"Parsed Integer Value: {intValue}");
                            return intValue == 1; // Return true if 1, otherwise false
                        }

                        Console.WriteLine("Failed to parse the value.");
                    }
                    else
                    {
                        Console.WriteLine("No result returned from database.");
                    }
                }
            }

            // Default: If no valid value is found, return false
            return false;
        }


        /// <summary>
        /// Skips any remaining wait and starts the fade-out at once by switching the phase and
        /// shortening the interval.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            this.timer1.Interval = 1;
            action = enmAction.close;
        }

        private void CustomAlertBox_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Setting either blur property reapplies the acrylic effect right away through EnableBlur.
        /// </summary>
        public double BlurOpacity
        {
            get => _blurOpacity;
            set
            {
                // Example: 1.4 is stored as 1 and -0.2 as 0.
                _blurOpacity = MathExtensions.Clamp(value, 0d, 1d); // Ensure valid range
                EnableBlur(); // Reapply blur
            }
        }

        public Color BlurBackgroundColor
        {
            get => _blurBackgroundColor;
            set
            {
                _blurBackgroundColor = value;
                EnableBlur();
            }
        }

        /// <summary>
        /// Only the paint-time border depends on this value, so invalidating is enough to show a
        /// change.
        /// </summary>
        public Color BorderColor
        {
            get => _borderColor;
            set
            {
                _borderColor = value;
                this.Invalidate(); // Redraw to update the border
            }
        }
        public double GetOpacity { get; internal set; }

        /// <summary>
        /// The border painter is attached once, when the form loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.Paint += CustomAlertBox_Paint;
        }

        /// <summary>
        /// Draws a one-pixel solid border around the client area in _borderColor.
        /// </summary>
        private void CustomAlertBox_Paint(object sender, PaintEventArgs e)
        {
            // Draw the border
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, _borderColor, ButtonBorderStyle.Solid);
        }
        /// <summary>
        /// Passes the pointer's screen position; TooltipManager waits before showing the tip there.
        /// </summary>
        private void pictureClose_MouseHover(object sender, EventArgs e)
        {
            Point mousePos = Cursor.Position; // Mouse position on screen
            tooltipManager.ShowTooltipWithDelay(tip, "Hide Notification", mousePos, this);
        }
        /// <summary>
        /// Releases the tooltip, the sound players, the audio reader and the private fonts; after
        /// this the form cannot be styled from pfc again.
        /// </summary>
        private void CustomAlertBox_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stop and release tooltip timer
            if (tooltipTimer != null)
            {
                tooltipTimer.Stop();
                tooltipTimer.Dispose();
                tooltipTimer = null;
            }

            // Release tooltip control (if it's a form or disposable)
            if (tip != null)
            {
                tip.Dispose();
                tip = null;
            }

            // Stop and release sound resources
            successSoundPlayer?.Stop();
            successSoundPlayer?.Dispose();

            warningSoundPlayer?.Stop();
            warningSoundPlayer?.Dispose();

            errorSoundPlayer?.Stop();
            errorSoundPlayer?.Dispose();

            infoSoundPlayer?.Stop();
            infoSoundPlayer?.Dispose();

            audioFile?.Dispose();

            // Release the alert's font
            pfc.Dispose();
        }
        /// <summary>
        /// Delays, places and hides the close-button tooltip. isTooltipVisible and the pending
        /// timer stop a second tooltip from starting while one is pending or shown.
        /// </summary>
        private class TooltipManager
        {
            private Timer tooltipTimer;
            private string currentTooltipMessage;
            private Point currentTooltipPosition;
            private bool isTooltipVisible;
            private MouseEventHandler mouseMoveHandler;

            /// <summary>
            /// Starts a 350 ms delay before showing the tooltip. While a delay is pending or a tip
            /// is visible it only updates the stored text and position, so a pending tick shows the
            /// latest values.
            /// </summary>
            public void ShowTooltipWithDelay(CustomToolTip tip, string tooltipText, Point mousePosition, Form parentForm)
            {
                if ((tooltipTimer != null && tooltipTimer.Enabled) || isTooltipVisible)
                {
                    if (currentTooltipMessage != tooltipText || currentTooltipPosition != mousePosition)
                    {
                        currentTooltipMessage = tooltipText;
                        currentTooltipPosition = mousePosition;
                    }
                    return;
                }

                currentTooltipMessage = tooltipText;
                currentTooltipPosition = mousePosition;

                tooltipTimer = new Timer { Interval = 350 };
                // The timer is disposed and cleared before showing, so the next hover can start a
                // fresh delay.
                tooltipTimer.Tick += (s, args) =>
                {
                    tooltipTimer.Stop();
                    tooltipTimer.Dispose();
                    tooltipTimer = null;

                    ShowCustomToolTip(tip, currentTooltipMessage, currentTooltipPosition, parentForm);
                };
                tooltipTimer.Start();
            }

            /// <summary>
            /// Measures the text, shifts the tip left if it would pass the screen's right edge, and
            /// shows it 15 pixels below the pointer for 3000 ms. It then watches mouse movement to
            /// hide the tip early.
            /// </summary>
            private void ShowCustomToolTip(CustomToolTip tip, string message, Point mousePosition, Form parentForm)
            {
                if (string.IsNullOrEmpty(message) || parentForm.IsDisposed)
                    return;

                try
                {
                    // Falls back to 9-point Tahoma when the tip has no font of its own.
                    Font font = tip.TooltipFont ?? new Font("Tahoma", 9);
                    Size textSize = TextRenderer.MeasureText(message, font);
                    int tooltipWidth = textSize.Width + 10;

                    int maxRightX = Screen.FromControl(parentForm).WorkingArea.Right;
                    int adjustedX = mousePosition.X;

                    // Example: right edge 1920, pointer X 1850 and width 120 overflow, so X
                    // becomes 1920 - 120 - 10 = 1790.
                    if (adjustedX + tooltipWidth > maxRightX)
                        adjustedX = maxRightX - tooltipWidth - 10;

                    Point adjustedPosition = new Point(adjustedX, mousePosition.Y + 15);
                    // tip.Show takes a position relative to the form, so the screen point is
                    // converted first.
                    Point clientPos = parentForm.PointToClient(adjustedPosition);
                    tip.Show(message, parentForm, clientPos, 3000);
                    isTooltipVisible = true;

                    // The handler is kept in a field so that the hide paths can unsubscribe
                    // exactly this delegate.
                    mouseMoveHandler = (sender, e) =>
                        HandleMouseMoveForTooltip(e.Location, mousePosition, tip, parentForm);
                    parentForm.MouseMove += mouseMoveHandler;

                    // The tooltip hides by itself after its 3000 ms
                    MouseEventHandler shownHandler = mouseMoveHandler;
                    // Clears the visible flag once the tip's 3000 ms display ends, so a later
                    // hover can show it again.
                    Timer hideTimer = new Timer { Interval = 3000 };
                    hideTimer.Tick += (sender, e) =>
                    {
                        hideTimer.Dispose();
                        // If a newer tooltip has replaced mouseMoveHandler, this older timer
                        // leaves the new tooltip's state alone.
                        if (mouseMoveHandler == shownHandler)
                        {
                            isTooltipVisible = false;
                            parentForm.MouseMove -= mouseMoveHandler;
                        }
                    };
                    hideTimer.Start();
                }
                catch { }
            }

            /// <summary>
            /// Hides the tip once the pointer has moved more than HideDistance from where it was
            /// shown. Example: a move by (3, 4) is exactly 5 and keeps it; a move by (4, 4), about
            /// 5.66, hides it.
            /// </summary>
            private void HandleMouseMoveForTooltip(Point currentLocation, Point originalPosition, CustomToolTip tip, Form parentForm)
            {
                if (isTooltipVisible &&
                    Math.Sqrt(Math.Pow(currentLocation.X - originalPosition.X, 2) + Math.Pow(currentLocation.Y - originalPosition.Y, 2)) > HideDistance)
                {
                    tip.Hide(parentForm);
                    isTooltipVisible = false;
                    parentForm.MouseMove -= mouseMoveHandler;
                }
            }

        }
        /// <summary>
        /// Clicking the alert's body, icon or title brings the main window to the foreground.
        /// </summary>
        private void lblMsg_Click(object sender, EventArgs e)
        {
            Main_Home.Instance.SetForegroundWindows();
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {
            Main_Home.Instance.SetForegroundWindows();
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            Main_Home.Instance.SetForegroundWindows();
        }

        private void pictureBoxIcon_Click(object sender, EventArgs e)
        {
            Main_Home.Instance.SetForegroundWindows();
        }

        private void lblTitle_Click(object sender, EventArgs e)
        {
            Main_Home.Instance.SetForegroundWindows();
        }

        /// <summary>
        /// Turns on acrylic blur-behind for this window by passing an accent policy, through
        /// unmanaged memory, to SetWindowCompositionAttribute.
        /// </summary>
        internal void EnableBlur()
        {
            IntPtr hwnd = this.Handle;
            if (hwnd == IntPtr.Zero)
            {
                MessageBox.Show("Window handle not yet available.");
                return;
            }

            // The top byte holds alpha from _blurOpacity and the lower three bytes hold the colour
            // in Win32 BGR order. Example: 0.95 gives alpha 242 (0xF2) and Color (153, 0, 0) gives
            // 0x000099, so the value is 0xF2000099.
            var accent = new AccentPolicy
            {
                AccentState = AccentState.ACCENT_ENABLE_ACRYLICBLURBEHIND,
                GradientColor = ((uint)(_blurOpacity * 255) << 24) | (uint)ColorTranslator.ToWin32(_blurBackgroundColor) // ABGR, as the accent takes it
            };

            int accentStructSize = Marshal.SizeOf(accent);
            // The buffer only has to live for the duration of the call, so the finally block frees
            // it even if the call throws.
            IntPtr accentPtr = Marshal.AllocHGlobal(accentStructSize);
            try
            {
                Marshal.StructureToPtr(accent, accentPtr, false);

                var data = new WindowCompositionAttributeData
                {
                    Attribute = WindowCompositionAttribute.WCA_ACCENT_POLICY,
                    SizeOfData = accentStructSize,
                    Data = accentPtr
                };

                SetWindowCompositionAttribute(hwnd, ref data);
            }
            finally
            {
                Marshal.FreeHGlobal(accentPtr);
            }
        }

    }
}
