/*
 * Main window of the program, holding the shared state for checks, settings, layout, overlays and
 * tooltips. On load it calls InitializeDatabase and GetInitSettings, copies the stored settings
 * over the field defaults, and sets the background from the theme. It then creates a controller
 * for the Windows Update service (wuauserv) and sets up the form, the web views, the splash view
 * and page loading, in that order. Elapsed check time is the sum of finished active periods plus
 * the open one, and each timer tick pushes it into the header page by script. Security mode and
 * password are read from the first Settings row, each on its own connection, and any failure reads
 * as false.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;

namespace Stop_Automatic_Windows_Update
{
    public partial class Main_Home : Form
    {
        #region Variabls
        /// <summary>
        /// Set by every constructor call, so it refers to the most recently built window and is
        /// null before the first.
        /// </summary>
        public static Main_Home Instance { get; private set; }

        // the real addresses go here
        private const string programWebSite = "https://example.com/stop-automatic-windows-update";
        private const string developerPage = "https://example.com/stop-automatic-windows-update/developer";

        private const string databaseFile = "settings.db";
        private const string APP_NAME = "Stop Automatic Windows Update";
        private const string REGISTRY_KEY_64_BIT = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// The WOW6432Node path is the 32-bit registry view of the same Run key.
        /// </summary>
        private const string REGISTRY_KEY_32_BIT = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// Win32 values: the WM_SYSCOMMAND message id and its SC_MINIMIZE and SC_RESTORE command
        /// codes.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_MINIMIZE = 0xF020;
        private const int SC_RESTORE = 0xF120;
        private const int MAX_FLASHES = 100;

        // restart after this many checks, with a warning warningSeconds before
        private int restartThreshold = 10000;
        private int warningSeconds = 30;
        private readonly string restartReason;

        /// <summary>
        /// Resolved against the program folder, not the working directory, so the paths do not
        /// change with the current directory.
        /// </summary>
        private static readonly string pagesPath = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, @"webp/public"));
        private static readonly string splashScreenUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, @"webp/public/splash.html"));
        private static readonly string webViewSplashScreenUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, @"webp/public/splash.js"));
        /// <summary>
        /// Pairs each HTML page file with the name of the WebView2 that shows it and a readable
        /// label.
        /// </summary>
        private readonly List<PageStatus> pages = new List<PageStatus>
        {
            new PageStatus { PageName = "mainbackback.html", WebViewName = "webViewPage1", FakeName = "Background" },
            new PageStatus { PageName = "mainlistall.html", WebViewName = "webViewPage2", FakeName = "Status Log" },
            new PageStatus { PageName = "mainheader.html", WebViewName = "webViewPage3", FakeName = "Header" },
            new PageStatus { PageName = "maintopheader.html", WebViewName = "webViewPage4", FakeName = "Top Bar" },
            new PageStatus { PageName = "mainbottombuttons.html", WebViewName = "webViewPage5", FakeName = "Options" },
            new PageStatus { PageName = "maintopheaderbuttons.html", WebViewName = "webViewPage6", FakeName = "Title Buttons" },
            new PageStatus { PageName = "mainlistdetect.html", WebViewName = "webViewPage7", FakeName = "Detection Log" },
            new PageStatus { PageName = "mainbackfirst.html", WebViewName = "webViewPage8", FakeName = "Content" },
        };
        private readonly Dictionary<string, WebView2> webViews = new Dictionary<string, WebView2>();
        private int loadedFilesCount = 0;
        private int currentPageIndex = 0;
        private readonly Random rnd = new Random();
        private readonly Random rand = new Random();

        // check state
        private ServiceController serviceController;
        private bool isRunning = false;
        private bool checkLoading = false;
        private bool isRestarting = false;
        private bool isHandlingClick = false;
        /// <summary>
        /// Default only; Load replaces it with the stored CheckUpdateRunningEverySeconds when
        /// settings are found.
        /// </summary>
        private int checkAfterSec = 1000;
        private int checkCount = 1;
        private int runningCount = 0;
        private int notRunningCount = 0;
        /// <summary>
        /// Default cap on status log rows, replaced from settings on load.
        /// </summary>
        private int maxRowsStatusLog = 150;
        /// <summary>
        /// UpdateCheckTimer treats a non-null lastStartTime as the start of the period still
        /// running and adds that period to totalActiveDuration, the sum of the earlier periods.
        /// </summary>
        private DateTime? lastStartTime;
        private DateTime? pauseTime;
        private TimeSpan totalActiveDuration = TimeSpan.Zero;
        private string successAlertTime = "";
        private ListViewItem item;
        private bool isScanAttemptsZero = true;
        private bool feedbackReceivedListAll;
        private bool feedbackReceivedListDetected;

        // settings
        private bool startcheckwhenopen;
        private bool autostopupdate;
        private bool autodisableupdate;
        private bool playcongratsgifwhenupdaterunningstoped;
        /// <summary>
        /// These two defaults are overwritten on load when a settings row exists.
        /// </summary>
        private string animatedScanPic = "animfiles";
        private string scanStatusDivStyle = "checkrunninglower";
        private bool isScanStatusDivStyleNumberUpper = false;

        // window borders
        private int minBorderSizeLeft = 2, minBorderSizeTop = 2, minBorderSizeRight = 2, minBorderSizeBottom = 2;
        private int maxBorderSizeLeft = 8, maxBorderSizeTop = 8, maxBorderSizeRight = 8, maxBorderSizeBottom = 8;
        private int lx, ly, sw, sh;
        private Size formSize;

        // overlays, menu and dialogs
        private LoadingBlur _loadingBlur;
        private CustomizedMenuStrip customizedMenu;
        private UpdateForm updateFormInstance2;
        private Form waitForm = new Form();
        private int customHelpMenu = 0;
        private string helpIcon, devIcon, reportIcon, suggestIcon, updateIcon, aboutIcon;

        // tooltips
        private CustomToolTip tip;
        private Timer tooltipTimer;
        private string currentTooltipMessage;
        private Point currentTooltipPosition;
        private bool isTooltipVisible = false;
        private Point _lastTooltipPosition;
        private string buttonClose_Tooltip = "Close";
        private string buttonMinimize_Tooltip = "Minimize";
        private string buttonSettings_Tooltip = "Settings";
        private string buttonHelp_Tooltip = "Help";
        private string buttonLite_Tooltip = "Lite Theme";
        private string buttonColored_Tooltip = "Colored Theme";
        private string buttonLiteDarkLight_Tooltip = "Light Mode";
        private string buttonLiteDarkDark_Tooltip = "Dark Mode";
        private string clearalllist_Tooltip = "Clear Status Update Log";
        private string cleardetectedlist_Tooltip = "Clear Detected Update Log";
        private string exportalltopdf_Tooltip = "Export Status Update Log as PDF";
        private string exportdetectedtopdf_Tooltip = "Export Detected Update Log as PDF";
        private string checkIsRunning = "Check is running - click to move the number";
        private string checkIsPaused = "Check is paused - click to move the number";
        #endregion Variabls

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.DLL", EntryPoint = "ReleaseCapture")]
        private static extern void ReleaseCapture();

        /// <summary>
        /// restartReason defaults to null, which makes ShowRestartReason show nothing. Instance is
        /// assigned after InitializeComponent, so during the designer code it still holds the
        /// previous window or null.
        /// </summary>
        public Main_Home(string restartReason = null)
        {
            InitializeComponent();
            Instance = this;
            this.restartReason = restartReason;
        }

        private void Main_Home_Load(object sender, EventArgs e)
        {
            // The database and initial settings come first so that ReadSettingsFromDatabase below
            // has something to read.
            InitializeDatabase();
            GetInitSettings();
            Settings settings = ReadSettingsFromDatabase();
            // A null result keeps every field default above and the form's current BackColor.
            if (settings != null)
            {
                checkAfterSec = settings.CheckUpdateRunningEverySeconds;
                maxRowsStatusLog = settings.MaxRowsStatusLog;
                animatedScanPic = settings.animatedScanPic;
                scanStatusDivStyle = settings.scanStatusDivStyle;
                // Any appTheme other than "dark" gives the light background.
                BackColor = settings.appTheme == "dark" ? Color.FromArgb(17, 24, 39) : Color.FromArgb(243, 244, 246);
            }
            serviceController = new ServiceController("wuauserv");
            AdjustForm();
            InitializeWebViews();
            // This call is not awaited, so StartLoadingPages starts while the splash view may
            // still be initialising.
            InitializeSplashWebViewAsync();
            StartLoadingPages();
        }

        // the restart reason RestartApplication passed, shown once the program has started again
        private void ShowRestartReason()
        {
            // A null or empty reason, as on a normal start, shows no alert.
            if (!string.IsNullOrEmpty(restartReason))
            {
                CustomAlert(10000, "Program Restarted", restartReason, CustomAlertBox.enmType.Info, "RestartReason");
            }
        }

        // running time of the check: the active periods added up
        private void UpdateCheckTimer()
        {
            TimeSpan total = totalActiveDuration;
            if (lastStartTime != null)
            {
                // Adds the open period, if one is running, to the total of the finished ones.
                total += DateTime.Now - lastStartTime.Value;
            }
            // Hours come from TotalHours cast to int, so they keep counting past 24, while Minutes
            // and Seconds are the parts below an hour: 26 h 5 min 9 s shows as 26:05:09.
            string text = $"{(int)total.TotalHours:00}:{total.Minutes:00}:{total.Seconds:00}";
            // Skipped until the header's CoreWebView2 exists. The script checks for the checktimer
            // element itself, so a page without that element is left unchanged.
            if (webViewHeader?.CoreWebView2 != null)
            {
                webViewHeader.CoreWebView2.ExecuteScriptAsync("if (document.getElementById('checktimer')) document.getElementById('checktimer').textContent = '" + text + "';");
            }
        }

        /// <summary>
        /// Each tick refreshes the displayed running time; between ticks the header keeps showing
        /// the last value pushed.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            UpdateCheckTimer();
        }

        /// <summary>
        /// Appends one timestamped line to error_log.txt in the working directory, creating the
        /// file if it is absent. A write failure is only printed to the console and swallowed, so
        /// logging never throws to the caller.
        /// </summary>
        private static void LogErrorToFile(string message)
        {
            try
            {
                File.AppendAllText("error_log.txt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Could not write error_log.txt: " + ex.Message);
            }
        }

        /// <summary>
        /// Restores a minimized window first, because SetForegroundWindow does not restore it. Then
        /// asks Windows to make it the foreground window and raises it in the z-order.
        /// </summary>
        public void SetForegroundWindows()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            SetForegroundWindow(Handle);
            BringToFront();
        }

        /// <summary>
        /// Returns true only for a non-null, non-DBNull value that converts to 1. A 0, a NULL, no
        /// row (ExecuteScalar gives null) or any exception, such as a missing table, gives false.
        /// </summary>
        private bool ReadSecurityModeFromDatabase()
        {
            try
            {
                // settings.db is resolved against the working directory; the connection is opened
                // and disposed on every call.
                using (SQLiteConnection connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    connection.Open();
                    using (SQLiteCommand command = new SQLiteCommand("SELECT securitymode FROM Settings LIMIT 1;", connection))
                    {
                        object result = command.ExecuteScalar();
                        return result != null && result != DBNull.Value && Convert.ToInt32(result) == 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ReadSecurityModeFromDatabase error: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Compares the argument with the first row's password column using ordinal, case-sensitive
        /// string equality. An empty or absent stored password, a non-string column value (the as
        /// cast gives null), a null argument or any exception all return false, so when no password
        /// is stored every attempt fails.
        /// </summary>
        private bool CheckPasswordInDatabase(string password)
        {
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    connection.Open();
                    using (SQLiteCommand command = new SQLiteCommand("SELECT password FROM Settings LIMIT 1;", connection))
                    {
                        string stored = command.ExecuteScalar() as string;
                        if (string.IsNullOrEmpty(stored) || password == null)
                        {
                            return false;
                        }
                        return password == stored;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CheckPasswordInDatabase error: " + ex.Message);
                return false;
            }
        }
    }
}
