/*
 * Shows a borderless window made of four WebView2 panels that load local HTML pages from the
 * webp/public folder beside the executable, and keeps them hidden behind a themed loading panel
 * until the update page finishes loading. The constructor reads the theme from the SQLite settings
 * file, colours the loading panel, then starts four initializers that are not awaited; each
 * creates its browser core, turns off accelerator keys and default context menus, subscribes its
 * handlers and finally sets Source. The top-right buttons page is the only one whose messages do
 * anything: JSON messages from it drive delayed tooltips, minimizing, closing and the canProceed
 * answer. Every close request passes through a Yes/No overlay placed over the client area below
 * the header, and a Yes disposes all four WebView2 controls before the form goes away.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using RJCodeAdvance.RJControls;

namespace Stop_Automatic_Windows_Update
{
    public partial class UpdateForm : Form
    {
        /// <summary>
        /// Delay timer for tooltips. It is non-null only while a delay is pending, because both its
        /// own Tick handler and HideCustomToolTip dispose it and reset it to null.
        /// </summary>
        private Timer tooltipTimer;
        /// <summary>
        /// Latest requested tooltip text and cursor position. They keep updating while a delay is
        /// pending, so the Tick shows the most recent pair rather than the first one.
        /// </summary>
        private string currentTooltipMessage;
        private Point currentTooltipPosition;
        /// <summary>
        /// Set by ShowCustomToolTip and cleared only by HideCustomToolTip. While it is true, new
        /// hover messages update the stored text and position but show nothing new.
        /// </summary>
        private bool isTooltipVisible;
        /// <summary>
        /// Set for the duration of HandleButtonClick. A button.click that arrives while it is set
        /// is dropped, for example one delivered through the message loop of the close confirmation
        /// opened by canProceed.
        /// </summary>
        private bool isHandlingClick;
        /// <summary>
        /// The top value is added to the overlay's Y position when the window is maximized.
        /// </summary>
        private int maxBorderSizeTop;
        private int maxBorderSizeRight;
        private int maxBorderSizeLeft;
        private int maxBorderSizeBottom;
        /// <summary>
        /// Created on the first tooltip and reused for every later one.
        /// </summary>
        private CustomToolTip tip;
        private static UpdateForm _instance;
        private bool startOnStartup;
        private bool playSound;
        private bool autoDisable;
        private bool playCongrats;
        private string dialogResult;
        /// <summary>
        /// "lite" selects the light loading colours; any other value, including "null" or "error",
        /// selects the dark ones.
        /// </summary>
        private string apptheme;
        /// <summary>
        /// Counts Resize events; ArrangeControls moves controls only while this count is at most
        /// 30000000.
        /// </summary>
        private int ifArrangeControls;
        private string getUser_id;
        private static string helpLanguage;
        /// <summary>
        /// When true, UpdateForm_FormClosing returns at once, so the close proceeds without a
        /// confirmation.
        /// </summary>
        private bool isClosing;
        /// <summary>
        /// Overlay created by ShowBlurMessage; HideBlurMessage asks it to hide only when one
        /// exists.
        /// </summary>
        private LoadingBlur _loadingBlur;

        // Instances
        internal static UpdateForm Instance()
        {
            // Returns the shared form, building a new one when none exists or when the previous
            // one has been disposed (for example after it was closed), so callers never receive a
            // disposed window.
            if (_instance == null || _instance.IsDisposed)
            {
                _instance = new UpdateForm();
            }
            return _instance;
        }
        /// <summary>
        /// Native release of mouse capture, called by HideAllControls before the WebViews are
        /// disposed.
        /// </summary>
        [DllImport("user32.DLL", EntryPoint = "ReleaseCapture")]
        private extern static void ReleaseCapture();
        /// <summary>
        /// Relative path, so SQLite resolves it against the process's current working directory,
        /// not the executable folder.
        /// </summary>
        private const string databaseFile = "settings.db";
        /// <summary>
        /// Always returns a string: the column text itself, "true" or "false" for integer-like
        /// values (1 gives "true", while 0 or 7 give "false"), "null" when no row exists, or
        /// "error" on any exception such as a missing file or table.
        /// </summary>
        private string GetAppThemeFromDatabase()
        {
            using (var connection = new SQLiteConnection($"Data Source={databaseFile};Version=3;"))
            {
                try
                {
                    connection.Open();

                    using (var selectCommand = connection.CreateCommand())
                    {
                        selectCommand.CommandText = "SELECT apptheme FROM Settings LIMIT 1;";
                        var result = selectCommand.ExecuteScalar();

                        Console.WriteLine($"Result from database apptheme: {result}");

                        // ExecuteScalar returns null only when the query yields no row. A NULL
                        // column comes back as DBNull instead, fails the integer parse, and falls
                        // through to ToString, which returns an empty string.
                        if (result != null)
                        {
                            if (result is string stringValue)
                            {
                                Console.WriteLine("String Value: " + stringValue);
                                return stringValue;
                            }
                            else if (int.TryParse(result.ToString(), out int intValue))
                            {
                                Console.WriteLine($"Parsed Integer Value: {intValue}");
                                return intValue == 1 ? "true" : "false";
                            }
                            else
                            {
                                Console.WriteLine("Failed to parse the value.");
                                return result.ToString();
                            }
                        }
                        else
                        {
                            Console.WriteLine("No result returned from database.");
                            return "null";
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("An error occurred: " + ex.Message);
                    return "error";
                }
            }
        }
        // resize
        private int minBorderSizeTop = 4;
        /// <summary>
        /// These insets position the overlays of a non-maximized window. With these values an
        /// overlay starts 20 pixels in from the window's left edge and is 40 pixels narrower than
        /// the window.
        /// </summary>
        private int minBorderSizeLeft = 20;
        private int minBorderSizeRight = 20;
        private int minBorderSizeBottom = 18;

        // Path to the HTML file for WebView2
        private string webViewBackBackUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/settingsformback.html"));
        /// <summary>
        /// Loaded into webViewBackFirst; its NavigationCompleted is the only one that reveals the
        /// pages.
        /// </summary>
        private string webViewUpdateUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/updateapp.html"));
        private string webViewHeaderUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/updateheader.html"));
        private string webViewTopHeaderButtonsUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/viewhelptopheaderbuttonsp.html"));
        /// <summary>
        /// Tooltip texts read by GetTooltipTextForControl, which maps only the close and minimize
        /// targets.
        /// </summary>
        string buttonClose_Tooltip = "Close Dialog";
        string buttonMinimize_Tooltip = "Minimize";
        string buttonSettings_Tooltip = "Edit Settings";
        string buttonHelp_Tooltip = "More About App";
        string buttonLite_Tooltip = "Toggle Lite Theme";
        string buttonColored_Tooltip = "Toggle Colored Theme";
        string buttonLiteDarkLight_Tooltip = "Switch Light Mode";
        string buttonLiteDarkDark_Tooltip = "Switch Dark Mode";
        /// <summary>
        /// Filled and emptied by HideAllControls just before the controls are disposed.
        /// </summary>
        Dictionary<string, WebView2> webViews = new Dictionary<string, WebView2>();

        // initialize Form
        public UpdateForm()
        {
            // Controls must exist before the theme colours are applied. The loading panel is
            // raised and the pages lowered, so only the loading text shows until
            // WebViewUpdate_NavigationCompleted reverses this order.
            InitializeComponent();
            apptheme = GetAppThemeFromDatabase();
            if (apptheme == "lite")
            {
                labelLoading.ForeColor = Color.FromArgb(156, 163, 175);
                loadingWait.BackColor = Color.FromArgb(225, 234, 241);
                this.BackColor = Color.FromArgb(225, 234, 241);
            }
            else
            {
                labelLoading.ForeColor = Color.FromArgb(79, 195, 247);
                loadingWait.BackColor = Color.FromArgb(35, 47, 63);
                this.BackColor = Color.FromArgb(35, 47, 63);
            }
            // loading
            loadingWait.Visible = true;
            loadingWait.BringToFront();
            // back disable
            webViewBackFirst.SendToBack();
            webViewTopHeaderButtons.SendToBack();
            webViewHeader.SendToBack();

            // Subscribed only after InitializeComponent, so the designer's own size assignments do
            // not run ArrangeControls.
            Resize += UpdateForm_Resize;
            // Reading Handle forces the native window to be created here, before the form is
            // shown.
            WinAPI.AnimateWindow(this.Handle, 65, 16);
            var dropShadow = new Core.DropShadow();
            dropShadow.ApplyShadows(this, 1);

            // These are async void calls and are not awaited. Each runs up to its first await, and
            // the constructor returns before any page loads; they complete in no fixed order.
            InitializeWebViewBackBackAsync();
            InitializeWebViewUpdateAsync();
            InitializeWebViewTopHeaderButtonsAsync();
            InitializeWebViewHeaderAsync();
        }
        /// <summary>
        /// A missing page file skips this view silently. Handlers are attached before Source is
        /// set, so the first NavigationCompleted cannot be missed.
        /// </summary>
        private async void InitializeWebViewBackBackAsync()
        {
            if (File.Exists(webViewBackBackUrl) && Uri.TryCreate(webViewBackBackUrl, UriKind.Absolute, out Uri uriResult))
            {
                try
                {
                    // CoreWebView2 is null until this await completes, so every CoreWebView2
                    // access below depends on it.
                    await webViewBackBack.EnsureCoreWebView2Async(null);
                    webViewBackBack.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewBackBack.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewBackBack.CoreWebView2.ExecuteScriptAsync(@"window.addEventListener('contextmenu', window => {window.preventDefault();});");
                    webViewBackBack.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
                    webViewBackBack.CoreWebView2.NavigationCompleted += WebViewBackBack_NavigationCompleted;
                    webViewBackBack.CoreWebView2.WebMessageReceived += WebViewBackBack_WebMessageReceived;
                    webViewBackBack.Source = new Uri(webViewBackBackUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewBackBack: " + ex.Message);
                }
            }
        }
        /// <summary>
        /// Runs after every navigation of this view. Only successful loads get the script that
        /// hides scrollbars, and the script's result is not awaited.
        /// </summary>
        private void WebViewBackBack_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                webViewBackBack.CoreWebView2.ExecuteScriptAsync(@"
                //document.documentElement.style.overflow = 'hidden';
                //document.body.style.overflow = 'hidden';
                document.documentElement.style.overflow = 'hidden';
                document.body.style.overflow = 'hidden';
                document.documentElement.style.scrollbarWidth = 'none';
                document.body.style.scrollbarWidth = 'none';
                document.body.style.setProperty('--webkit-scrollbar', 'none');
                ");
            }
        }
        private void WebViewBackBack_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
        }
        //-----------------------------------------------------------
        private async void InitializeWebViewUpdateAsync()
        {
            // Unlike the other three initializers, a missing page or a failure here is shown to
            // the user, with the "exit" action that closes the form once the dialog is dismissed.
            if (File.Exists(webViewUpdateUrl) && Uri.TryCreate(webViewUpdateUrl, UriKind.Absolute, out Uri uriResult))
            {
                try
                {
                    await webViewBackFirst.EnsureCoreWebView2Async(null);
                    webViewBackFirst.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewBackFirst.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewBackFirst.CoreWebView2.ExecuteScriptAsync(@"window.addEventListener('contextmenu', window => {window.preventDefault();});");
                    webViewBackFirst.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
                    webViewBackFirst.CoreWebView2.NavigationCompleted += WebViewUpdate_NavigationCompleted;
                    webViewBackFirst.CoreWebView2.WebMessageReceived += WebViewUpdate_WebMessageReceived;
                    webViewBackFirst.Source = new Uri(webViewUpdateUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewBackFirst: " + ex.Message);
                    // Queues the dialog on the UI thread's message loop, so it opens after this
                    // continuation has returned.
                    this.BeginInvoke(new Action(() =>
                    {
                        ShowMessage("Error", ex.Message, "Error", "exit", "OK", out dialogResult);
                    }));
                }
            }
            else
            {
                // No await comes before this branch, so it runs during the constructor call,
                // before the form has been shown.
                ShowMessage("Error", "Dll initialization error occurred, please check dll file: backFirst.dll", "Error", "exit", "OK", out dialogResult);
            }
        }
        /// <summary>
        /// Only a successful load of this page swaps the layers. The three pages are raised in this
        /// order, so the header ends on top; a failed load leaves the loading panel in place.
        /// </summary>
        private void WebViewUpdate_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                webViewBackFirst.CoreWebView2.ExecuteScriptAsync(@"
                //document.documentElement.style.overflow = 'hidden';
                //document.body.style.overflow = 'hidden';
                document.documentElement.style.overflow = 'hidden';
                document.body.style.overflow = 'hidden';
                document.documentElement.style.scrollbarWidth = 'none';
                document.body.style.scrollbarWidth = 'none';
                document.body.style.setProperty('--webkit-scrollbar', 'none');
                ");
                // loading hide
                loadingWait.Visible = false;
                loadingWait.SendToBack();
                // pages show
                webViewBackFirst.BringToFront();
                webViewTopHeaderButtons.BringToFront();
                webViewHeader.BringToFront();
            }
        }
        private void WebViewUpdate_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            var coreWebView2 = webViewBackFirst.CoreWebView2;
        }
        //-----------------------------------------------------------
        private async void InitializeWebViewTopHeaderButtonsAsync()
        {
            // WebView2
            if (File.Exists(webViewTopHeaderButtonsUrl) && Uri.TryCreate(webViewTopHeaderButtonsUrl, UriKind.Absolute, out Uri uriResult))
            {
                try
                {
                    await webViewTopHeaderButtons.EnsureCoreWebView2Async(null);
                    webViewTopHeaderButtons.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewTopHeaderButtons.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewTopHeaderButtons.CoreWebView2.ExecuteScriptAsync(@"window.addEventListener('contextmenu', window => {window.preventDefault();});");
                    webViewTopHeaderButtons.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
                    webViewTopHeaderButtons.CoreWebView2.NavigationCompleted += WebViewTopHeaderButtons_NavigationCompleted;
                    webViewTopHeaderButtons.CoreWebView2.WebMessageReceived += WebViewTopHeaderButtons_WebMessageReceived;
                    webViewTopHeaderButtons.Source = new Uri(webViewTopHeaderButtonsUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewTopHeaderButtons: " + ex.Message);
                }
            }
        }
        private void WebViewTopHeaderButtons_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                webViewTopHeaderButtons.CoreWebView2.ExecuteScriptAsync(@"
                //document.documentElement.style.overflow = 'hidden';
                //document.body.style.overflow = 'hidden';
                document.documentElement.style.overflow = 'hidden';
                document.body.style.overflow = 'hidden';
                document.documentElement.style.scrollbarWidth = 'none';
                document.body.style.scrollbarWidth = 'none';
                document.body.style.setProperty('--webkit-scrollbar', 'none');
                ");
            }
        }
        /// <summary>
        /// Expects a JSON string with Type, Target and JMessage, with property names matched
        /// case-insensitively. Any exception thrown while reading or handling a message is caught
        /// and only logged.
        /// </summary>
        private void WebViewTopHeaderButtons_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewTopHeaderButtons.CoreWebView2 == null)
            {
                return;
            }
            try
            {
                string message = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(message))
                {
                    return;
                }
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                // A JSON null literal deserializes to null and is skipped by the next check;
                // malformed text raises JsonException, which is logged together with the raw
                // message.
                WebViewMessage webViewMessage = JsonSerializer.Deserialize<WebViewMessage>(message, options);
                if (webViewMessage != null)
                {
                    Console.WriteLine($"Message Received - Type: {webViewMessage.Type}, Target: {webViewMessage.Target}, JMessage: {webViewMessage.JMessage}");
                    switch (webViewMessage.Type)
                    {
                        case "mouse.over":
                            // The position comes from Cursor.Position in screen coordinates, not
                            // from the page. Targets other than close and minimize map to "" and
                            // never show a tooltip.
                            ShowTooltipWithDelay(GetTooltipTextForControl(webViewMessage.Target, webViewMessage.JMessage), Cursor.Position);
                            break;
                        case "mouse.out":
                            HideCustomToolTip();
                            break;
                        case "button.click":
                            if (isHandlingClick) return;
                            isHandlingClick = true;
                            // The finally block resets the guard even when the handler throws; the
                            // exception then reaches the general catch and is logged.
                            try
                            {
                                HideCustomToolTip();
                                HandleButtonClick(webViewMessage);
                            }
                            finally
                            {
                                isHandlingClick = false;
                            }
                            break;
                    }
                }
            }
            catch (JsonException ex)
            {
                Console.WriteLine($"JSON parsing error: {ex.Message}\nJSON text: {e.TryGetWebMessageAsString()}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"General error: {ex.Message}");
            }
        }
        //-----------------------------------------------------------
        private async void InitializeWebViewHeaderAsync()
        {
            // WebView2
            if (File.Exists(webViewHeaderUrl) && Uri.TryCreate(webViewHeaderUrl, UriKind.Absolute, out Uri uriResult))
            {
                try
                {
                    // Same sequence as the other views: create the core, lock down keys and menus,
                    // attach handlers, then navigate.
                    await webViewHeader.EnsureCoreWebView2Async(null);
                    webViewHeader.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewHeader.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewHeader.CoreWebView2.ExecuteScriptAsync(@"window.addEventListener('contextmenu', window => {window.preventDefault();});");
                    webViewHeader.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
                    webViewHeader.CoreWebView2.NavigationCompleted += WebViewHeader_NavigationCompleted;
                    webViewHeader.CoreWebView2.WebMessageReceived += WebViewHeader_WebMessageReceived;
                    webViewHeader.Source = new Uri(webViewHeaderUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewHeader: " + ex.Message);
                }
            }
        }
        /// <summary>
        /// Hides the header page's scrollbars after a successful load; the commented-out title line
        /// inside the script has no effect.
        /// </summary>
        private void WebViewHeader_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {

            if (e.IsSuccess)
            {
                webViewHeader.CoreWebView2.ExecuteScriptAsync(@"
                //document.documentElement.style.overflow = 'hidden';
                //document.body.style.overflow = 'hidden';
                document.documentElement.style.overflow = 'hidden';
                document.body.style.overflow = 'hidden';
                document.documentElement.style.scrollbarWidth = 'none';
                document.body.style.scrollbarWidth = 'none';
                document.body.style.setProperty('--webkit-scrollbar', 'none');
                //document.getElementById('title').innerHTML = '<img src=""img/help-ico.png"" class=""w-6 h-6 text-blue-500 dark:text-blue-400 mr-3""/>View Help ?';
                ");
            }
        }
        private void WebViewHeader_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
        }
        private void UpdateForm_Resize(object sender, EventArgs e)
        {
            // Every resize increases the counter; once it passes 30000000, ArrangeControls stops
            // moving anything.
            ifArrangeControls++;
            ArrangeControls();
        }
        private void ArrangeControls()
        {
            if (ifArrangeControls <= 30000000)
            {
                // Example with ClientSize 900x400 and a 155-wide buttons page: the header is
                // 900-155+3 = 748 wide and overlaps the buttons page at x=745 by 3 pixels; the
                // background page sits at y=40 sized 900x360; the main page sits at (25,59) sized
                // 850x308.
                labelLoading.Location = new Point((ClientSize.Width / 2) - (labelLoading.Width / 2), (ClientSize.Height / 2) - (labelLoading.Height / 2));
                loadingWait.Location = new Point(0, 0);
                loadingWait.Size = new Size(ClientSize.Width, ClientSize.Height);
                webViewBackBack.Location = new Point(0, 40);
                webViewBackBack.Size = new Size(ClientSize.Width, ClientSize.Height - 40);

                webViewHeader.Location = new Point(0, 0);
                webViewHeader.Size = new Size(ClientSize.Width - webViewTopHeaderButtons.Width + 3, 40);
                webViewTopHeaderButtons.Location = new Point(ClientSize.Width - webViewTopHeaderButtons.Width, 0);

                webViewBackFirst.Location = new Point(25, 59);
                webViewBackFirst.Size = new Size(ClientSize.Width - 50, ClientSize.Height - 92);
            }
        }

        /// <summary>
        /// Opens a modal MessageBackground over the client area below the header, waits until it is
        /// dismissed, returns its SendData reply in result, and closes this form when action is
        /// "exit". Focus moves to the 1x1 buttonFalse so that no WebView keeps keyboard focus.
        /// </summary>
        private void ShowMessage(string title, string message, string type, string action, string buttons, out string result)
        {
            HideBlurMessage();
            buttonFalse.Focus();
            int MyPositionY = this.Location.Y + 1;
            int MyPositionX = this.Location.X;
            int MyWidth = this.Size.Width;
            int MyHeight = this.Size.Height;
            int MyScreenWidth = Screen.PrimaryScreen.WorkingArea.Width;
            int MyScreenHeight = Screen.PrimaryScreen.WorkingArea.Height;

            MessageBackground show = new MessageBackground();
            Rectangle clientRectangle = this.RectangleToScreen(this.ClientRectangle);
            show.GetType = "NotTimer";

            show.GetOpacity = 0.75;
            if (this.WindowState == FormWindowState.Maximized)
            {
                int titleHeight = 0;
                int extraHeight = 17;
                // Distance from the window's top edge to the client top, minus titleHeight, plus
                // the 40-pixel header. If the client top equals the window top, this gives 40 when
                // maximized and 39 otherwise.
                int bordersTopHeight = clientRectangle.Top - this.Top - titleHeight + webViewHeader.Height;
                show.GetY = MyPositionY + bordersTopHeight + maxBorderSizeTop;
                show.GetX = MyPositionX;
                show.GetWidth = MyWidth;
                show.GetHeight = MyHeight - (webViewHeader.Height + extraHeight) - 3;
            }
            else
            {
                int titleHeight = 1;
                int borders = minBorderSizeTop + minBorderSizeBottom;
                int bordersTopHeight = clientRectangle.Top - this.Top - titleHeight + webViewHeader.Height;
                show.GetY = MyPositionY + bordersTopHeight + minBorderSizeTop;
                show.GetX = MyPositionX + minBorderSizeLeft;
                show.GetWidth = MyWidth - (minBorderSizeLeft + minBorderSizeRight);
                // Normal-state example for a 900x400 window with bordersTopHeight 39: Y =
                // Location.Y+1+39+4, X = Location.X+20, width 860, height 400-39-22-3 = 336.
                show.GetHeight = MyHeight - bordersTopHeight - borders - 3;
            }
            show.LoaderTitle = title;
            show.LoaderMessages = new string[] { message, type, buttons };
            // ShowDialog blocks here; the reply is read once the overlay closes and before it is
            // disposed.
            show.ShowDialog(this);
            result = show.SendData();
            show.Dispose();

            // Close raises UpdateForm_FormClosing, so the Yes/No confirmation still appears unless
            // isClosing is set.
            if (action == "exit")
            {
                this.Close();
            }
        }
        /// <summary>
        /// Shows errorMessages in a modal MsgBox with an OK button and a hand icon; the using block
        /// disposes it after it closes.
        /// </summary>
        private void ShowMessage2(string title, string errorMessages, string msgType, string action, string buttons)
        {
            HideBlurMessage();
            using (MsgBox messageBox = new MsgBox(errorMessages, title, MessageBoxButtons.OK, MessageBoxIcon.Hand, "notfound.png"))
            {
                messageBox.ShowDialog(this);
            }
        }
        /// <summary>
        /// Same placement rules as ShowMessage, but the overlay is a LoadingBlur built with this
        /// form, marked "Timer", given three fixed messages and shown modally without an owner
        /// argument.
        /// </summary>
        private void ShowBlurMessage(string nTitle)
        {
            int MyPositionY = this.Location.Y + 1;
            int MyPositionX = this.Location.X;
            int MyWidth = this.Size.Width;
            int MyHeight = this.Size.Height;
            int MyScreenWidth = Screen.PrimaryScreen.WorkingArea.Width;
            int MyScreenHeight = Screen.PrimaryScreen.WorkingArea.Height;
            this._loadingBlur = new LoadingBlur(this);
            Rectangle clientRectangle = this.RectangleToScreen(this.ClientRectangle);
            this._loadingBlur.GetType = "Timer";
            this._loadingBlur.GetOpacity = 0.75;
            if (this.WindowState == FormWindowState.Maximized)
            {
                int titleHeight = 0;
                int extraHeight = 17;
                int bordersTopHeight = clientRectangle.Top - this.Top - titleHeight + webViewHeader.Height;
                this._loadingBlur.GetY = MyPositionY + bordersTopHeight + maxBorderSizeTop;
                this._loadingBlur.GetX = MyPositionX;
                this._loadingBlur.GetWidth = MyWidth;
                this._loadingBlur.GetHeight = MyHeight - (webViewHeader.Height + extraHeight) - 3;
            }
            else
            {
                int titleHeight = 1;
                int borders = minBorderSizeTop + minBorderSizeBottom;
                int bordersTopHeight = clientRectangle.Top - this.Top - titleHeight + webViewHeader.Height;
                this._loadingBlur.GetY = MyPositionY + bordersTopHeight + minBorderSizeTop;
                this._loadingBlur.GetX = MyPositionX + minBorderSizeLeft;
                this._loadingBlur.GetWidth = MyWidth - (minBorderSizeLeft + minBorderSizeRight);
                this._loadingBlur.GetHeight = MyHeight - bordersTopHeight - borders - 3;
            }
            this._loadingBlur.LoaderTitle = nTitle;
            this._loadingBlur.LoaderMessages = new string[] { "The program is being prepared to close...", "Please wait a moment...", "Saving program settings..." };
            this._loadingBlur.ShowDialog();
        }
        /// <summary>
        /// Because this method is async void, the caller continues at the first await. ShowMessage
        /// therefore opens its overlay without waiting for the blur to finish hiding.
        /// </summary>
        private async void HideBlurMessage()
        {
            Console.WriteLine("HideBlurMessage()");
            if (_loadingBlur != null)
            {
                await _loadingBlur.HideBlurMessageAsync();
            }
            else
            {
                Console.WriteLine("_loadingBlur is null, unable to hide blur message.");
            }
        }
        // close confirmation
        private void UpdateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Handles every close request, including those from thisClose, canProceed and
            // ShowMessage's "exit". The overlay always uses the non-maximized geometry, even when
            // the window is maximized.
            buttonFalse.Focus();
            if (isClosing) return;
            int MyPositionY = this.Location.Y + 1;
            int MyPositionX = this.Location.X;
            int MyWidth = this.Size.Width;
            int MyHeight = this.Size.Height;
            int MyScreenWidth = Screen.PrimaryScreen.WorkingArea.Width;
            int MyScreenHeight = Screen.PrimaryScreen.WorkingArea.Height;

            MessageBackground show = new MessageBackground();
            Rectangle clientRectangle = this.RectangleToScreen(this.ClientRectangle);
            show.GetType = "NotTimer";
            show.GetOpacity = 0.75;
            int titleHeight = 1;
            int borders = minBorderSizeTop + minBorderSizeBottom;
            int bordersTopHeight = clientRectangle.Top - this.Top - titleHeight + webViewHeader.Height;
            show.GetY = MyPositionY + bordersTopHeight + minBorderSizeTop;
            show.GetX = MyPositionX + minBorderSizeLeft;
            show.GetWidth = MyWidth - (minBorderSizeLeft + minBorderSizeRight);
            show.GetHeight = MyHeight - bordersTopHeight - borders - 3;
            show.LoaderTitle = "Verification Message";
            show.LoaderMessages = new string[] { "Do you want to close the update program?\nThe update process will stop\n", "Warning", "YesNo" };
            show.ShowDialog(this);
            string answer = show.SendData();
            show.Dispose();
            // Any reply other than "Yes" cancels the close; Yes disposes the WebViews before the
            // form finishes closing.
            if (answer == "Yes")
            {
                HideAllControls();
            }
            else
            {
                e.Cancel = true;
            }
        }
        // hide
        private void HideAllControls()
        {
            // Fixed keys, so a repeated call overwrites entries instead of adding new ones.
            webViews["webViewPage1"] = webViewBackBack;
            webViews["webViewPage2"] = webViewBackFirst;
            webViews["webViewPage3"] = webViewHeader;
            webViews["webViewPage4"] = webViewTopHeaderButtons;

            ReleaseCapture();
            // Loops over a copy of the keys, because removing entries from a Dictionary while
            // enumerating it directly throws.
            foreach (var key in new List<string>(webViews.Keys))
            {
                if (webViews.TryGetValue(key, out var webView))
                {
                    webView.Dispose();
                    webViews.Remove(key);
                    webView = null;
                }
            }
        }
        /// <summary>
        /// Goes through FormClosing and its confirmation like any other close.
        /// </summary>
        private void thisClose()
        {
            buttonFalse.Focus();
            this.Close();
        }
        // tooltips
        private void ShowTooltipWithDelay(string tooltipText, Point mousePosition)
        {
            // While a delay is pending or a tip is visible, only the stored text and position
            // change. Example: hovering Close and then Minimize within 350 ms makes the single
            // Tick show "Minimize" at the last position.
            if (tooltipTimer != null && tooltipTimer.Enabled || isTooltipVisible)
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
            tooltipTimer = new Timer();
            tooltipTimer.Interval = 350;
            // The timer stops and disposes itself on its first Tick, so each delay fires once and
            // clears the pending state before the tip appears.
            tooltipTimer.Tick += (s, args) =>
            {
                tooltipTimer.Stop();
                tooltipTimer.Dispose();
                tooltipTimer = null;
                ShowCustomToolTip(currentTooltipMessage, currentTooltipPosition);
            };
            tooltipTimer.Start();
        }
        /// <summary>
        /// Maps a page button id to tooltip text; any other id returns "", which ShowCustomToolTip
        /// ignores.
        /// </summary>
        private string GetTooltipTextForControl(string target, string message)
        {
            switch (target)
            {
                case "buttonClose": return buttonClose_Tooltip;
                case "buttonMinimize": return buttonMinimize_Tooltip;
                default: return "";
            }
        }
        // tooltips
        private void ShowCustomToolTip(string message, Point mousePosition2)
        {
            // Empty text shows nothing and leaves isTooltipVisible false, so the next hover starts
            // a fresh delay.
            if (string.IsNullOrEmpty(message)) return;
            if (tip == null)
            {
                tip = new CustomToolTip();
            }
            tip.SetToolTip(this, message);
            // Places the tip 15 pixels below the cursor, converted from screen to client
            // coordinates, for 3000 ms. isTooltipVisible stays true after the tip times out, until
            // a mouse.out clears it.
            tip.Show(message, this, this.PointToClient(new Point(mousePosition2.X, mousePosition2.Y + 15)), 3000);
            isTooltipVisible = true;
        }
        private void HideCustomToolTip()
        {
            // Cancels a pending delay first, so a quick mouse.out prevents the tooltip from
            // appearing at all.
            if (tooltipTimer != null && tooltipTimer.Enabled)
            {
                tooltipTimer.Stop();
                tooltipTimer.Dispose();
                tooltipTimer = null;
            }
            if (tip != null)
            {
                if (tip.Active)
                {
                    tip.Hide(this);
                }
            }
            isTooltipVisible = false;
        }
        // handle click
        private void HandleButtonClick(WebViewMessage message)
        {
            // Close and minimize are posted with BeginInvoke, so they run after the message
            // handler has returned and the click guard has been reset.
            switch (message.Target)
            {
                case "buttonClose":
                    Console.WriteLine("buttonClose...");
                    this.BeginInvoke(new Action(thisClose));
                    break;
                case "buttonMinimize":
                    Console.WriteLine("buttonMinimize...");
                    this.BeginInvoke(new Action(thisMinimized));
                    break;
                case "canProceed":
                    string value = message.JMessage ?? "Unknown";
                    Console.WriteLine("canProceed - Value: " + value);
                    // Close still passes through the Yes/No confirmation. For a form shown with
                    // ShowDialog, setting DialogResult to OK also ends the modal loop.
                    if (value == "yes")
                    {
                        DialogResult = DialogResult.OK;
                        this.Close();
                        DialogResult = DialogResult.OK;
                    }
                    else if (value == "no")
                    {
                        HideCustomToolTip();
                    }
                    break;
                default:
                    Console.WriteLine("Clicked unknown button: " + message.Target);
                    break;
            }
        }
        // minimize
        private void thisMinimized()
        {
            // Already-minimized windows are left alone; otherwise the UI thread waits 33 ms before
            // minimizing.
            if (WindowState != FormWindowState.Minimized)
            {
                System.Threading.Thread.Sleep(33);
                WindowState = FormWindowState.Minimized;
            }
        }
        // drag from form
        private void UpdateForm_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a single left press starts a drag; releasing capture and sending a non-client
            // button-down message with the caption hit code lets Windows move the borderless
            // window as if its title bar were dragged.
            if (e.Button == MouseButtons.Left && e.Clicks <= 1)
            {
                MoveForm.ReleaseCapture();
                MoveForm.SendMessage(this.Handle, MoveForm.WM_NCLBUTTONDOWN, MoveForm.HT_CAPTION, 0);
            }
        }
    }
}
