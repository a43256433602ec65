/*
 * Keeps the program's settings in a single-row SQLite table and runs the borderless main window.
 * It creates the settings table with defaults on first run, reads that row into a Settings object,
 * and rewrites individual columns. The window part does its own hit-testing for resize edges,
 * dragging, shadows and padding, and shows a confirmation overlay when the user closes it; on
 * confirm it pushes a stopped state into the WebView2 pages before the process exits. The Update*
 * methods take settings changes, store them in form fields, and mirror them into the pages through
 * scripts. They also add or remove a Run entry under the local-machine registry.
 */
using Stop_Automatic_Windows_Update.Core;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using NAudio.Wave;
using Newtonsoft.Json;
using RJCodeAdvance.RJControls;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Stop_Automatic_Windows_Update
{
    public partial class Main_Home : Form
    {
        /// <summary>
        /// Writes the new limit into the settings table. The UPDATE has no WHERE clause, so it
        /// changes every row; InitializeDatabase only ever inserts one row.
        /// </summary>
        private void UpdateMaxRowsStatusLogInDatabase(int maxRowsStatusLog)
        {
            // The connection string names settings.db directly, so the path is resolved against
            // the process's current directory, not the databaseFile field that the existence
            // checks use.
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                SQLiteCommand command = new SQLiteCommand(@"UPDATE Settings SET maxrowsstatuslog = @MaxRowsStatusLog;", connection);
                command.Parameters.AddWithValue("@MaxRowsStatusLog", maxRowsStatusLog);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Stores the check interval in the settings row the same way as the row limit.
        /// UpdateRunningEvery applies this value as timer1's Interval.
        /// </summary>
        private void UpdateCheckUpdateRunningEverySecondsInDatabase(int checkUpdateRunningEverySeconds)
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                SQLiteCommand command = new SQLiteCommand(@"UPDATE Settings SET checkupdaterunningeveryseconds = @CheckUpdateRunningEverySeconds;", connection);
                command.Parameters.AddWithValue("@CheckUpdateRunningEverySeconds", checkUpdateRunningEverySeconds);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first settings row as a Settings object, null if SQLite throws while reading
        /// (after telling the user), or an empty Settings with default property values when the
        /// table has no rows.
        /// </summary>
        private static Settings ReadSettingsFromDatabase()
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                // The reader below reads columns by position, so this column order must match the
                // indexes 0 to 12. The securitymode and password columns exist in the table but
                // are not read here.
                SQLiteCommand command = new SQLiteCommand(@"SELECT maxrowsstatuslog, startprogramonstartup, playcongratsgifwhenupdaterunningstoped, checkupdaterunningeveryseconds, startwhenopen, autostopupdate, autodisableupdate, showflashondetect, enablealertsounds, title, scanstatusdivstyle, animatedscanpic, apptheme FROM Settings LIMIT 1;", connection);
                try
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // Only the first row is used; LIMIT 1 already keeps the result to at most
                        // one row.
                        if (reader.Read())
                        {
                            int getmaxRowsStatusLog = reader.GetInt32(0);
                            // The boolean columns hold 0 or 1 from the default insert, and
                            // GetBoolean turns them into false or true.
                            bool getstartProgramOnStartup = reader.GetBoolean(1);
                            bool getcongratsGifWhenUpdateRunningStoped = reader.GetBoolean(2);
                            int getcheckUpdateRunningEverySeconds = reader.GetInt32(3);
                            bool getstartWhenOpen = reader.GetBoolean(4);
                            bool getautoStopUpdate = reader.GetBoolean(5);
                            bool getautoDisableUpdate = reader.GetBoolean(6);
                            bool getshowFlashOnDetect = reader.GetBoolean(7);
                            bool getenableAlertSounds = reader.GetBoolean(8);
                            // GetString throws on a NULL column. The defaults give every text
                            // column a value, but a NULL written by other code would surface here
                            // as an exception.
                            string gettitle = reader.GetString(9);
                            string getscanStatusDivStyle = reader.GetString(10);
                            string getanimatedScanPic = reader.GetString(11);
                            string getappTheme = reader.GetString(12);

                            return new Settings
                            {
                                MaxRowsStatusLog = getmaxRowsStatusLog,
                                StartProgramOnStartup = getstartProgramOnStartup,
                                PlayCongratsGifWhenUpdateRunningStoped = getcongratsGifWhenUpdateRunningStoped,
                                CheckUpdateRunningEverySeconds = getcheckUpdateRunningEverySeconds,
                                StartWhenOpen = getstartWhenOpen,
                                AutoStopUpdate = getautoStopUpdate,
                                AutoDisableUpdate = getautoDisableUpdate,
                                ShowFlashOnDetect = getshowFlashOnDetect,
                                EnableAlertSounds = getenableAlertSounds,
                                Title = gettitle,
                                scanStatusDivStyle = getscanStatusDivStyle,
                                animatedScanPic = getanimatedScanPic,
                                appTheme = getappTheme,

                            };
                        }
                    }
                }
                catch (SQLiteException ex)
                {
                    // عرض الخطأ في صندوق الرسائل
                    ShowMessage("Database Error", $"An error occurred while reading settings from the database: {ex.Message}\r\n\r\nPlease try to open program again", "Error", "none", "OK");
                    // Null tells the caller that reading failed, unlike the empty Settings
                    // returned when no row was found.
                    return null;
                }
            }

            // Reached only when the query succeeded but returned no row.
            return new Settings { };
        }

        /// <summary>
        /// Removes the settings file if it is present. Failures, such as a file still locked by
        /// another process, are only written to the console and never rethrown, so callers cannot
        /// tell whether the delete worked.
        /// </summary>
        private void DeleteDatabaseFile()
        {
            if (File.Exists(databaseFile))
            {
                try
                {
                    // تأكد من إغلاق جميع الاتصالات قبل الحذف
                    SQLiteConnection.ClearAllPools();
                    File.Delete(databaseFile);
                    Console.WriteLine("Database file settings.db deleted successfully.");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error deleting database file settings.db: {ex.Message}");
                }
            }
            else
            {
                Console.WriteLine("Database file settings.db does not exist.");
            }
        }


        /// <summary>
        /// Creates the database only when the file is missing. An existing file is not checked for
        /// the table or a row, so schema and defaults are written once, on first creation.
        /// </summary>
        private void InitializeDatabase()
        {
            if (!File.Exists(databaseFile))
            {
                SQLiteConnection.CreateFile(databaseFile);

                using (SQLiteConnection connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    connection.Open();

                    // The table has fifteen columns. ReadSettingsFromDatabase reads the first
                    // thirteen, and the INSERT below fills all fifteen.
                    SQLiteCommand createTableCommand = new SQLiteCommand(@"
                    CREATE TABLE Settings (
                        maxrowsstatuslog INTEGER,
                        startprogramonstartup BOOLEAN,
                        playcongratsgifwhenupdaterunningstoped BOOLEAN,
                        checkupdaterunningeveryseconds INTEGER,
                        startwhenopen BOOLEAN,
                        autostopupdate BOOLEAN,
                        autodisableupdate BOOLEAN,
                        showflashondetect BOOLEAN,
                        enablealertsounds BOOLEAN,
                        title TEXT,
                        scanstatusdivstyle TEXT,
                        animatedscanpic TEXT,
                        apptheme TEXT,
                        securitymode BOOLEAN,
                        password TEXT
                    );", connection);
                     createTableCommand.ExecuteNonQuery();   

                     // إدخال بيانات افتراضية في الحالة المستخدمة
                     SQLiteCommand setDefaultSettings = new SQLiteCommand(@"
                    INSERT INTO Settings (maxrowsstatuslog, startprogramonstartup, playcongratsgifwhenupdaterunningstoped, checkupdaterunningeveryseconds, startwhenopen, autostopupdate, autodisableupdate, showflashondetect, enablealertsounds, title, scanstatusdivstyle, animatedscanpic, apptheme, securitymode, password)
                    VALUES (150, 1, 1, 1000, 0, 1, 0, 1, 1, 'Default Title', 'checkrunninglower', 'animfiles', 'lite', 0, '');", connection);
 
                    // Inserts the single row every later UPDATE and SELECT relies on: 150 log
                    // rows, a check interval of 1000, start on startup and auto stop on, auto
                    // disable off, the lite theme and security mode off.
                    setDefaultSettings.ExecuteNonQuery();
                }
            }

        }

        /// <summary>
        /// Draws a size grip in the 16 by 16 square at the bottom-right corner of the client area
        /// after the normal painting. It uses the form's BackColor, so the grip follows theme
        /// colour changes on the next repaint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Define the control box rectangle
            Rectangle controlBox = new Rectangle(ClientSize.Width - 16, ClientSize.Height - 16, 16, 16);

            // Draw the size grip in the bottom right corner
            ControlPaint.DrawSizeGrip(e.Graphics, BackColor, controlBox);

            // Define the bottom border rectangle
            Rectangle controlBox2 = new Rectangle(0, 0, ClientSize.Width, 16);

        }

        /// <summary>
        /// Gives the borderless window its resize edges, keeps the standard frame from being drawn,
        /// and remembers the size around minimise and restore.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // 0x0084 is the Win32 hit-test message. The default handler runs first, and its answer
            // is changed only when it reported the client area (1) while the window is in its
            // normal state.
            if (m.Msg == 0x0084)
            {
                base.WndProc(ref m);

                if (WindowState == FormWindowState.Normal && (int)m.Result == 0x1)
                {
                    // LParam packs the screen cursor position: the low word is X and the high word
                    // is Y, and this Point constructor splits them the same way.
                    var cursor = new Point(m.LParam.ToInt32());

                    var point = this.PointToClient(cursor);

                    // The client point is tested against the form's outer Size. Above the top edge
                    // the result is 13 at or left of the left edge, 14 at or right of the right
                    // edge, and 12 between. These are the codes Windows uses to start a resize
                    // from that corner or edge.
                    if (point.Y <= 0)
                    {
                        if (point.X <= 0)
                            m.Result = (IntPtr)13;
                        else
                        if (point.X >= this.Size.Width)
                            m.Result = (IntPtr)14;
                        else
                            m.Result = (IntPtr)12;
                    }
                    else
                    if (point.Y <= this.Size.Height)
                    {
                        // Inside the vertical range, 10 marks the left edge and 11 marks X beyond
                        // Width. A point in between keeps the client-area result, so normal clicks
                        // still reach the form.
                        if (point.X <= 0)
                            m.Result = (IntPtr)10;
                        else
                        if (point.X > this.Width)
                            m.Result = (IntPtr)11;
                    }
                    else
                    {
                        // Below the bottom, the result is 16 at the left, 15 along the bottom and
                        // 17 at the right corner.
                        if (point.X <= 0)
                            m.Result = (IntPtr)16;
                        else
                        if (point.X < this.Size.Width)
                            m.Result = (IntPtr)15;
                        else
                            m.Result = (IntPtr)17;
                    }
                }
                // Returning here skips the base.WndProc call at the end, which would otherwise
                // process the hit-test message a second time.
                return;
            }
            // Ignore WM_NCCALCSIZE to remove the standard non-client area
            else if (m.Msg == 0x0083)
            {
                return;
            }
            // The low four bits of the system-command parameter are used by Windows itself, so the
            // value is masked with 0xFFF0 before it is compared with the command constants.
            if (m.Msg == WM_SYSCOMMAND)
            {
                if ((m.WParam.ToInt32() & 0xFFF0) == SC_MINIMIZE)
                {
                    // Saved before minimising so the restore branch can apply it. The saved value
                    // is the client size, and restore assigns it to the whole window Size.
                    formSize = this.ClientSize;
                }

                if ((m.WParam.ToInt32() & 0xFFF0) == SC_RESTORE)
                {
                    this.Size = this.formSize;
                }
            }

            base.WndProc(ref m);
        }
        /// <summary>
        /// Any window resize closes an open custom menu, whose screen position was fixed when it
        /// opened.
        /// </summary>
        private void Home_Resize(object sender, EventArgs e)
        {
            CloseDetectOpenedCustomizedMenuStrip();
        }
        /// <summary>
        /// Records position and size in lx, ly, sw and sh, then sets shadow and padding for the
        /// current state. Minimized changes nothing.
        /// </summary>
        private void AdjustForm()
        {
            lx = this.Location.X;
            ly = this.Location.Y;
            sw = this.Size.Width;
            sh = this.Size.Height;


            switch (this.WindowState)
            {
                case FormWindowState.Maximized:
                    // Maximised windows get DropShadow argument 0 and the max border padding;
                    // normal windows get argument 1 below.
                    new Core.DropShadow().ApplyShadows(this, 0);

                    this.Padding = new Padding(maxBorderSizeLeft, maxBorderSizeTop, maxBorderSizeRight, maxBorderSizeBottom);

                    break;
                case FormWindowState.Normal:
                    new Core.DropShadow().ApplyShadows(this, 1);

                    // Padding is reassigned only when Top differs from the normal value, so
                    // repeated calls in the normal state do not reset the padding and relayout the
                    // form each time.
                    if (this.Padding.Top != minBorderSizeTop)
                        this.Padding = new Padding(minBorderSizeLeft, minBorderSizeTop, minBorderSizeRight, minBorderSizeBottom);

                    break;
                case FormWindowState.Minimized:
                    break;
            }
        }
        private void BtnMinimize_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }  
 
        /// <summary>
        /// Returns c followed by all its descendants, depth first with each parent before its
        /// children. The sequence is lazy, so the tree is walked only while it is enumerated.
        /// </summary>
        public IEnumerable<Control> GetControls(Control c)
        {
            return new[] { c }.Concat(c.Controls.OfType<Control>().SelectMany(x => GetControls(x)));
        }

        private void button6_Click(object sender, EventArgs e)
        {
            waitForm.Show(this);
            string[] arry = new string[700];
            for (int i = 0; i < 700; i++)
            {
                arry[i] = i.ToString();
            }
            foreach (var item in arry)
            {
            }
            waitForm.Close();
        }


        private void Home_ResizeEnd(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Asks for confirmation through a modal overlay placed over the area below the header. A
        /// restart passes straight through with no prompt.
        /// </summary>
        private void Main_Home_FormClosing(object sender, FormClosingEventArgs e)
        {
            buttonFalse.Focus();

            if (isRestarting)
            {
                return;
            }

            // The extra pixel on Y lines the overlay up with the client area when the window is in
            // the normal state.
            int getY = Location.Y + 1;
            int getX = Location.X;
            int getWidth = Size.Width;
            int getHeight = Size.Height;

            int width = Screen.PrimaryScreen.WorkingArea.Width;
            int height = Screen.PrimaryScreen.WorkingArea.Height;

            // MessageBackground reads the bounds, title and messages set below when it is shown,
            // so they must be set before ShowDialog.
            MessageBackground bkc = new MessageBackground();
            Rectangle windowRect = this.RectangleToScreen(this.ClientRectangle);


            bkc.GetType = "NotTimer";
            bkc.GetOpacity = 0.75;

            int fixY = 1;
            int getBorder = minBorderSizeTop + minBorderSizeBottom;
            // Caption is the gap from the window top to the client top, minus fixY, plus the
            // header height. For example, with Top 100, client top 101 and a header 40 high,
            // caption is 101 - 100 - 1 + 40 = 40. With a Location.Y of 100 and a top border of 2,
            // the overlay Y is 101 + 40 + 2 = 143.
            int caption = (windowRect.Top - this.Top - fixY) + webViewTopHeader.Height;
            bkc.GetY = getY + caption + minBorderSizeTop;
            bkc.GetX = getX + minBorderSizeLeft;
            bkc.GetWidth = getWidth - (minBorderSizeLeft + minBorderSizeRight);
            // The height removes the caption, both vertical borders and 3 more pixels. For
            // example, with a height of 600, caption 40 and borders 2 + 2, the overlay is 600 - 40
            // - 4 - 3 = 553 pixels high.
            bkc.GetHeight = getHeight - caption - getBorder - 3;

            bkc.LoaderTitle = "Verification Message";
            string[] loaderMessage = { "Do you want to close the program?", "Warning", "YesNo" };
            bkc.LoaderMessages = loaderMessage;
            bkc.ShowDialog(this);
            // Any answer other than "Yes", including closing the overlay another way, cancels the
            // close.
            if (bkc.SendData() == "Yes")
            {
                ClosingAll(); // استدعاء الدالة لإغلاق العمليات هنا    
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// When a check is running, stops both timers and puts the header and bottom-button pages
        /// into the stopped look. When nothing is running it does nothing.
        /// </summary>
        private void ClosingAll()
        {
            if (isRunning)
            {
                // ايقاف عملية التتبع في حال كانت فعالة عند اغلاق واجهة البرنامج
                isRunning = false;
                // Clearing isRunning before the timers stop means a tick that is already queued
                // sees the check as stopped.
                timer1.Stop();
                this.timer.Stop();

                if (webViewHeader != null && webViewHeader.CoreWebView2 != null)
                {

                    #region Javascript process
                    // Each script removes the running classes before adding the stopped ones, so
                    // the status badge does not hold both colour sets at once. The scripts are not
                    // awaited.
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.remove('text-gray-900');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.remove('bg-primary-1300');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.remove('dark:bg-primary-1300');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.add('text-white');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.add('bg-[#FF4982]');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.add('dark:bg-primary-500');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattemptsnumber').classList.remove('text-[#0D3A5E]');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattempts').classList.remove('text-[#0D3A5E]');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattemptsnumber').classList.add('text-white');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattempts').classList.add('text-white');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattempts').textContent = 'Check Stopped';");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanimage').src = 'img/stop-sign-push-hand.png';");
                }

                if (webViewBottomButtons != null && webViewBottomButtons.CoreWebView2 != null)
                {
                    // Resets the start/resume button to its stopped label and colours. This runs
                    // only if that page's WebView2 core is ready.
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').textContent = 'Check Stopped';");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.remove('bg-primary-400');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.remove('hover:bg-primary-500');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.remove('active:bg-red-600');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.add('dark:bg-purple-800');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.add('dark:hover:bg-purple-700');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.add('bg-primary-300');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.add('hover:bg-primary-000');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.add('dark:active:bg-purple-600');");
                    #endregion
                }
            }
        }

        /// <summary>
        /// Runs after a confirmed close. It shows a timed closing overlay and then ends the process
        /// with exit code 0, which also ends any other forms and threads that are still running.
        /// </summary>
        private void Main_Home_FormClosed(object sender, FormClosedEventArgs e)
        {
            buttonFalse.Focus();
            if (isRestarting)
            {
                return;
            }

            int getY = Location.Y + 1;
            int getX = Location.X;
            int getWidth = Size.Width;
            int getHeight = Size.Height;

            int width = Screen.PrimaryScreen.WorkingArea.Width;
            int height = Screen.PrimaryScreen.WorkingArea.Height;

            MessageBackground bkc = new MessageBackground();
            Rectangle windowRect = this.RectangleToScreen(this.ClientRectangle);

            // "Timer" is the overlay type used here; the confirmation prompt uses "NotTimer".
            bkc.GetType = "Timer";
            bkc.GetOpacity = 0.75;

            // Maximised windows have no side borders to skip, so X and width are used as they are.
            // The height drops the header, a fixed 17 and 3 more pixels.
            if (WindowState == FormWindowState.Maximized)
            {
                int fixY = 0;
                int fullWindow = 17;
                int caption = (windowRect.Top - this.Top - fixY) + webViewTopHeader.Height;
                bkc.GetY = getY + caption + maxBorderSizeTop;
                bkc.GetX = getX;
                bkc.GetWidth = getWidth;
                bkc.GetHeight = getHeight - (webViewTopHeader.Height + fullWindow) - 3;
            }
            else
            {

                int fixY = 1;
                int getBorder = minBorderSizeTop + minBorderSizeBottom;
                int caption = (windowRect.Top - this.Top - fixY) + webViewTopHeader.Height;
                bkc.GetY = getY + caption + minBorderSizeTop;
                bkc.GetX = getX + minBorderSizeLeft;
                bkc.GetWidth = getWidth - (minBorderSizeLeft + minBorderSizeRight);
                bkc.GetHeight = getHeight - caption - getBorder - 3;
            }

            bkc.LoaderTitle = "Closing Program";
            string[] loaderMessage = { "The program is being prepared to close...", "Please wait a moment...", "Saving program settings..." };
            bkc.LoaderMessages = loaderMessage;
            bkc.ShowDialog();
            // Exit runs only after ShowDialog returns, so the closing overlay finishes before the
            // process ends.
            System.Environment.Exit(0);
        }

        private async void hideFormAsync(Form frm)
        {
            await Task.Delay(500);
        }
        private void button2_Click(object sender, EventArgs e)
        {
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Builds a string of the given length from 36 lowercase letters and digits. Next(0, 36)
        /// never returns 36, so every index is valid, and a length of zero gives an empty string.
        /// </summary>
        private string RandomString(int length)
        {

            const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                // All calls share the form's rand instance, so the strings come from one random
                // sequence.
                char randomChar = chars[rand.Next(0, chars.Length)];
                result.Append(randomChar);
            }

            return result.ToString();
        }
        /// <summary>
        /// Subscribes DrawTopMovable to Paint and forces a repaint. Each click adds another
        /// subscription, so after three clicks the handler runs three times on every paint.
        /// </summary>
        private void button10_Click(object sender, EventArgs e)
        {
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DrawTopMovable);
            this.Invalidate(); // <-- Forces repaint
        }

        /// <summary>
        /// Counter read by timer2_Tick, which lowers it by one on each tick.
        /// </summary>
        public int timeLeft2 { get; set; }

        /// <summary>
        /// Counts timeLeft2 down one per tick. When it reaches zero or below, it stops the timer,
        /// shows the goodbye message modally and then hides the form.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            if (timeLeft2 > 0)
            {
                timeLeft2 -= 1;
            }
            else
            {
                this.timer2.Stop();
                // The using block disposes the message box once the modal dialog returns.
                using (MsgBox msg = new MsgBox("..تم تسجيل الخروج \n ...❤رحم الله❤ والدينا❤ ووالديكم \n\n .نتمنى لك وقتاً طيباً\n\n\n", "رسالة النظام", MessageBoxButtons.OK, MessageBoxIcon.None, "thank.png"))
                {
                    msg.ShowDialog(this);
                }
                this.Hide();
            }
        }

        /// <summary>
        /// Shows a LoadingBlur overlay with opacity 0.93 over the area below the header. Its bounds
        /// are worked out the same way as the closing overlay.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {

            int getY = Location.Y + 1;
            int getX = Location.X;
            int getWidth = Size.Width;
            int getHeight = Size.Height;

            int width = Screen.PrimaryScreen.WorkingArea.Width;
            int height = Screen.PrimaryScreen.WorkingArea.Height;

            LoadingBlur bkc = new LoadingBlur(this);
            Rectangle windowRect = this.RectangleToScreen(this.ClientRectangle);

            bkc.GetType = "Timer";
            bkc.GetOpacity = 0.93;

            if (WindowState == FormWindowState.Maximized)
            {
                int fixY = 0;
                int fullWindow = 17;
                int caption = (windowRect.Top - this.Top - fixY) + webViewTopHeader.Height;
                bkc.GetY = getY + caption + maxBorderSizeTop;
                bkc.GetX = getX;
                bkc.GetWidth = getWidth;
                bkc.GetHeight = getHeight - (webViewTopHeader.Height + fullWindow) - 3;
            }
            else
            {

                int fixY = 1;
                int getBorder = minBorderSizeTop + minBorderSizeBottom;
                int caption = (windowRect.Top - this.Top - fixY) + webViewTopHeader.Height;
                bkc.GetY = getY + caption + minBorderSizeTop;
                bkc.GetX = getX + minBorderSizeLeft;
                bkc.GetWidth = getWidth - (minBorderSizeLeft + minBorderSizeRight);
                bkc.GetHeight = getHeight - caption - getBorder - 3;
            }

            bkc.LoaderTitle = "Toggling theme...";
            string[] loaderMessage = { "The program is being prepared to close...", "Please wait a moment...", "Saving program settings..." };
            bkc.LoaderMessages = loaderMessage;

            bkc.ShowDialog();


        }
        private void button3_Click(object sender, EventArgs e)
        {
            // The theme request is passed as one string, "false, lite", and how it is read depends
            // on newThemeAsync.
            newThemeAsync("false, lite");
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            CustomAlert(5000, "Error", "Error Alert", CustomAlertBox.enmType.Error, "myTest1");
        }

        /// <summary>
        /// Each call creates a new alert form, so alerts can stack. Opacity is fixed at 0.93, and
        /// closeTimer, type and flag go straight to showAlert.
        /// </summary>
        public void CustomAlert(int closeTimer, string title, string msg, CustomAlertBox.enmType type, string flag)
        {
            var frm = new CustomAlertBox();
            frm.showAlert(closeTimer, title, msg, 0.93, type, flag);


        }

        private void webViewTopHeader_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Toggles the custom menu. If a form named CustomizedMenuStrip is open it is closed;
        /// otherwise the menu opens just below the button that raised the event.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {

            Button b = sender as Button;
            if (Application.OpenForms["CustomizedMenuStrip"] != null)
            {
                CloseDetectOpenedCustomizedMenuStrip();
                return;
            }
            customizedMenu.Height = b.Height;
            // b.Location is in the button's parent coordinates but is converted from this form's
            // client coordinates. The menu lines up under the button when the form itself is the
            // button's parent.
            customizedMenu.Location = this.PointToScreen(new Point(b.Location.X, b.Location.Y + b.Size.Height));
            customizedMenu.TopMost = true;

            customizedMenu.Show();
        }

        /// <summary>
        /// Runs ckl() in both list pages, then closes any open form named CustomizedMenuStrip. Many
        /// window events call it, so it must be harmless when no menu is open.
        /// </summary>
        public void CloseDetectOpenedCustomizedMenuStrip()
        {
            // The script runs only when both list pages are ready. If either is missing, neither
            // page gets it, and the menu close below still happens.
            if (webViewListViewAll?.CoreWebView2 != null && webViewListViewDetect?.CoreWebView2 != null)
            {
                webViewListViewAll.CoreWebView2.ExecuteScriptAsync("ckl()");
                webViewListViewDetect.CoreWebView2.ExecuteScriptAsync("ckl()");
            }
            else
            {
                Console.WriteLine("webViewListViewAll or webViewListViewDetect or CoreWebView2 is not initialized.");
            }

            FormCollection fc = Application.OpenForms;

            bool isOpen = false;
            System.Windows.Forms.Form ffrm = new System.Windows.Forms.Form();
            // The form is closed after the loop, not inside it. Closing removes it from
            // Application.OpenForms, which would break the enumeration in progress. If several
            // forms share the name, the last one found is closed.
            foreach (Form frm in fc)
            {
                //iterate through
                if (frm.Name == "CustomizedMenuStrip")
                {
                    ffrm = frm;
                    isOpen = true;
                }

            }
            // When no menu is found, the placeholder Form created above is never shown or closed.
            if (isOpen)
            {

                ffrm.Close();
            }
        }

        private void Main_Home_Click(object sender, EventArgs e)
        {
            CloseDetectOpenedCustomizedMenuStrip();
        }

        private void Main_Home_DoubleClick(object sender, EventArgs e)
        {
            CloseDetectOpenedCustomizedMenuStrip();
        }

        private void webViewHeader_MouseDown(object sender, MouseEventArgs e)
        {
            CloseDetectOpenedCustomizedMenuStrip();
        }

        private void Main_Home_MaximumSizeChanged(object sender, EventArgs e)
        {
            CloseDetectOpenedCustomizedMenuStrip();
        }

        private void Main_Home_MinimumSizeChanged(object sender, EventArgs e)
        {
            CloseDetectOpenedCustomizedMenuStrip();
        }

        private void Main_Home_MaximizedBoundsChanged(object sender, EventArgs e)
        {
            CloseDetectOpenedCustomizedMenuStrip();
        }

        /// <summary>
        /// A left press on the form body starts a window drag after closing any menu.
        /// </summary>
        private void Main_Home_MouseDown(object sender, MouseEventArgs e)
        {
            CloseDetectOpenedCustomizedMenuStrip();

            // Clicks <= 1 keeps double clicks from starting a second drag.
            if (e.Button == MouseButtons.Left && e.Clicks <= 1)
            {
                MoveForm.ReleaseCapture();
                // Releasing the mouse capture and then sending a left-button-down on the caption
                // makes Windows treat this press as a title-bar drag and move the window.
                MoveForm.SendMessage(this.Handle, MoveForm.WM_NCLBUTTONDOWN, MoveForm.HT_CAPTION, 0);
            }

        }

        /// <summary>
        /// Opens the add-user page modally in a Page_Background overlay over the area below the
        /// header, with opacity 0.55.
        /// </summary>
        private void toolStripMenuAddUser_Click(object sender, EventArgs e)
        {
            buttonFalse.Focus();

            int getY = Location.Y + 1;
            int getX = Location.X;
            int getWidth = Size.Width;
            // Four pixels are taken off the height before the overlay is sized. Unlike the other
            // overlays, fixY is 0 in both window states here.
            int getHeight = Size.Height - 4;

            int width = Screen.PrimaryScreen.WorkingArea.Width;
            int height = Screen.PrimaryScreen.WorkingArea.Height;

            Page_Background bkc = new Page_Background();
            Rectangle windowRect = this.RectangleToScreen(this.ClientRectangle);


            // The overlay receives the page to show as the string "User_mgt.AddUser()".
            bkc.GetPage = "User_mgt.AddUser()";
            bkc.GetOpacity = 0.55;
            if (WindowState == FormWindowState.Maximized)
            {
                int fixY = 0;
                int fullWindow = 17;
                int caption = (windowRect.Top - this.Top - fixY) + webViewTopHeader.Height;
                bkc.GetY = getY + caption + maxBorderSizeTop;
                bkc.GetX = getX;
                bkc.GetWidth = getWidth;
                bkc.GetHeight = getHeight - (webViewTopHeader.Height + fullWindow) - 3;
            }
            else
            {
                int fixY = 0;
                int getBorder = minBorderSizeTop + minBorderSizeBottom;
                int caption = (windowRect.Top - this.Top - fixY) + webViewTopHeader.Height;
                bkc.GetY = getY + caption + minBorderSizeTop;
                bkc.GetX = getX + minBorderSizeLeft;
                bkc.GetWidth = getWidth - (minBorderSizeLeft + minBorderSizeRight);
                bkc.GetHeight = getHeight - caption - getBorder - 3;
            }
            bkc.ShowDialog(this);
            bkc.SendData();
        }

        /// <summary>
        /// Puts the eight page views into the webViews dictionary and then disposes and removes
        /// every entry. Entries that were already in the dictionary are disposed as well.
        /// </summary>
        internal void HideAllControls()
        {
            webViews["webViewPage1"] = webViewBackBack;
            webViews["webViewPage2"] = webViewBackFirst;
            webViews["webViewPage3"] = webViewHeader;
            webViews["webViewPage4"] = webViewTopHeader;
            webViews["webViewPage5"] = webViewBottomButtons;
            webViews["webViewPage6"] = webViewTopHeaderButtons;
            webViews["webViewPage7"] = webViewListViewDetect;
            webViews["webViewPage8"] = webViewListViewAll;

            ReleaseCapture();

            // The loop walks a copy of the keys, because removing from a Dictionary while
            // enumerating its own Keys throws.
            foreach (var webViewKey in new List<string>(webViews.Keys))
            {
                if (webViews.TryGetValue(webViewKey, out var webView))
                {
                    webView.Dispose();
                    webViews.Remove(webViewKey);
                    // Setting the loop variable to null only clears the local copy; the views are
                    // released by the Dispose and Remove above.
                    webView = null;
                }
            }

        }

        /// <summary>
        /// Shows the auto-disable checkbox state in the bottom-buttons page and switches which of
        /// the two wrapper divs is hidden.
        /// </summary>
        internal void UpdateAutoDisableUpdates(bool @checked)
        {
            // The bool is lowercased to the JavaScript literal true or false. Script errors are
            // posted back to the host as an "error:"-prefixed message.
            string jsCode = $@"
                try {{
                    //alert('Hello from C# autodisableupdate: ' + {@checked.ToString().ToLower()});
                    if ({@checked.ToString().ToLower()}) {{
                        //alert('Hello from C# autodisableupdate: ' + {@checked.ToString().ToLower()});
                        document.getElementById('autodisableupdatecheckbox').checked = {@checked.ToString().ToLower()};
                        document.getElementById('autodisableupdatecheckboxDiv2').classList.add('hidden');
                        document.getElementById('autodisableupdatecheckboxDiv').classList.remove('hidden');
                    }} else {{
                        document.getElementById('autodisableupdatecheckbox').checked = {@checked.ToString().ToLower()};
                        document.getElementById('autodisableupdatecheckboxDiv').classList.add('hidden');
                        document.getElementById('autodisableupdatecheckboxDiv2').classList.remove('hidden');
                    }}
                }} catch (error) {{
                    console.error('There was an error setting the checkbox state.: ', error);
		            window.chrome.webview.postMessage('error:' + error.message); // إرسال الخطأ إلى C#
                }}";
            try
            {
                // If the page is not ready, the change is only logged; the page is not updated
                // later.
                if (webViewBottomButtons?.CoreWebView2 != null)
                {
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync(jsCode); ;
                }
                else
                {
                    Console.WriteLine("webViewBottomButtons or CoreWebView2 is not initialized.");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores the new interval and applies it to timer1. The timer is stopped first and
        /// restarted only while a check is running, so a stopped check stays stopped.
        /// </summary>
        internal void UpdateRunningEvery(int newInterval)
        {
            // Update the interval
            checkAfterSec = newInterval;

            if (timer1 != null)
            {
                // Stop the timer if it's running
                timer1.Stop();

                // Set the new interval
                timer1.Interval = newInterval;

                // Restart the timer if the check is running
                if (isRunning)
                {
                    timer1.Start();
                }
            }
        }
        /// <summary>
        /// Only updates the in-memory limit. The database copy is written separately by
        /// UpdateMaxRowsStatusLogInDatabase.
        /// </summary>
        internal void UpdateMaxRowsStatusLog(int maxRows)
        {
            maxRowsStatusLog = maxRows;
        }

        /// <summary>
        /// Stores the style name and passes it to the page function doIt. The name is placed inside
        /// single quotes in the script, so it must not contain a single quote.
        /// </summary>
        internal void UpdateCheckRunningStatus(string scanstatusdivstyle)
        {
            scanStatusDivStyle = scanstatusdivstyle;

            if (webViewHeader?.CoreWebView2 != null)
            {
                webViewHeader.CoreWebView2.ExecuteScriptAsync("doIt('" + scanstatusdivstyle + "')");
            }
            else
            {
                Console.WriteLine("webViewHeader or CoreWebView2 is not initialized.");
            }
        }

        /// <summary>
        /// Always stores the animation name. The shown image is swapped to img/&lt;name&gt;.gif
        /// only while a check is running.
        /// </summary>
        internal void UpdateScanAnimationType(string scananimationtype)
        {
            animatedScanPic = scananimationtype;
            if (isRunning)
            {
                if (webViewHeader?.CoreWebView2 != null)
                {
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanimage').src = 'img/" + animatedScanPic + ".gif';");
                }
                else
                {
                    Console.WriteLine("webViewHeader or CoreWebView2 is not initialized.");
                }
            }
            Console.WriteLine("UpdateScanAnimationType : " + scananimationtype);
        }

        /// <summary>
        /// bool.ToString().ToLower() only yields "true" or "false", so exactly one branch runs on
        /// every call.
        /// </summary>
        internal void UpdateStartProgramOnStartup(bool @checked)
        {
            string isChecked = @checked.ToString().ToLower();

            if (isChecked == "true")
            {
                // استدعاء دالة لإضافة البرنامج إلى التشغيل
                AddToStartup();
            }
            else if (isChecked == "false")
            {
                // استدعاء دالة لإزالة البرنامج من التشغيل
                RemoveFromStartup();
            }
        }

        /// <summary>
        /// Writes this executable's path under APP_NAME in the startup key. The key is under
        /// HKEY_LOCAL_MACHINE, so opening it for writing needs administrator rights, and any
        /// failure is only logged.
        /// </summary>
        private void AddToStartup()
        {
            try
            {
                using (RegistryKey key = GetRegistryKey(true))
                {
                    if (key != null)
                    {
                        // The existing entry is checked through a second, read-only key opened by
                        // IsAddedToStartup. An entry already present is left as it is, even if it
                        // points to another path.
                        if (IsAddedToStartup())
                        {
                            // اعرض رسالة خطأ أو تحذير إذا كان البرنامج مضافًا بالفعل
                            Console.WriteLine("The program is already added to startup.");
                            return; // خروج من الدالة إذا كان مضافًا بالفعل
                        }

                        // إضافة البرنامج إلى التشغيل
                        key.SetValue(APP_NAME, Application.ExecutablePath);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error adding to startup: {ex.Message}");
            }
        }

        /// <summary>
        /// Deletes the APP_NAME value if it is present. A missing entry is logged and not treated
        /// as an error.
        /// </summary>
        private void RemoveFromStartup()
        {
            try
            {
                using (RegistryKey key = GetRegistryKey(true))
                {
                    if (key != null)
                    {
                        // If the value was already gone, the method returns early, so the success
                        // message appears only when a value was actually removed.
                        if (!IsAddedToStartup())
                        {
                            // اعرض رسالة خطأ أو تحذير إذا كان البرنامج غير موجود في قائمة التشغيل بالفعل
                            Console.WriteLine("The program is not in the startup list.");
                            return; // خروج من الدالة إذا كان غير موجود بالفعل
                        }

                        // إزالة البرنامج من التشغيل
                        key.DeleteValue(APP_NAME, false);
                        Console.WriteLine("Program removed from startup successfully.");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error removing from startup: {ex.Message}");
            }
        }

        /// <summary>
        /// Reports whether APP_NAME has a value under the startup key. A missing key or any error
        /// gives false.
        /// </summary>
        private bool IsAddedToStartup()
        {
            try
            {
                using (RegistryKey key = GetRegistryKey(false))
                {
                    if (key != null)
                    {
                        return key.GetValue(APP_NAME) != null;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error checking startup status: {ex.Message}");
            }

            return false;
        }

        /// <summary>
        /// A 32-bit process on a 64-bit Windows uses REGISTRY_KEY_32_BIT; every other case uses
        /// REGISTRY_KEY_64_BIT. OpenSubKey returns null when the key does not exist, and each
        /// caller checks for that.
        /// </summary>
        private RegistryKey GetRegistryKey(bool writable)
        {
            string regKey = Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess ? REGISTRY_KEY_32_BIT : REGISTRY_KEY_64_BIT;
            return Registry.LocalMachine.OpenSubKey(regKey, writable);
        }
    }
}
