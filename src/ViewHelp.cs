/*
 * Builds a borderless help dialog from four WebView2 controls, each loading a local HTML page:
 * background, header, top buttons, and a help page chosen by language code. The constructor reads
 * the theme from SQLite to colour a loading panel, then starts four async initialisations. Each
 * one creates the browser core, turns off accelerator keys and the default context menu, hooks
 * navigation and message events, and only then sets Source. When the help page finishes loading,
 * the panel is hidden and the web views are brought forward. JSON messages from the pages drive a
 * delayed tooltip or HandleButtonClick, and closing the form disposes the views and clears the
 * cached instance.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Stop_Automatic_Windows_Update;

namespace Stop_Automatic_Windows_Update
{
    public partial class ViewHelp : Form
    {
        /// <summary>
        /// One-shot timer created per hover by ShowTooltipWithDelay. It is null when no delay is
        /// pending, and either its own tick or HideCustomToolTip stops and disposes it.
        /// </summary>
        private Timer tooltipTimer;
        /// <summary>
        /// Latest requested text and screen position. Both are overwritten while the timer is
        /// pending, so the tick shows the most recent hover, not the first.
        /// </summary>
        private string currentTooltipMessage;
        private Point currentTooltipPosition;
        /// <summary>
        /// Set by ShowCustomToolTip and cleared only by HideCustomToolTip. While it is true, new
        /// hovers just update the stored text and position without showing anything.
        /// </summary>
        private bool isTooltipVisible = false;
        /// <summary>
        /// Shared by both message handlers. A button.click arriving while an earlier one is still
        /// inside HandleButtonClick is dropped.
        /// </summary>
        private bool isHandlingClick = false;

        private int maxBorderSizeTop = 0;
        private int maxBorderSizeRight = 0;
        private int maxBorderSizeLeft = 0;
        private int maxBorderSizeBottom = 0;

        private int minBorderSizeTop = 5;
        private int minBorderSizeLeft = 20;
        private int minBorderSizeRight = 20;
        private int minBorderSizeBottom = 78;
        /// <summary>
        /// Created on the first tooltip shown and reused afterwards.
        /// </summary>
        private CustomToolTip tip = null;
        /// <summary>
        /// Set from the language code in InitializeWebViewHelpAsync. For any code other than "AR"
        /// or "EN" it stays null, File.Exists returns false, and the help page is not loaded.
        /// </summary>
        private string webViewHelpUrl;
        /// <summary>
        /// The paths are made absolute from the application base directory, so Uri.TryCreate with
        /// UriKind.Absolute succeeds on them.
        /// </summary>
        private string webViewBackBackUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/helpformback.html"));
        private string webViewHelpARUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/viewhelpar.html"));
        private string webViewHelpENUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/viewhelpen.html"));
        private string webViewHeaderUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/gwuheader.html"));
        private string webViewTopHeaderButtonsUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/viewhelptopheaderbuttonsp.html"));

        /// <summary>
        /// Single cached form. Instance replaces it when it is null or disposed, and FormClosed
        /// sets it back to null.
        /// </summary>
        private static ViewHelp _instance;
        /// <summary>
        /// GetTooltipTextForControl returns this for the buttonClose target and the next field for
        /// buttonMinimize.
        /// </summary>
        private string buttonClose_Tooltip = "Close Dialog";
        private string buttonMinimize_Tooltip = "Minimize";
        private string buttonSettings_Tooltip = "Edit Settings";
        private string buttonHelp_Tooltip = "More About App";
        private string buttonLite_Tooltip = "Toggle Lite Theme";
        private string buttonColored_Tooltip = "Toggle Colored Theme";
        private string buttonLiteDarkLight_Tooltip = "Switch Light Mode";
        private string buttonLiteDarkDark_Tooltip = "Switch Dark Mode";
        private bool startOnStartup;
        private bool playSound;
        private bool autoDisable;
        private bool playCongrats;
        private string dialogResult = null;
        private string apptheme = null;
        /// <summary>
        /// Counts Resize events. ArrangeControls only lays out while the count is at most 30000000.
        /// </summary>
        private int ifArrangeControls = 0;
        /// <summary>
        /// Holds the language code passed to the constructor. "AR" and "EN" pick the help page.
        /// </summary>
        private string getUser_id = null;
        private static string helpLanguage;
        private const string databaseFile = "settings.db";
        /// <summary>
        /// Filled only in HideAllControls, which uses it to dispose each web view.
        /// </summary>
        private Dictionary<string, WebView2> webViews = new Dictionary<string, WebView2>();

        /// <summary>
        /// Releases mouse capture before the web views are disposed on closing.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.DLL", EntryPoint = "ReleaseCapture")]
        private static extern void ReleaseCapture();

        /// <summary>
        /// Returns the open form if there is one. A reused form keeps the language it was first
        /// built with, and the argument is used only when a new form is created.
        /// </summary>
        public static ViewHelp Instance(string helpLanguage)
        {
            if (_instance == null || _instance.IsDisposed)
            {
                _instance = new ViewHelp(helpLanguage);
            }
            return _instance;
        }

        /// <summary>
        /// Returns the first row's apptheme as text. A string value comes back as is. A value whose
        /// text parses as an integer maps 1 to "true" and any other integer to "false"; for
        /// example, a stored integer 1 gives "true". No row gives "null", any exception gives
        /// "error", and other values give their ToString text.
        /// </summary>
        private string GetAppThemeFromDatabase()
        {
            // The relative file name resolves against the process's current directory, not the
            // application base directory.
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                try
                {
                    connection.Open();
                    using (SQLiteCommand command = new SQLiteCommand("SELECT apptheme FROM Settings LIMIT 1;", connection))
                    {
                        object result = command.ExecuteScalar();
                        Console.WriteLine($"Result from database apptheme: {result}");
                        if (result != null)
                        {
                            if (result is string stringValue)
                            {
                                Console.WriteLine("String Value: " + stringValue);
                                return stringValue;
                            }
                            if (int.TryParse(result.ToString(), out int intValue))
                            {
                                Console.WriteLine($"Parsed Integer Value: {intValue}");
                                return intValue == 1 ? "true" : "false";
                            }
                            Console.WriteLine("Failed to parse the value.");
                            return result.ToString();
                        }
                        Console.WriteLine("No result returned from database.");
                        return "null";
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("An error occurred: " + ex.Message);
                    return "error";
                }
            }
        }

        /// <summary>
        /// InitializeComponent must run first, because every later line touches the designer
        /// controls.
        /// </summary>
        public ViewHelp(string helpLanguage)
        {
            InitializeComponent();
            // The language code is kept here for InitializeWebViewHelpAsync to read.
            getUser_id = helpLanguage;
            apptheme = GetAppThemeFromDatabase();
            // Only the exact result "lite" selects the light palette. Every other result,
            // including "error" and "null", falls to the dark colours.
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
            // The loading panel goes on top and the web views go to the back. They stay hidden
            // until the help page reports a successful navigation.
            loadingWait.Visible = true;
            loadingWait.BringToFront();

            webViewBackFirst.SendToBack();
            webViewTopHeaderButtons.SendToBack();
            webViewHeader.SendToBack();
            this.Resize += ViewHelp_Resize;
            // Reading this.Handle here forces the window handle to be created inside the
            // constructor.
            WinAPI.AnimateWindow(this.Handle, 65, 0x00000010);
            var dropShadow = new Stop_Automatic_Windows_Update.Core.DropShadow();
            dropShadow.ApplyShadows(this ,1);

            // These async void calls return at their first await. The constructor finishes before
            // any browser core exists, and each method resumes on the UI thread to finish its own
            // setup.
            InitializeWebViewBackBackAsync();//webViewBackBack
            InitializeWebViewHelpAsync();//webViewHelp
            InitializeWebViewTopHeaderButtonsAsync();//webViewTopHeaderButtons
            InitializeWebViewHeaderAsync();//webViewHeader
        }

        /// <summary>
        /// Each resize bumps the counter, then lays the controls out again.
        /// </summary>
        private void ViewHelp_Resize(object sender, EventArgs e)
        {
            ifArrangeControls += 1;
            ArrangeControls();
        }

        /// <summary>
        /// Fits the controls to the client area. For a 1470×800 client, the background is at (0,40)
        /// with size 1470×760. The header is 1470−155+3 = 1318 wide, overlapping the buttons by 3
        /// px. The buttons sit at x = 1315, and the help page is at (25,59) with size 1420×708
        /// (800−92).
        /// </summary>
        private void ArrangeControls()
        {
            if (ifArrangeControls <= 30000000)
            {
                labelLoading.Location = new Point(this.ClientSize.Width / 2 - labelLoading.Width / 2, this.ClientSize.Height / 2 - labelLoading.Height / 2);
                loadingWait.Location = new Point(0, 0);
                loadingWait.Size = new Size(this.ClientSize.Width, this.ClientSize.Height);
                webViewBackBack.Location = new Point(0, 40);
                webViewBackBack.Size = new Size(this.ClientSize.Width, this.ClientSize.Height-40);
                webViewHeader.Location = new Point(0, 0);
                webViewHeader.Size = new Size(this.ClientSize.Width - webViewTopHeaderButtons.Width+3, 40);
                webViewTopHeaderButtons.Location = new Point(this.ClientSize.Width - webViewTopHeaderButtons.Width, 0);
                webViewBackFirst.Location = new Point(25, 59);
                webViewBackFirst.Size = new Size(this.ClientSize.Width-50, this.ClientSize.Height-(40+50+2));
            }
        }

        /// <summary>
        /// Does nothing unless the page file exists. The handlers are attached before Source is
        /// set, so the first navigation raises them.
        /// </summary>
        private async void InitializeWebViewTopHeaderButtonsAsync() //webViewTopHeaderButtons
        {
            if (File.Exists(webViewTopHeaderButtonsUrl) && Uri.TryCreate(webViewTopHeaderButtonsUrl, UriKind.Absolute, out Uri uri))
            {
                try
                {
                    await webViewTopHeaderButtons.EnsureCoreWebView2Async();
                    webViewTopHeaderButtons.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewTopHeaderButtons.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewTopHeaderButtons.CoreWebView2.ExecuteScriptAsync(
                        "window.addEventListener('contextmenu', window => {" +
                        "window.preventDefault();" +
                        "});");
                    webViewTopHeaderButtons.CoreWebView2.AddWebResourceRequestedFilter("*", Microsoft.Web.WebView2.Core.CoreWebView2WebResourceContext.All);
                    webViewTopHeaderButtons.CoreWebView2.NavigationCompleted += WebViewTopHeaderButtons_NavigationCompleted;
                    webViewTopHeaderButtons.CoreWebView2.WebMessageReceived += WebViewTopHeaderButtons_WebMessageReceived;
                    // Setting Source starts the navigation, and NavigationCompleted follows.
                    webViewTopHeaderButtons.Source = new Uri(webViewTopHeaderButtonsUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewTopHeaderButtons: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// After a successful load, injected script hides the page's overflow and scrollbars. A
        /// failed navigation leaves the page untouched.
        /// </summary>
        private void WebViewTopHeaderButtons_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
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
        /// The message is parsed once as a JsonDocument to check its "type". "theme.Changed" is
        /// ignored, and anything else is deserialised into WebViewMessage with case-insensitive
        /// names and routed by Type. A message without "type" is only logged.
        /// </summary>
        private void WebViewTopHeaderButtons_WebMessageReceived(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewTopHeaderButtons.CoreWebView2 == null) return;
            try
            {
                var jsonMessageString = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(jsonMessageString)) return;
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                using (JsonDocument doc = JsonDocument.Parse(jsonMessageString))
                {
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        string getMessageType = typeElement.GetString();
                        if (getMessageType == "theme.Changed")
                        {
                            return;
                        }
                        WebViewMessage message = JsonSerializer.Deserialize<WebViewMessage>(jsonMessageString, options);
                        if (message != null)
                        {
                            // A fixed placeholder replaces a missing JMessage, so the log line and
                            // tooltip lookup never get null.
                            string jMessage = message.JMessage ?? "خاصية مفقودة";
                            Console.WriteLine($"Message Received - Type: {message.Type}, Target: {message.Target}, JMessage: {jMessage}");
                            switch (message.Type)
                            {
                                case "mouse.over":
                                    string tooltipText = GetTooltipTextForControl(message.Target, jMessage);
                                    // The cursor is read in screen coordinates at the moment the
                                    // message is handled, not from the page.
                                    Point mousePosition = Cursor.Position;
                                    ShowTooltipWithDelay(tooltipText, mousePosition);
                                    break;
                                case "mouse.out":
                                    HideCustomToolTip();
                                    break;
                                case "button.click":
                                    // The finally block clears the guard even if HandleButtonClick
                                    // throws. Without it, every later click would be dropped.
                                    if (isHandlingClick) return;
                                    isHandlingClick = true;
                                    try
                                    {
                                        Console.WriteLine("Clicked on button: " + message.Target);
                                        // Any pending or visible tooltip is cleared before the
                                        // action runs, so it does not outlive a close or minimize.
                                        HideCustomToolTip();
                                        HandleButtonClick(message);
                                    }
                                    finally
                                    {
                                        isHandlingClick = false;
                                    }
                                    break;
                                default:
                                    Console.WriteLine("Unknown message type: " + message.Type);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        Console.WriteLine("نوع الرسالة مفقود.");
                    }
                }
            }
            catch (JsonException jsonEx)
            {
                // Malformed JSON is logged together with the raw message text, and nothing else
                // happens.
                Console.WriteLine("JSON parsing error: " + jsonEx.Message + "\nJSON text: " + e.TryGetWebMessageAsString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("General error: " + ex.Message);
            }
        }

        /// <summary>
        /// Same setup pattern as the top-button view, applied to the header page.
        /// </summary>
        private async void InitializeWebViewHeaderAsync() //webViewHeader
        {
            if (File.Exists(webViewHeaderUrl) && Uri.TryCreate(webViewHeaderUrl, UriKind.Absolute, out Uri uri))
            {
                try
                {
                    await webViewHeader.EnsureCoreWebView2Async();
                    webViewHeader.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewHeader.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewHeader.CoreWebView2.ExecuteScriptAsync(
                        "window.addEventListener('contextmenu', window => {" +
                        "window.preventDefault();" +
                        "});");
                    webViewHeader.CoreWebView2.AddWebResourceRequestedFilter("*", Microsoft.Web.WebView2.Core.CoreWebView2WebResourceContext.All);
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
        /// Besides hiding the scrollbars, the script replaces the contents of the page's "title"
        /// element with an icon and the dialog caption.
        /// </summary>
        private void WebViewHeader_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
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
                document.getElementById('title').innerHTML = '<img src=""img/help-ico.png"" class=""w-6 h-6 text-blue-500 dark:text-blue-400 mr-3""/>View Help ?';
                ");
            }
        }

        private void WebViewHeader_WebMessageReceived(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs e)
        {
        }

        /// <summary>
        /// Same setup pattern, applied to the full-size background page.
        /// </summary>
        private async void InitializeWebViewBackBackAsync() //webViewBackBack
        {
            if (File.Exists(webViewBackBackUrl) && Uri.TryCreate(webViewBackBackUrl, UriKind.Absolute, out Uri uri))
            {
                try
                {
                    await webViewBackBack.EnsureCoreWebView2Async();
                    webViewBackBack.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewBackBack.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewBackBack.CoreWebView2.ExecuteScriptAsync(
                        "window.addEventListener('contextmenu', window => {" +
                        "window.preventDefault();" +
                        "});");
                    webViewBackBack.CoreWebView2.AddWebResourceRequestedFilter("*", Microsoft.Web.WebView2.Core.CoreWebView2WebResourceContext.All);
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

        private void WebViewBackBack_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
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

        private void WebViewBackBack_WebMessageReceived(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs e)
        {
        }

        /// <summary>
        /// Chooses the help page from the language code, then runs the shared setup on
        /// webViewBackFirst.
        /// </summary>
        private async void InitializeWebViewHelpAsync()
        {
            if (getUser_id == "AR")
            {
                webViewHelpUrl = webViewHelpARUrl;
            }
            else if (getUser_id == "EN")
            {
                webViewHelpUrl = webViewHelpENUrl;
            }
            // If no page was chosen or the file is missing, nothing loads and the loading panel
            // stays over the form.
            if (File.Exists(webViewHelpUrl) && Uri.TryCreate(webViewHelpUrl, UriKind.Absolute, out Uri uri))
            {
                try
                {
                    await webViewBackFirst.EnsureCoreWebView2Async();
                    webViewBackFirst.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewBackFirst.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewBackFirst.CoreWebView2.ExecuteScriptAsync(
                        "window.addEventListener('contextmenu', window => {" +
                        "window.preventDefault();" +
                        "});");

                    webViewBackFirst.CoreWebView2.AddWebResourceRequestedFilter("*", Microsoft.Web.WebView2.Core.CoreWebView2WebResourceContext.All);
                    webViewBackFirst.CoreWebView2.NavigationCompleted += WebViewBackFirst_NavigationCompleted;
                    webViewBackFirst.CoreWebView2.WebMessageReceived += WebViewBackFirst_WebMessageReceived;
                    webViewBackFirst.Source = new Uri(webViewHelpUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewBackFirst: " + ex.Message);
                    // On an initialisation error the loading panel is removed, so it does not
                    // cover the form indefinitely.
                    loadingWait.Visible = false;
                    loadingWait.SendToBack();
                }
            }
        }

        /// <summary>
        /// Only a successful help-page load reveals the dialog. The script hides the scrollbars and
        /// adds a capture-phase mouseover listener that cancels events on links. The panel is then
        /// removed and the web views are re-stacked.
        /// </summary>
        private void WebViewBackFirst_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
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
                string javascript = @"
                document.addEventListener('mouseover', function(e) {
                    if (e.target && e.target.tagName === 'A') {
                        // محاولة لمنع ظهور التلميح - هذا الجزء قد لا يكون فعالاً
                        e.preventDefault();
                        e.stopPropagation();
                        return false;
                    }
                }, true); // استخدام 'true' لالتقاط الحدث في مرحلة الالتقاط
                ";
                webViewBackFirst.CoreWebView2.ExecuteScriptAsync(javascript);
                loadingWait.Visible = false;
                loadingWait.SendToBack();
                // The last BringToFront ends up topmost. The header sits above the buttons, which
                // sit above the help page, so the header's 3 px overlap covers the buttons' left
                // edge.
                webViewBackFirst.BringToFront();
                webViewTopHeaderButtons.BringToFront();
                webViewHeader.BringToFront();
            }
        }

        /// <summary>
        /// Each message is read in two passes. The first checks for "hide.menu" and deserialises a
        /// ClickEvent. The second routes by Type like the top-button handler, and also accepts
        /// "reply.gwu".
        /// </summary>
        private void WebViewBackFirst_WebMessageReceived(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewBackFirst.CoreWebView2 == null) return;
            try
            {
                var jsonMessageString = e.TryGetWebMessageAsString();
                // This return leaves the whole method, so an empty message also skips the second
                // pass.
                if (string.IsNullOrEmpty(jsonMessageString)) return;
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                using (JsonDocument doc = JsonDocument.Parse(jsonMessageString))
                {
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        if (typeElement.GetString() == "hide.menu")
                        {
                            JsonSerializer.Deserialize<ClickEvent>(jsonMessageString, options);
                        }
                    }
                    else
                    {
                        Console.WriteLine("Unknown message type");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("General error: " + ex.Message);
            }
            // The second pass reads and parses the same message again from scratch.
            if (webViewBackFirst.CoreWebView2 == null) return;
            try
            {
                var jsonMessageString = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(jsonMessageString)) return;
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                using (JsonDocument doc = JsonDocument.Parse(jsonMessageString))
                {
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        string getMessageType = typeElement.GetString();
                        WebViewMessage message = JsonSerializer.Deserialize<WebViewMessage>(jsonMessageString, options);
                        if (message != null)
                        {
                            string jMessage = message.JMessage ?? "Unknown";
                            Console.WriteLine($"Message Received - Type: {message.Type}, Target: {message.Target}, JMessage: {jMessage}");
                            switch (message.Type)
                            {
                                // "reply.gwu" goes straight to HandleButtonClick. It skips the
                                // click guard and the tooltip hide; for example, target canProceed
                                // with JMessage "yes" closes the dialog with OK.
                                case "reply.gwu":
                                    HandleButtonClick(message);
                                    break;
                                case "mouse.over":
                                    string tooltipText = GetTooltipTextForControl(message.Target, jMessage);
                                    Point mousePosition = Cursor.Position;
                                    ShowTooltipWithDelay(tooltipText, mousePosition);
                                    break;
                                case "mouse.out":
                                    HideCustomToolTip();
                                    break;
                                case "button.click":
                                    if (isHandlingClick) return;
                                    isHandlingClick = true;
                                    try
                                    {
                                        Console.WriteLine("Clicked 22222222 on button: " + message.Target);
                                        HideCustomToolTip();
                                        HandleButtonClick(message);
                                    }
                                    finally
                                    {
                                        isHandlingClick = false;
                                    }
                                    break;
                                default:
                                    Console.WriteLine("Unknown message type: " + message.Type);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        Console.WriteLine("Unknown message type");
                    }
                }
            }
            catch (JsonException jsonEx)
            {
                Console.WriteLine("JSON parsing error: " + jsonEx.Message + "\nJSON text: " + e.TryGetWebMessageAsString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("General error: " + ex.Message);
            }
        }

        /// <summary>
        /// Delays showing by 350 ms. Example: hover Close at 0 ms, then Minimize at 200 ms; the
        /// second call only updates the stored values, so the tick at 350 ms shows "Minimize" at
        /// the second position. The tick nulls the timer before showing, which lets a later hover
        /// start a fresh one.
        /// </summary>
        private void ShowTooltipWithDelay(string tooltipText, Point mousePosition)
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
            tooltipTimer = new Timer();
            tooltipTimer.Interval = 350;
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
        /// Only the close and minimize targets have text. Every other target gets an empty string,
        /// which ShowCustomToolTip ignores.
        /// </summary>
        private string GetTooltipTextForControl(string target, string message)
        {
            switch (target)
            {
                case "buttonClose":
                    return buttonClose_Tooltip;
                case "buttonMinimize":
                    return buttonMinimize_Tooltip;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Shows the tip 15 px below the cursor, converting screen to client coordinates, for 3000
        /// ms. An empty message returns before the visible flag is set. The flag is not cleared
        /// when the 3000 ms ends, only by HideCustomToolTip.
        /// </summary>
        private void ShowCustomToolTip(string message, Point mousePosition2)
        {
            if (string.IsNullOrEmpty(message)) return;
            if (tip == null)
            {
                tip = new CustomToolTip();
            }
            tip.SetToolTip(this, message);
            tip.Show(message, this, this.PointToClient(new Point(mousePosition2.X, mousePosition2.Y + 15)), 3000);
            isTooltipVisible = true;
        }

        /// <summary>
        /// Cancels any pending delay, hides the tip if it is active, and always clears the visible
        /// flag, so the next hover starts a new delay.
        /// </summary>
        private void HideCustomToolTip()
        {
            if (tooltipTimer != null && tooltipTimer.Enabled)
            {
                tooltipTimer.Stop();
                tooltipTimer.Dispose();
                tooltipTimer = null;
            }
            if (tip != null && tip.Active)
            {
                tip.Hide(this);
            }
            isTooltipVisible = false;
        }

        /// <summary>
        /// Only a single left click on the bare form area starts a window drag, which works by
        /// faking a caption-bar button-down through MoveForm. Clicks inside the web views do not
        /// reach this handler.
        /// </summary>
        private void ViewHelp_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks <= 1)
            {
                MoveForm.ReleaseCapture();
                MoveForm.SendMessage(this.Handle, MoveForm.WM_NCLBUTTONDOWN, MoveForm.HT_CAPTION, 0);
            }
        }

        private void ViewHelp_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing the cache makes the next Instance call build a new form.
            _instance = null;
        }

        private void ViewHelp_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The web views are disposed while the form is still closing, before FormClosed runs.
            HideAllControls();
        }

        /// <summary>
        /// Registers the four views under fixed keys, releases mouse capture, then disposes each
        /// view and removes it from the dictionary.
        /// </summary>
        private void HideAllControls()
        {
            webViews["webViewPage1"] = webViewBackBack;
            webViews["webViewPage2"] = webViewBackFirst;
            webViews["webViewPage3"] = webViewHeader;
            webViews["webViewPage4"] = webViewTopHeaderButtons;
            ReleaseCapture();
            // The loop enumerates a copy of the keys, because removing entries from a Dictionary
            // while enumerating it throws.
            foreach (string key in new List<string>(webViews.Keys))
            {
                if (webViews.TryGetValue(key, out WebView2 webView))
                {
                    webView.Dispose();
                    webViews.Remove(key);
                    webView = null;
                }
            }
        }

    }
}
