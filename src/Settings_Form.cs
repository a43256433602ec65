/*
 * Runs a borderless settings window whose interface is made of local HTML pages shown in WebView2
 * controls, with the saved values held in a single-row Settings table of the SQLite file
 * settings.db. The constructor reads the theme and shows a loading panel, then InitAsync loads a
 * 1x1 hidden page; when that page finishes navigating, its localStorage 'dark' flag picks the back
 * color and the four visible pages are started together. When the settings page loads, each value
 * is read from the database and written into the page's radios, selects and checkboxes by an
 * injected script. Changes the page posts back come through WebViewBackFirst_WebMessageReceived
 * and are queued with BeginInvoke to Update* methods; these save the value, show a CustomAlert
 * and, for most settings, pass it on to Main_Home.Instance. Dialogs open as modal overlays placed
 * over the form body, and closing the form disposes all four page views.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Forms;
using Stop_Automatic_Windows_Update.Core;
using System.Runtime.InteropServices;
using System.Security.Policy;
using Newtonsoft.Json;
using System.Diagnostics;
using Microsoft.Web.WebView2.Core;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text.Json;
using NAudio.Wave;
using static Stop_Automatic_Windows_Update.Main_Home;

namespace Stop_Automatic_Windows_Update
{
    /// <summary>
    /// Borderless, fixed-size form that holds its own designer section at the end. All visible
    /// content is rendered by the WebView2 controls declared there.
    /// </summary>
    public class Settings_Form : Form
    {
        

        /// <summary>
        /// Timer for a pending tooltip. ShowTooltipWithDelay creates it, and the tick or
        /// HideCustomToolTip disposes it and sets it back to null. A non-null, enabled timer means
        /// a tooltip is waiting to appear.
        /// </summary>
        private Timer tooltipTimer;
        /// <summary>
        /// Text of the most recent hover request. A newer hover overwrites it while the timer is
        /// still pending, so the tick shows the latest one.
        /// </summary>
        private string currentTooltipMessage;
        /// <summary>
        /// Screen position of the cursor for the most recent hover, in the coordinates
        /// Cursor.Position returns. It is converted to client coordinates only when the tooltip is
        /// shown.
        /// </summary>
        private Point currentTooltipPosition;
        /// <summary>
        /// Set true by ShowCustomToolTip and cleared only by HideCustomToolTip. While it is true,
        /// new hover requests only update the stored text and position and start no timer.
        /// </summary>
        private bool isTooltipVisible = false;
        /// <summary>
        /// Re-entry guard for "button.click" messages from the top header page. It is cleared in a
        /// finally block, so an exception during handling never leaves it stuck at true.
        /// </summary>
        private bool isHandlingClick = false;

        /// <summary>
        /// Only maxBorderSizeTop is read below; it is added to the overlay's Y position in
        /// ShowMessage and ShowGWU when the form is maximized. At 0 it adds nothing.
        /// </summary>
        private int maxBorderSizeTop = 0;
        private int maxBorderSizeRight = 0;
        private int maxBorderSizeLeft = 0;
        private int maxBorderSizeBottom = 0;

        /// <summary>
        /// Created on first use by ShowCustomToolTip and reused for every later tooltip on this
        /// form.
        /// </summary>
        private CustomToolTip tip;
        /// <summary>
        /// These four fields store the last checkbox state received from the settings page. Each is
        /// set just before the matching database update is queued.
        /// </summary>
        private bool startOnStartup;
        private bool alertSounds;
        private bool autoDisable;
        private bool playCongrats;
        /// <summary>
        /// Receives the out result of ShowMessage and ShowGWU. UpdateAutoDisableUpdate branches on
        /// its "OK" and "Cancel" values.
        /// </summary>
        private string dialogResult;
        /// <summary>
        /// Name of the SQLite file. Each connection string below writes out the same relative name
        /// directly, so the file is looked up from the process working directory.
        /// </summary>
        private const string databaseFile = "settings.db";


        private const int MAX_FLASHES = 33;

        /// <summary>
        /// Radio value for the scan animation, read from the database when the settings page loads
        /// and spliced into the page script as a quoted string.
        /// </summary>
        string animatedscanpic;
        /// <summary>
        /// Radio value for the check-running style, read on page load and compared against the
        /// 'check-running' radios in the page script.
        /// </summary>
        string scanstatusdivstyle;

        private int checkAfterSec;
        /// <summary>
        /// These cached values are filled by the Get* readers each time the settings page finishes
        /// loading. Their text is then written into the script that sets the page controls.
        /// </summary>
        private bool startprogramonstartup;
        private int checkupdaterunningeveryseconds;
        private int maxrowsstatuslog;
        private bool enablealertsounds;
        private bool playcongratsgifwhenupdaterunningstoped;
        private bool startcheckwhenopen;
        private bool autostopupdate;
        private bool autodisableupdate;
        /// <summary>
        /// Theme token read once in the constructor. Only the exact value "lite" selects the light
        /// loading colors; every other value, including the "null" and "error" fallbacks, selects
        /// the dark ones.
        /// </summary>
        private string apptheme;

        /// <summary>
        /// Reads apptheme from the first Settings row on a short-lived connection. A string comes
        /// back as is. An integer-like value becomes "true" for 1 and "false" for any other number.
        /// Any other value is returned as its ToString text. No row gives "null", and any
        /// exception, including a missing file or table, gives "error". The method never throws.
        /// </summary>
        private string GetAppThemeFromDatabase()
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                try
                {
                    connection.Open();

                    using (var command = new System.Data.SQLite.SQLiteCommand("SELECT apptheme FROM Settings LIMIT 1;", connection))
                    {
                        // ExecuteScalar returns null when the query yields no row, and DBNull when
                        // the column holds SQL NULL. DBNull's text is empty, so a NULL column ends
                        // up as an empty string in the last branch.
                        var result = command.ExecuteScalar();

                        Console.WriteLine($"Result from database apptheme: {result}");

                        if (result != null)
                        {
                            if (result is string stringValue)
                            {
                                Console.WriteLine("String Value: " + stringValue);
                                return stringValue;
                            }
                            else if (int.TryParse(result.ToString(), out int booleanValue))
                            {
                                Console.WriteLine($"Parsed Integer Value: {booleanValue}");
                                return booleanValue == 1 ? "true" : "false";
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

        /// <summary>
        /// Margins used when the form is not maximized to inset overlay dialogs from the form
        /// edges. Left and right (24 each) narrow the overlay by 48; top (65) moves it down and,
        /// together with bottom (20), shortens it by 85.
        /// </summary>
        private int minBorderSizeTop = 65;
        private int minBorderSizeLeft = 24;
        private int minBorderSizeRight = 24;
        private int minBorderSizeBottom = 20;

        /// <summary>
        /// Absolute paths built from the application base directory. Each is used both as a
        /// File.Exists check and as a file URI. webViewBackBackUrl is also the page the hidden
        /// webView21 loads.
        /// </summary>
        private string webViewBackBackUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/settingsformback.html"));
        private string webViewBackFirstUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/settingsformbackfirst.html"));
        private string webViewHeaderUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/settingsformheader.html"));
        private string webViewTopHeaderButtonsUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/settingsformtopheaderbuttonsp.html"));

        /// <summary>
        /// Tooltip texts for the top header buttons. GetTooltipTextForControl looks up only the
        /// close and minimize entries.
        /// </summary>
        private string buttonClose_Tooltip = "Close Dialog";
        private string buttonMinimize_Tooltip = "Minimize";
        private string buttonSettings_Tooltip = "Edit Settings";
        private string buttonHelp_Tooltip = "More About App";
        private string buttonLite_Tooltip = "Toggle Lite Theme";
        private string buttonColored_Tooltip = "Toggle Colored Theme";
        private string buttonLiteDarkLight_Tooltip = "Switch Light Mode";
        private string buttonLiteDarkDark_Tooltip = "Switch Dark Mode";

        private Random rand = new Random();

        /// <summary>
        /// Filled by HideAllControls just before it disposes each page view, then emptied as each
        /// one is disposed.
        /// </summary>
        private Dictionary<string, Microsoft.Web.WebView2.WinForms.WebView2> webViews = new Dictionary<string, Microsoft.Web.WebView2.WinForms.WebView2>();
        /// <summary>
        /// The order matters here. InitializeComponent must create labelLoading and loadingWait
        /// before the theme colors are applied to them. Reading Handle for AnimateWindow forces the
        /// window handle to be created inside the constructor.
        /// </summary>
        public Settings_Form()
        {
            InitializeComponent();

            // استدعاء الدالة ومعالجة القيمة المعادة
            apptheme = GetAppThemeFromDatabase();

            // Light colors for "lite"; the else branch covers every other returned token.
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

            // The loading panel covers the whole 900x500 client area until the top header buttons
            // page posts its first message.
            loadingWait.Visible = true;
            loadingWait.BringToFront();

            // InitAsync is not awaited. The constructor continues at once, and any exception
            // thrown inside the returned task is not observed here.
            InitAsync();
            WinAPI.AnimateWindow(this.Handle, 65, 16);
            new Core.DropShadow().ApplyShadows(this, 1);
        }

        /// <summary>
        /// Empty handler, wired to Load in InitializeComponent.
        /// </summary>
        private void SettingsForm_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Loads the background page into the hidden 1x1 webView21 so its localStorage can be read.
        /// The designer already creates webView21, so the null branch runs only if the field has
        /// been cleared. The NavigationCompleted handler can be attached only after the await,
        /// because CoreWebView2 is null until initialization completes.
        /// </summary>
        private async Task InitAsync()
        {
            if (webView21 == null)
            {
                webView21 = new Microsoft.Web.WebView2.WinForms.WebView2();
                this.Controls.Add(webView21);
            }
            webView21.Source = new Uri(webViewBackBackUrl);
            await webView21.EnsureCoreWebView2Async();
            webView21.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;

        }


        /// <summary>
        /// Runs on every completed navigation of webView21. It reads the page's localStorage 'dark'
        /// flag, sets the form's back color, shows the loading panel again, and starts all four
        /// page initializers. Any exception shows an error dialog with action "exit", which closes
        /// the form.
        /// </summary>
        private async void CoreWebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            try
            {
                // JSON.parse of a missing key gets null, and null || false gives false. A stored
                // 'true' parses to true. So the script result is a JSON boolean in the usual case.
                string script = @"
                    (function(){
                        const currentTheme = JSON.parse(window.localStorage.getItem('dark')) || false;
                        return currentTheme;
                    })();";


                // ExecuteScriptAsync returns the script's result JSON-encoded. Booleans arrive as
                // bare true or false, and strings arrive wrapped in double quotes.
                string result = await webView21.CoreWebView2.ExecuteScriptAsync(script);
                // Strips one pair of surrounding quotes. Example: the raw result "\"true\""
                // becomes true, which then matches the dark branch.
                if (result.StartsWith("\"") && result.EndsWith("\""))
                {
                    result = result.Substring(1, result.Length - 2);
                }

                // Only the exact text true selects the dark color. false, null, or anything else
                // selects the light pink.
                if (result == "true")
                {
                    this.BackColor = Color.FromArgb(35, 47, 63);
                }
                else
                {
                    this.BackColor = Color.FromArgb(253, 239, 245);
                }



                loadingWait.Visible = true;
                loadingWait.BringToFront();




                // All four initializers are async void, so they run concurrently and none is
                // awaited. Each one handles its own exceptions, and the surrounding catch never
                // sees them.
                InitializeWebViewBackBackAsync();
                InitializeWebViewBackFirstAsync();
                InitializeWebViewHeaderAsync();
                InitializeWebViewTopHeaderButtonsAsync();

            }
            catch (Exception ex)
            {
                Console.WriteLine("Error initializing the settings pages: " + ex.Message);
                ShowMessage("Error", ex.Message, "Error", "exit", "OK", out dialogResult);
                return;
            }

        }

        /// <summary>
        /// Prepares the close/minimize button strip. If the page file is missing, nothing is
        /// initialized and no dialog is shown. Because loadingWait is hidden only by this page's
        /// messages, the loading panel then stays up. On a core-initialization failure an error
        /// dialog opens and closes the form.
        /// </summary>
        private async void InitializeWebViewTopHeaderButtonsAsync()
        {
            if (File.Exists(webViewTopHeaderButtonsUrl) && Uri.TryCreate(webViewTopHeaderButtonsUrl, UriKind.Absolute, out Uri fileUri))
            {
                try
                {
                    await webViewTopHeaderButtons.EnsureCoreWebView2Async(null);
                    // Turns off browser accelerator keys and the built-in context menu. The
                    // injected listener also cancels contextmenu events in the document that is
                    // current at this moment.
                    webViewTopHeaderButtons.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewTopHeaderButtons.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewTopHeaderButtons.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");

                    // Registers a request filter for every URL and every resource context on this
                    // view.
                    webViewTopHeaderButtons.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);

                    // ربط الأحداث
                    webViewTopHeaderButtons.CoreWebView2.NavigationCompleted += WebViewTopHeaderButtons_NavigationCompleted;
                    // Both handlers are attached before Source is set (next statement), so the
                    // first load's completion and its messages are caught.
                    webViewTopHeaderButtons.CoreWebView2.WebMessageReceived += WebViewTopHeaderButtons_WebMessageReceived;

                    // تحميل الصفحة
                    webViewTopHeaderButtons.Source = new Uri(webViewTopHeaderButtonsUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewTopHeaderButtons: " + ex.Message);
                    ShowMessage("Error", ex.Message, "Error", "exit", "OK", out dialogResult);
                    return;
                }
            }
        }
        /// <summary>
        /// After a successful load, hides overflow and scrollbars in the page. The script result is
        /// not awaited.
        /// </summary>
        private void WebViewTopHeaderButtons_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                string jsCode = @"
                //document.documentElement.style.overflow = 'hidden';
                //document.body.style.overflow = 'hidden';
                document.documentElement.style.overflow = 'hidden';
                document.body.style.overflow = 'hidden';
                document.documentElement.style.scrollbarWidth = 'none';
                document.body.style.scrollbarWidth = 'none';
                document.body.style.setProperty('--webkit-scrollbar', 'none');
                ";

                webViewTopHeaderButtons.CoreWebView2.ExecuteScriptAsync(jsCode);
            }


        }
        /// <summary>
        /// Handles messages from the top header buttons page. Any message, even an empty one, first
        /// hides the loading panel. The JSON must have a string "type". "theme.Changed" is accepted
        /// and does nothing. Other types are bound to WebViewMessage case-insensitively and
        /// dispatched to tooltip or click handling. Parse errors and other exceptions are only
        /// logged.
        /// </summary>
        private void WebViewTopHeaderButtons_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewTopHeaderButtons.CoreWebView2 == null)
            {
                return;
            }

            try
            {
                loadingWait.Visible = false;
                loadingWait.SendToBack();

                // TryGetWebMessageAsString throws when the page posted a non-string value. That
                // ends up in the general catch below, after the loading panel has already been
                // hidden.
                string message = e.TryGetWebMessageAsString();

                if (string.IsNullOrEmpty(message))
                {
                    return;
                }

                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true // لتحويل camelCase إلى PascalCase
                };

                using JsonDocument doc = JsonDocument.Parse(message);
                // A missing "type" is only logged. A "type" that is not a JSON string makes
                // GetString throw, which the general catch handles.
                if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                {
                    string typeValue = typeElement.GetString();
                    if (typeValue == "theme.Changed")
                    {
                    }
                    else
                    {
                        WebViewMessage receivedMessage = System.Text.Json.JsonSerializer.Deserialize<WebViewMessage>(message, options);
                        if (receivedMessage == null)
                        {
                            return; // Handle the null case
                        }
                        // If it's not null, you can use it
                        var safePropertyValue = receivedMessage.JMessage ?? "خاصية مفقودة";
                        Console.WriteLine("Message Received - Type: " + receivedMessage.Type + ", Target: " + receivedMessage.Target + ", JMessage: " + safePropertyValue);
                        switch (receivedMessage.Type)
                        {
                            case "mouse.over":
                                string tooltipText = GetTooltipTextForControl(receivedMessage.Target, safePropertyValue);
                                // Cursor.Position is in screen coordinates. ShowCustomToolTip
                                // converts it with PointToClient.
                                Point mousePosition = Cursor.Position;
                                ShowTooltipWithDelay(tooltipText, mousePosition);
                                break;
                            case "mouse.out":
                                HideCustomToolTip();
                                break;
                            case "button.click":
                                // A click arriving while another is still being handled is
                                // dropped. HandleButtonClick only queues its action, so the flag
                                // covers just the queueing step and not the action itself.
                                if (isHandlingClick) break;
                                isHandlingClick = true;
                                try
                                {
                                    Console.WriteLine("Clicked on button: " + receivedMessage.Target);
                                    HideCustomToolTip();
                                    HandleButtonClick(receivedMessage);
                                }
                                finally
                                {
                                    isHandlingClick = false;
                                }
                                break;
                            default:
                                Console.WriteLine("Unknown message type: " + receivedMessage.Type);
                                break;
                        }
                    }
                }
                else
                {
                    Console.WriteLine("نوع الرسالة مفقود.");
                }

            }
            catch (System.Text.Json.JsonException jsonEx)
            {
                Console.WriteLine($"JSON parsing error: {jsonEx.Message}\nJSON text: {e.TryGetWebMessageAsString()}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"General error: {ex.Message}");
            }
        }
        /// <summary>
        /// Maps a clicked target to an action. Each action is queued with BeginInvoke, so it runs
        /// after the current WebView2 message handler returns. For close, this means the
        /// FormClosing disposal of the views happens outside that handler. Unknown targets are only
        /// logged.
        /// </summary>
        private void HandleButtonClick(WebViewMessage message)
        {
            switch (message.Target)
            {
                case "buttonClose":
                    Console.WriteLine("buttonClose...");
                    // thisClose moves focus and closes the form. FormClosing then disposes the
                    // page views.
                    this.BeginInvoke(new Action(thisClose));
                    break;
                case "buttonMinimize":
                    Console.WriteLine("buttonMinimize...");
                    // Queues thisMinimized, which shows a message box instead of changing
                    // WindowState.
                    this.BeginInvoke(new Action(thisMinimized));
                    break;
                case "buttonSettings":
                    Console.WriteLine("buttonSettings...");
                    // Queues ShowSettings, which only shows a message box.
                    this.BeginInvoke(new Action(ShowSettings));
                    break;
                default:
                    Console.WriteLine("Clicked unknown button: " + message.Target);
                    break;
            }
        }

        /// <summary>
        /// Shows a message box with fixed text.
        /// </summary>
        private void ShowHelp()
        {
            MessageBox.Show("ShowHelpMenuStrip");
        }

        private void ShowSettings()
        {
            MessageBox.Show("ShowSettings");
        }

        /// <summary>
        /// Shows a message box with fixed text and does not change the window state.
        /// </summary>
        private void thisMinimized()
        {
            MessageBox.Show("thisMinimized");
        }

        /// <summary>
        /// Focus is moved to the 1x1 buttonFalse before Close. Close raises FormClosing, where
        /// HideAllControls disposes the page views.
        /// </summary>
        private void thisClose()
        {
            buttonFalse.Focus();
            Close();
        }

        /// <summary>
        /// Debounces hover tooltips with a one-shot 350 ms timer. If a timer is pending or a
        /// tooltip is visible, only the stored text and position are updated. Example: hover A at 0
        /// ms and hover B at 200 ms give a tooltip at 350 ms showing B at B's position. While a
        /// tooltip is visible, new hovers start nothing until HideCustomToolTip runs.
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
            // A new timer is created for each pending tooltip. HideCustomToolTip or the tick
            // disposes it.
            tooltipTimer = new Timer
            {
                Interval = 350
            };
            // A WinForms Timer ticks on the UI thread, so the form's tooltip state can be read and
            // changed here directly.
            tooltipTimer.Tick += (s, args) =>
            {
                // The timer is stopped, disposed and nulled before showing. This resets the
                // "pending" state checked at the top of ShowTooltipWithDelay.
                tooltipTimer.Stop();
                tooltipTimer.Dispose();
                tooltipTimer = null;
                    // The stored fields, not the values captured when the timer started, are
                    // shown. This is how the latest hover wins.
                    ShowCustomToolTip(currentTooltipMessage, currentTooltipPosition);
                
            };


            tooltipTimer.Start();
        }


        /// <summary>
        /// Looks up tooltip text by target id alone; the message argument does not affect the
        /// result. Unknown targets return "". ShowCustomToolTip skips empty text, so no tooltip
        /// appears and isTooltipVisible stays false.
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
        /// Shows the tooltip 15 pixels below the cursor for 3000 ms, in this form's client
        /// coordinates. isTooltipVisible stays true after those 3000 ms and is cleared only by
        /// HideCustomToolTip. New hovers stay suppressed until a mouse-out, a click, or a checkbox
        /// change calls it.
        /// </summary>
        private void ShowCustomToolTip(string message, Point mousePosition2)
        {
            // Empty or null text returns before anything is shown and before isTooltipVisible is
            // set.
            if (string.IsNullOrEmpty(message)) return;
            if (tip == null)
            {
                tip = new CustomToolTip();
            }

            tip.SetToolTip(this, message);

            // Example: cursor at screen (500, 300) with the form's client origin at (100, 100)
            // puts the tooltip at client (400, 215).
            tip.Show(message, this, PointToClient(new Point(mousePosition2.X, mousePosition2.Y + 15)), 3000);

            isTooltipVisible = true;

        }

        /// <summary>
        /// Cancels a pending timer and hides a visible tooltip. It always clears isTooltipVisible,
        /// so the next hover can start a new timer. Calling it with nothing shown or pending is
        /// harmless.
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
        /// Prepares the title header page in the same sequence as the button strip. A missing file
        /// is silently skipped, and initialization errors are only logged, with no dialog and no
        /// close.
        /// </summary>
        private async void InitializeWebViewHeaderAsync()
        {
            if (File.Exists(webViewHeaderUrl) && Uri.TryCreate(webViewHeaderUrl, UriKind.Absolute, out Uri fileUri))
            {
                try
                {
                    await webViewHeader.EnsureCoreWebView2Async(null);
                    webViewHeader.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewHeader.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewHeader.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");

                    webViewHeader.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);

                    // ربط الأحداث
                    webViewHeader.CoreWebView2.NavigationCompleted += WebViewHeader_NavigationCompleted;
                    webViewHeader.CoreWebView2.WebMessageReceived += WebViewHeader_WebMessageReceived;

                    // تحميل الصفحة
                    webViewHeader.Source = new Uri(webViewHeaderUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewHeader: " + ex.Message);
                    return;
                }
            }
        }
        /// <summary>
        /// After a successful header load, hides overflow and scrollbars in that page.
        /// </summary>
        private void WebViewHeader_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                string jsCode = @"
                //document.documentElement.style.overflow = 'hidden';
                //document.body.style.overflow = 'hidden';
                document.documentElement.style.overflow = 'hidden';
                document.body.style.overflow = 'hidden';
                document.documentElement.style.scrollbarWidth = 'none';
                document.body.style.scrollbarWidth = 'none';
                document.body.style.setProperty('--webkit-scrollbar', 'none');
                ";

                webViewHeader.CoreWebView2.ExecuteScriptAsync(jsCode);
            }


        }
        /// <summary>
        /// Attached for the header page, but has no body, so messages from that page are ignored.
        /// </summary>
        private void WebViewHeader_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
        }
        /// <summary>
        /// Prepares the full-size background page. A missing file is skipped, and initialization
        /// errors are only logged.
        /// </summary>
        private async void InitializeWebViewBackBackAsync()
        {
            if (File.Exists(webViewBackBackUrl) && Uri.TryCreate(webViewBackBackUrl, UriKind.Absolute, out Uri fileUri))
            {
                try
                {
                    await webViewBackBack.EnsureCoreWebView2Async(null);
                    webViewBackBack.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewBackBack.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewBackBack.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");

                    webViewBackBack.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);

                    // ربط الأحداث
                    webViewBackBack.CoreWebView2.NavigationCompleted += WebViewBackBack_NavigationCompleted;
                    webViewBackBack.CoreWebView2.WebMessageReceived += WebViewBackBack_WebMessageReceived;

                    // تحميل الصفحة
                    webViewBackBack.Source = new Uri(webViewBackBackUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewBackBack: " + ex.Message);
                    return;
                }
            }
        }
        /// <summary>
        /// After a successful background page load, hides overflow and scrollbars.
        /// </summary>
        private void WebViewBackBack_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                string jsCode = @"
                //document.documentElement.style.overflow = 'hidden';
                //document.body.style.overflow = 'hidden';
                document.documentElement.style.overflow = 'hidden';
                document.body.style.overflow = 'hidden';
                document.documentElement.style.scrollbarWidth = 'none';
                document.body.style.scrollbarWidth = 'none';
                document.body.style.setProperty('--webkit-scrollbar', 'none');
                ";

                webViewBackBack.CoreWebView2.ExecuteScriptAsync(jsCode);
            }


        }
        /// <summary>
        /// Messages from the background page are received here and ignored, since the handler has
        /// no body.
        /// </summary>
        private void WebViewBackBack_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
        }

        /// <summary>
        /// Prepares the settings page. Unlike the other three pages, both failure paths here end
        /// the form. A missing file shows an error dialog immediately. An initialization exception
        /// shows one through BeginInvoke. Both use action "exit", which closes the form after the
        /// dialog.
        /// </summary>
        private async void InitializeWebViewBackFirstAsync()
        {
            if (File.Exists(webViewBackFirstUrl) && Uri.TryCreate(webViewBackFirstUrl, UriKind.Absolute, out Uri fileUri))
            {
                try
                {
                    await webViewBackFirst.EnsureCoreWebView2Async(null);
                    webViewBackFirst.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewBackFirst.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewBackFirst.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");

                    webViewBackFirst.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);

                    // ربط الأحداث
                    webViewBackFirst.CoreWebView2.NavigationCompleted += WebViewBackFirst_NavigationCompleted;
                    webViewBackFirst.CoreWebView2.WebMessageReceived += WebViewBackFirst_WebMessageReceived;

                    // تحميل الصفحة
                    webViewBackFirst.Source = new Uri(webViewBackFirstUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewBackFirst: " + ex.Message);
                    // The dialog is queued rather than shown inside the catch. The lambda captures
                    // ex and runs after this method has returned.
                    this.BeginInvoke(new Action(() =>
                    {
                        ShowMessage("Error", ex.Message, "Error", "exit", "OK", out dialogResult);
                    }));
                    return;
                }
            }
            else
            {
                ShowMessage("Error", "DLL initialization error occurred, please check dll file: backFirst.dll", "Error", "exit", "OK", out dialogResult);
            }
        }
        /// <summary>
        /// When the settings page loads successfully, reads nine settings from the database, each
        /// on its own connection. It hides scrollbars and then injects a script that sets the
        /// page's controls to those values. The Get* readers have no catch of their own, so a
        /// database exception leaves this handler before either script runs.
        /// </summary>
        private void WebViewBackFirst_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {


            if (e.IsSuccess)
            {
                startprogramonstartup = GetStartProgramOnStartup();
                checkupdaterunningeveryseconds = GetCheckUpdateRunningEverySeconds();
                maxrowsstatuslog = GetMaxRowsStatusLog();
                scanstatusdivstyle = GetScanStatusDivStyle();
                animatedscanpic = GetAnimatedScanPic();
                enablealertsounds = GetEnableAlertSounds();
                playcongratsgifwhenupdaterunningstoped = GetPlayCongratsGifWhenUpdateRunningStoped();
                autostopupdate = GetAutoStopFromDatabase();
                autodisableupdate = GetAutoDisableUpdate();

                string jsCode = @"
                //document.documentElement.style.overflow = 'hidden';
                //document.body.style.overflow = 'hidden';
                document.documentElement.style.overflow = 'hidden';
                document.body.style.overflow = 'hidden';
                document.documentElement.style.scrollbarWidth = 'none';
                document.body.style.scrollbarWidth = 'none';
                document.body.style.setProperty('--webkit-scrollbar', 'none');
                ";

                webViewBackFirst.CoreWebView2.ExecuteScriptAsync(jsCode);


                // Doubled braces become literal JavaScript braces. Only names inside single braces
                // are C# values. The bare names in the two if tests are JavaScript identifiers
                // resolved in the page. Bools are written as lowercase true or false literals. The
                // two style strings go in single quotes, and the two numbers go in raw. Select
                // options are matched with loose ==, so the number 3000 selects an option whose
                // value is "3000".
                string script = $@"
                try {{
                    let checkRunningRadios = document.querySelectorAll('input[name=""check-running""]');
                    checkRunningRadios.forEach(radio => {{
                        if (radio.value == '{scanstatusdivstyle}') {{ // مقارنة قيمة الراديو مع قيمة scanstatusdivstyle من C#
                            radio.checked = true;
                        }}
                    }});
                    // **Radio Button Elements (عناصر Radio Button) - مجموعة scan-animation**
                    let scanAnimationRadios = document.querySelectorAll('input[name=""scan-animation""]');
                    scanAnimationRadios.forEach(radio => {{
                        if (radio.value == '{animatedscanpic}') {{ // مقارنة قيمة الراديو مع قيمة animatedscanpic من C#
                            radio.checked = true;
                        }}
                    }});
                    //alert('checkupdaterunningeveryseconds: ' + {checkupdaterunningeveryseconds});
                    let checkUpdateSelect = document.getElementById('checkupdaterunningeveryseconds');
                    if (checkupdaterunningeveryseconds) {{ // تحقق من وجود قيمة
                        console.log('checkupdaterunningeveryseconds: ' + {checkupdaterunningeveryseconds});
                        for (let i = 0; i < checkUpdateSelect.options.length; i++) {{
                            console.log('checkUpdateSelect.options.value: ' + checkUpdateSelect.options[i].value + {checkupdaterunningeveryseconds});
                            if (checkUpdateSelect.options[i].value == {checkupdaterunningeveryseconds}) {{
                                checkUpdateSelect.selectedIndex = i;
                            break; // اخرج من الحلقة بعد العثور على القيمة
                            }}
                        }}
                    }}
                    //alert('scanStatusDivStyle: ' + {scanstatusdivstyle});
                    //console.log('scanStatusDivStyle: ' + {scanstatusdivstyle});
                    let maxRowsSelect = document.getElementById('maxrowsstatuslog');
                    if (maxrowsstatuslog) {{ // تحقق من وجود قيمة
                        console.log('maxrowsstatuslog: ' + {maxrowsstatuslog});
                        for (let i = 0; i < maxRowsSelect.options.length; i++) {{
                            console.log('maxRowsSelect.options.value: ' + maxRowsSelect.options[i].value + {maxrowsstatuslog});
                            if (maxRowsSelect.options[i].value == {maxrowsstatuslog}) {{
                                maxRowsSelect.selectedIndex = i;
                            break; // اخرج من الحلقة بعد العثور على القيمة
                            }}
                        }}
                    }}
                    document.getElementById('startprogramonstartupcheckbox').checked = {startprogramonstartup.ToString().ToLower()};
                    document.getElementById('enablealertsoundscheckbox').checked = {enablealertsounds.ToString().ToLower()};
                    document.getElementById('playcongratsgifwhenupdaterunningstopedcheckbox').checked = {playcongratsgifwhenupdaterunningstoped.ToString().ToLower()};
                    document.getElementById('autodisableupdatecheckbox').checked = {autodisableupdate.ToString().ToLower()};
                    if ({playcongratsgifwhenupdaterunningstoped.ToString().ToLower()}) {{
                        //alert();
                        document.getElementById(""congratsimg"").classList.remove('hidden');
                    }} else {{
                        //alert();
                        document.getElementById(""congratsimg"").classList.add('hidden');
                    }}
                }} catch (error) {{
                    console.error('There was an error setting the checkbox state.: ', error);
		            window.chrome.webview.postMessage('error:' + error.message); // إرسال الخطأ إلى C#
                }}";
                // Errors inside the script are posted back as plain 'error:' strings.
                // WebViewBackFirst_WebMessageReceived cannot parse these as JSON and drops them.
                try
                {
                    // The call is not awaited, so this catch sees only exceptions raised before
                    // the returned task is created.
                    webViewBackFirst.CoreWebView2.ExecuteScriptAsync(script);
                }
                catch (Exception ex)
                {

                    return;
                }
            }
        }
    


        /// <summary>
        /// Returns the first row's animatedscanpic as text. No row gives string.Empty. A NULL
        /// column also gives an empty string through DBNull's text. Connection or query failures
        /// propagate to the caller.
        /// </summary>
        public string GetAnimatedScanPic()
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                using (var command = new System.Data.SQLite.SQLiteCommand("SELECT animatedscanpic FROM Settings LIMIT 1;", connection))
                {
                    var result = command.ExecuteScalar();

                    Console.WriteLine($"Result from database animatedscanpic: {result}");

                    if (result != null)
                    {
                        string stringValue = result.ToString();
                        Console.WriteLine("String Value: " + stringValue);
                        return stringValue;
                    }
                    else
                    {
                        Console.WriteLine("No result returned from database.");
                    }
                }
            }

            return string.Empty;
        }


        /// <summary>
        /// Same reading rules as GetAnimatedScanPic, applied to scanstatusdivstyle. The value is
        /// later matched against the 'check-running' radio values in the page.
        /// </summary>
        public string GetScanStatusDivStyle()
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                using (var command = new System.Data.SQLite.SQLiteCommand("SELECT scanstatusdivstyle FROM Settings LIMIT 1;", connection))
                {
                    var result = command.ExecuteScalar();

                    Console.WriteLine($"Result from database scanstatusdivstyle: {result}");

                    if (result != null)
                    {
                        string stringValue = result.ToString();
                        Console.WriteLine("String Value: " + stringValue);
                        return stringValue;
                    }
                    else
                    {
                        Console.WriteLine("No result returned from database.");
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads a flag that may arrive as a bool or as integer-like text. A bool is returned as
        /// is. An integer is true only when it equals 1, so 2 gives false. Text such as "True"
        /// fails int parsing and gives false. No row or NULL also gives false. Exceptions
        /// propagate.
        /// </summary>
        private bool GetPlayCongratsGifWhenUpdateRunningStoped()
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                using (var command = new System.Data.SQLite.SQLiteCommand("SELECT playcongratsgifwhenupdaterunningstoped FROM Settings LIMIT 1;", connection))
                {
                    var result = command.ExecuteScalar();

                    Console.WriteLine($"Result from database playcongratsgifwhenupdaterunningstoped: {result}");

                    if (result != null)
                    {
                        if (result is bool boolValue)
                        {
                            Console.WriteLine($"Boolean Value: {boolValue}");
                            return boolValue;
                        }
                        else if (int.TryParse(result.ToString(), out int booleanValue))
                        {
                            Console.WriteLine($"Parsed Integer Value: {booleanValue}");
                            return (booleanValue == 1);
                        }
                        else
                        {
                            Console.WriteLine("Failed to parse the value.");
                        }
                    }
                    else
                    {
                        Console.WriteLine("No result returned from database.");
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads enablealertsounds with the same rules: a bool is returned directly, an integer is
        /// true only for 1, and everything else, including no row, is false.
        /// </summary>
        private bool GetEnableAlertSounds()
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                using (var command = new System.Data.SQLite.SQLiteCommand("SELECT enablealertsounds FROM Settings LIMIT 1;", connection))
                {
                    var result = command.ExecuteScalar();

                    Console.WriteLine($"Result from database enablealertsounds: {result}");

                    if (result != null)
                    {
                        if (result is bool boolValue)
                        {
                            Console.WriteLine($"Boolean Value: {boolValue}");
                            return boolValue;
                        }
                        else if (int.TryParse(result.ToString(), out int booleanValue))
                        {
                            Console.WriteLine($"Parsed Integer Value: {booleanValue}");
                            return (booleanValue == 1);
                        }
                        else
                        {
                            Console.WriteLine("Failed to parse the value.");
                        }
                    }
                    else
                    {
                        Console.WriteLine("No result returned from database.");
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Reads an integer setting. Integer parsing is tried first. A bool reaches the second
        /// branch only because its text, "True" or "False", fails int parsing; it then maps to 1 or
        /// 0. Anything unparsable, no row, or NULL gives 0. Example: a stored "500" returns 500.
        /// </summary>
        private int GetMaxRowsStatusLog()
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                using (var command = new System.Data.SQLite.SQLiteCommand("SELECT maxrowsstatuslog FROM Settings LIMIT 1;", connection))
                {
                    var result = command.ExecuteScalar();

                    Console.WriteLine($"Result from database maxrowsstatuslog: {result}");

                    if (result != null)
                    {
                        if (int.TryParse(result.ToString(), out int intValue))
                        {
                            Console.WriteLine($"Integer Value: {intValue}");
                            return intValue;
                        }
                        else if (result is bool boolValue)
                        {
                            Console.WriteLine($"Boolean Value: {boolValue}");
                            return boolValue ? 1 : 0; // تحويل القيمة المنطقية إلى عدد صحيح

                        }
                        else
                        {
                            Console.WriteLine("Failed to parse the value as int or bool.");
                        }
                    }
                    else
                    {
                        Console.WriteLine("No result returned from database.");
                    }
                }
            }

            return 0;
        }
        /// <summary>
        /// Same rules as GetMaxRowsStatusLog. The value is the check interval that
        /// UpdateCheckUpdateRunningEverySeconds treats as milliseconds; 0 means it was missing or
        /// unparsable.
        /// </summary>
        private int GetCheckUpdateRunningEverySeconds()
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                using (var command = new System.Data.SQLite.SQLiteCommand("SELECT checkupdaterunningeveryseconds FROM Settings LIMIT 1;", connection))
                {
                    var result = command.ExecuteScalar();

                    Console.WriteLine($"Result from database checkupdaterunningeveryseconds: {result}");

                    if (result != null)
                    {
                        if (int.TryParse(result.ToString(), out int intValue))
                        {
                            Console.WriteLine($"Integer Value: {intValue}");
                            return intValue;
                        }
                        else if (result is bool boolValue)
                        {
                            Console.WriteLine($"Boolean Value: {boolValue}");
                            return boolValue ? 1 : 0; // تحويل القيمة المنطقية إلى عدد صحيح

                        }
                        else
                        {
                            Console.WriteLine("Failed to parse the value as int or bool.");
                        }
                    }
                    else
                    {
                        Console.WriteLine("No result returned from database.");
                    }
                }
            }

            return 0;

        }
        /// <summary>
        /// Reads startprogramonstartup: a bool directly, an integer as true only for 1, and false
        /// for anything else or no row. Open or query failures throw to the caller.
        /// </summary>
        private bool GetStartProgramOnStartup()
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                using (var command = new System.Data.SQLite.SQLiteCommand("SELECT startprogramonstartup FROM Settings LIMIT 1;", connection))
                {
                    var result = command.ExecuteScalar();

                    Console.WriteLine($"Result from database startprogramonstartup: {result}");

                    if (result != null)
                    {
                        if (result is bool boolValue)
                        {
                            Console.WriteLine($"Boolean Value: {boolValue}");
                            return boolValue;
                        }
                        else if (int.TryParse(result.ToString(), out int booleanValue))
                        {
                            Console.WriteLine($"Parsed Integer Value: {booleanValue}");
                            return (booleanValue == 1);
                        }
                        else
                        {
                            Console.WriteLine("Failed to parse the value.");
                        }
                    }
                    else
                    {
                        Console.WriteLine("No result returned from database.");
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads autodisableupdate with the same bool-or-integer rule. Only 1 or true yields true.
        /// </summary>
        private bool GetAutoDisableUpdate()
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                using (var command = new System.Data.SQLite.SQLiteCommand("SELECT autodisableupdate FROM Settings LIMIT 1;", connection))
                {
                    var result = command.ExecuteScalar();

                    Console.WriteLine($"Result from database autodisableupdate: {result}");

                    if (result != null)
                    {
                        if (result is bool boolValue)
                        {
                            Console.WriteLine($"Boolean Value: {boolValue}");
                            return boolValue;
                        }
                        else if (int.TryParse(result.ToString(), out int booleanValue))
                        {
                            Console.WriteLine($"Parsed Integer Value: {booleanValue}");
                            return (booleanValue == 1);
                        }
                        else
                        {
                            Console.WriteLine("Failed to parse the value.");
                        }
                    }
                    else
                    {
                        Console.WriteLine("No result returned from database.");
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads autostopupdate with the same rule. Its result is stored in autostopupdate but is
        /// not part of the page script built on load.
        /// </summary>
        private bool GetAutoStopFromDatabase()
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                using (var command = new System.Data.SQLite.SQLiteCommand("SELECT autostopupdate FROM Settings LIMIT 1;", connection))
                {
                    var result = command.ExecuteScalar();

                    Console.WriteLine($"Result from database autostopupdate: {result}");

                    if (result != null)
                    {
                        if (result is bool boolValue)
                        {
                            Console.WriteLine($"Boolean Value: {boolValue}");
                            return boolValue;
                        }
                        else if (int.TryParse(result.ToString(), out int booleanValue))
                        {
                            Console.WriteLine($"Parsed Integer Value: {booleanValue}");
                            return (booleanValue == 1);
                        }
                        else
                        {
                            Console.WriteLine("Failed to parse the value.");
                        }
                    }
                    else
                    {
                        Console.WriteLine("No result returned from database.");
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads each settings-page message twice. The first pass uses System.Text.Json: for type
        /// "hide.menu" it binds a ClickEvent, and its errors are only logged. The second pass uses
        /// Newtonsoft and does the real dispatch by "type": select, checkbox, mouse, button or
        /// radio.change. Every setting change is queued with BeginInvoke to an Update* method.
        /// Parse or conversion failures in the second pass end the method silently.
        /// </summary>
        private void WebViewBackFirst_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewBackFirst.CoreWebView2 == null)
            {
                return;
            }

            try
            {

                string message = e.TryGetWebMessageAsString();

                // An empty message returns here and skips the second pass as well.
                if (string.IsNullOrEmpty(message))
                {
                    return;
                }

                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true // لتحويل camelCase إلى PascalCase
                };

                using JsonDocument doc = JsonDocument.Parse(message);
                if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                {

                    string typeValue = typeElement.GetString();
                    if (typeValue == "hide.menu")
                    {
                        ClickEvent receivedMessage = System.Text.Json.JsonSerializer.Deserialize<ClickEvent>(message, options);

                    }
                }
                else
                {
                    Console.WriteLine("Unknown message type");
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine($"General error: {ex.Message}");
            }

          


            // Runs even when the first pass failed. For non-JSON text, such as the page's 'error:'
            // strings, DeserializeObject throws JsonReaderException, which the catch below
            // swallows.
            try
            {
                string webMessageJson = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(webMessageJson))
                {
                    return;
                }

                // The message is parsed into a dynamic object so that "type" can be read before
                // choosing a concrete message class. A JSON array here makes the .type access
                // throw, and the general catch returns.
                dynamic parsedMessage = JsonConvert.DeserializeObject<dynamic>(webMessageJson);
                if (parsedMessage == null || parsedMessage.type == null)
                {
                    return;
                }
                string messageType = parsedMessage.type.ToString();

                switch (messageType)
                {
                    case "select":
                        SelectMessage selectMessage = JsonConvert.DeserializeObject<SelectMessage>(webMessageJson);
                        if (selectMessage != null)
                        {
                            switch (selectMessage.id)
                            {
                                case "checkupdaterunningeveryseconds":
                                    // int.Parse runs before queuing. Non-numeric text throws
                                    // FormatException, the general catch returns, and nothing is
                                    // saved.
                                    int checkInterval = int.Parse(selectMessage.value);
                                    this.BeginInvoke(new Action(() =>
                                    {
                                        UpdateCheckUpdateRunningEverySeconds(checkInterval);
                                    }));

                                    break;

                                case "maxrowsstatuslog":
                                    // Same parse-then-queue order as the interval: an unparsable
                                    // row count is dropped before any update is queued.
                                    int maxRows = int.Parse(selectMessage.value);
                                    this.BeginInvoke(new Action(() =>
                                    {
                                        UpdateMaxRowsStatusLog(maxRows);
                                    }));

                                    break;

                                default:
                                    break;
                            }

                        }
                        break;

                    case "checkbox":
                        CheckboxMessage checkboxMessage = JsonConvert.DeserializeObject<CheckboxMessage>(webMessageJson);
                        if (checkboxMessage != null)
                        {
                            switch (checkboxMessage.id)
                            {
                                case "startprogramonstartupcheckbox":
                                    // Each checkbox case records the state in a field, hides any
                                    // tooltip, and queues the database update. The queued lambda
                                    // reads the same checkboxMessage object later on the UI
                                    // thread.
                                    startOnStartup = checkboxMessage.@checked;
                                    HideCustomToolTip();
                                    this.BeginInvoke(new Action(() =>
                                    {
                                        UpdateStartProgramOnStartup(checkboxMessage.@checked);
                                    }));

                                    break;
                                case "enablealertsoundscheckbox":
                                    alertSounds = checkboxMessage.@checked;
                                    HideCustomToolTip();
                                    this.BeginInvoke(new Action(() =>
                                    {
                                        UpdateEnableAlertSounds(checkboxMessage.@checked);
                                    }));

                                    break;

                                case "autodisableupdatecheckbox":
                                    // The autodisable case goes through UpdateAutoDisableUpdate,
                                    // which asks for confirmation before saving a true value.
                                    autoDisable = checkboxMessage.@checked;
                                    HideCustomToolTip();
                                    this.BeginInvoke(new Action(() =>
                                    {
                                        UpdateAutoDisableUpdate(checkboxMessage.@checked);
                                    }));

                                    break;

                                case "playcongratsgifwhenupdaterunningstopedcheckbox":
                                    playCongrats = checkboxMessage.@checked;
                                    HideCustomToolTip();
                                    this.BeginInvoke(new Action(() =>
                                    {
                                        UpdatePlayCongratsGifWhenUpdateRunningStoped(checkboxMessage.@checked);
                                    }));

                                    break;

                                default:
                                    break;
                            }

                        }
                        break;

                    case "mouse":
                        MouseMessage mouseMessage = JsonConvert.DeserializeObject<MouseMessage>(webMessageJson);
                        if (mouseMessage != null)
                        {
                            // Only "mouse.over" and "mouse.out" are acted on. An unknown target
                            // still gets the non-empty text "Unknown Element", so unlike the top
                            // header page a tooltip is shown for it.
                            if (mouseMessage.@event == "mouse.over")
                            {

                                string tooltipText;
                                switch (mouseMessage.target)
                                {
                                    case "startcheckwhenopencheckboxDiv":
                                        tooltipText = "Start Check Process When Program Opened";
                                        break;
                                    case "autostopupdatecheckboxDiv":
                                        tooltipText = "Automatically Stop Updates When Active";
                                        break;

                                    case "autodisableupdatecheckboxDiv":
                                        tooltipText = "Automatically Disable Windows Updates Permanently If Not Needed";
                                        break;
                                    default:
                                        tooltipText = "Unknown Element";
                                        break;
                                }

                                Point mousepoint = Cursor.Position;
                                ShowTooltipWithDelay(tooltipText, mousepoint);
                            }
                            else if (mouseMessage.@event == "mouse.out")
                            {
                                HideCustomToolTip();
                            }
                        }
                        break;

                    case "button":

                        ButtonMessage buttonMessage = JsonConvert.DeserializeObject<ButtonMessage>(webMessageJson);
                        if (buttonMessage != null)
                        {
                            // A "button" message for this id only shows an informational dialog
                            // with action "none", so the form stays open. Checkbox state changes
                            // for the same id arrive as "checkbox" messages instead.
                            if (buttonMessage.id == "autodisableupdatecheckbox")
                            {
                                this.BeginInvoke(new Action(() =>
                                {
                                    ShowMessage("Critical Message", "The automatic Windows Update disable button is no longer directly available.\r\n You can now control update behavior through the program's settings.\r\n Please open the program settings to configure your preferred options.", "Error", "none", "OK", out dialogResult);
                                }));

                                HideCustomToolTip();
                            }
                            // Only hides the tooltip; no other action is taken for this button.
                            if (buttonMessage.id == "startresumecheckbutton")
                            {
                                HideCustomToolTip();
                            }
                        }
                        break;
                    case "radio.change":
                        RadioMessage radioMessage = JsonConvert.DeserializeObject<RadioMessage>(webMessageJson);
                        if (radioMessage != null)
                        {
                            // Reads the nested jmessage object. If jmessage is missing, these
                            // reads throw a NullReferenceException, which the general catch
                            // handles by returning silently.
                            string jsgroup = radioMessage.jmessage.group;
                            string jsid = radioMessage.jmessage.id;
                            string jsvalue = radioMessage.jmessage.value;
                            bool jsChecked = radioMessage.jmessage.@checked;
                            switch (jsgroup)
                            {
                                case "check-running":
                                    switch (jsid)
                                    {
                                        // Both check-running ids are passed through unchanged as
                                        // the stored style value.
                                        case "checkrunningupper":
                                            this.BeginInvoke(new Action(() =>
                                            {
                                                UpdateCheckRunningStatus("checkrunningupper");
                                            }));

                                            break;

                                        case "checkrunninglower":
                                            this.BeginInvoke(new Action(() =>
                                            {
                                                UpdateCheckRunningStatus("checkrunninglower");
                                            }));

                                            break;

                                        default:
                                            break;
                                    }
                                    break;

                                case "scan-animation":
                                    switch (jsid)
                                    {
                                        // Page ids are mapped to stored tokens: animation1 to
                                        // "animfiles" and animation2 to "animbird". Other ids in
                                        // this group are ignored.
                                        case "animation1":
                                            this.BeginInvoke(new Action(() =>
                                            {
                                                UpdateScanAnimationType("animfiles");
                                            }));

                                            break;

                                        case "animation2":
                                            this.BeginInvoke(new Action(() =>
                                            {
                                                UpdateScanAnimationType("animbird");
                                            }));

                                            break;
                                    }
                                    break;





                                default:
                                    break;


                            }

                            // Reached only after the group switch finishes without an exception.
                            System.Console.WriteLine($"Radio Change: Group={jsgroup}, ID={jsid}, Value={jsvalue}, Checked={jsChecked}");
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (JsonReaderException ex)
            {
                return;
            }
            catch (Exception ex)
            {
                return;
            }
        }

        /// <summary>
        /// Saves the check-status style, then reports it. The parameter shadows the field of the
        /// same name. "checkrunningupper" is labelled "Bottom", and any other value "Top"; the
        /// label is used only in the alert text. Only on a successful save is the value passed to
        /// Main_Home.Instance.
        /// </summary>
        private void UpdateCheckRunningStatus(string scanstatusdivstyle)
        {
            string numberPosition;
            numberPosition = "";
            if (scanstatusdivstyle == "checkrunningupper")
            {
                numberPosition = "Bottom";
            }
            else
            {
                numberPosition = "Top";
            }



            if (UpdateScanStatusDivStyleInDatabase(scanstatusdivstyle))
            {
                CustomAlert(10000, "Check Status Style", "Number in Check Status has been successfully placed on [" + numberPosition + "]  ", CustomAlertBox.enmType.Info, "UpdateCheckRunningStatus_yes[" + scanstatusdivstyle + "]");
                Main_Home.Instance.UpdateCheckRunningStatus(scanstatusdivstyle);

            }
            else
            {
                CustomAlert(10000, "Check Status Style", "Error\r\nCould not change Check Status Style to placed Number on [" + numberPosition + "] ", CustomAlertBox.enmType.Error, "UpdateCheckRunningStatus_no[" + scanstatusdivstyle + "]");
            }


            Console.WriteLine("UpdateCheckRunningStatus scanstatusdivstyle: " + scanstatusdivstyle);
        }
        /// <summary>
        /// The UPDATE has no WHERE clause, so it sets the column in every Settings row. The method
        /// returns true when at least one row changed. An empty table affects 0 rows and returns
        /// false, and any exception returns false. The value is bound as a parameter, not joined
        /// into the SQL text.
        /// </summary>
        private bool UpdateScanStatusDivStyleInDatabase(string scanStatusDivStyle)
        {
            try
            {
                // فتح الاتصال بقاعدة البيانات
                using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    connection.Open();

                    // إعداد استعلام UPDATE
                    using var command = new System.Data.SQLite.SQLiteCommand("UPDATE Settings SET scanstatusdivstyle = @ScanStatusDivStyle;", connection);

                    // إضافة معلمة لقيمة النص الجديدة
                    command.Parameters.AddWithValue("@ScanStatusDivStyle", scanStatusDivStyle);

                    // تنفيذ الاستعلام
                    int rowsAffected = command.ExecuteNonQuery();

                    // التحقق من عدد الصفوف المتأثرة
                    if (rowsAffected > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return false;
            }
        }



        /// <summary>
        /// Same single-statement update as the style writer. It returns false for an empty table or
        /// any error.
        /// </summary>
        private bool UpdateScanAnimationTypeInDatabase(string animatedScanPic)
        {
            try
            {
                // فتح الاتصال بقاعدة البيانات
                using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    connection.Open();

                    // إعداد استعلام UPDATE
                    using var command = new System.Data.SQLite.SQLiteCommand("UPDATE Settings SET animatedscanpic = @AnimatedScanPic;", connection);

                    // إضافة معلمة لقيمة النص الجديدة
                    command.Parameters.AddWithValue("@AnimatedScanPic", animatedScanPic);

                    // تنفيذ الاستعلام
                    int rowsAffected = command.ExecuteNonQuery();

                    // التحقق من عدد الصفوف المتأثرة
                    if (rowsAffected > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Saves the animation token and reports the GIF name. "animfiles" is labelled
        /// Animation-Files.gif, and any other token Animation-Bird.gif. The database and Main_Home
        /// receive the token itself, not the file name.
        /// </summary>
        private void UpdateScanAnimationType(string scananimationtype)
        {
            string animationFileName;
            animationFileName = "";
            if (scananimationtype == "animfiles")
            {
                animationFileName = "Animation-Files.gif";
            }
            else
            {
                animationFileName = "Animation-Bird.gif";
            }



            if (UpdateScanAnimationTypeInDatabase(scananimationtype))
            {
                CustomAlert(10000, "Update Animation File", "The animated image has been successfully changed to [" + animationFileName + "] successfuly ", CustomAlertBox.enmType.Info, "UpdateScanAnimationType_yes[" + scananimationtype + "]");
                Main_Home.Instance.UpdateScanAnimationType(scananimationtype);

            }
            else
            {
                CustomAlert(10000, "Update Animation File", "Error\r\nCould not change The animated image to [" + animationFileName + "] ", CustomAlertBox.enmType.Error, "UpdateScanAnimationType_no[" + scananimationtype + "]");
            }


            Console.WriteLine("UpdateScanAnimationType scananimationtype: " + scananimationtype);
        }






        /// <summary>
        /// Saves the log row limit. On a result of 1 it alerts and passes the limit to Main_Home;
        /// on 0 it shows an error alert.
        /// </summary>
        private void UpdateMaxRowsStatusLog(int maxRows)
        {

            if (UpdateMaxRowsStatusLogInDatabase(maxRows) == 1)
            {
                CustomAlert(10000, "Auto Clear Log List", "Auto Clear Log List has been updated successfuly and will be cleared when reach [" + maxRows.ToString() + "] lines of Rows ", CustomAlertBox.enmType.Info, "UpdateMaxRowsStatusLog_yes[" + maxRows.ToString() + "]");
                Main_Home.Instance.UpdateMaxRowsStatusLog(maxRows);
            }
            else
            {
                CustomAlert(10000, "Auto Clear Log List", "Error\r\nCould not change Auto Clear Log List When Reach to [" + maxRows.ToString() + "] line of Rows", CustomAlertBox.enmType.Error, "UpdateMaxRowsStatusLog_no[" + maxRows.ToString() + "]");
            }
            Console.WriteLine("UpdateMaxRowsStatusLog maxRows: " + maxRows.ToString());
        }
        /// <summary>
        /// Returns 1 or 0 instead of a bool. It gives 0 on an empty table or any exception.
        /// </summary>
        private int UpdateMaxRowsStatusLogInDatabase(int maxRowsStatusLog)
        {
            try
            {
                // فتح الاتصال بقاعدة البيانات
                using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    connection.Open();

                    // إعداد استعلام UPDATE
                    using var command = new System.Data.SQLite.SQLiteCommand("UPDATE Settings SET maxrowsstatuslog = @MaxRowsStatusLog;", connection);

                    // إضافة معلمة لقيمة الفترة الجديدة
                    command.Parameters.AddWithValue("@MaxRowsStatusLog", maxRowsStatusLog);

                    // تنفيذ الاستعلام
                    int rowsAffected = command.ExecuteNonQuery();

                    // التحقق من عدد الصفوف المتأثرة
                    if (rowsAffected > 0)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// checkInterval is in milliseconds and is shown in seconds. 1000 reads "1 Second", 1500
        /// reads "1.5 Second", and 3000 reads "3 Seconds" (3000 / 1000.0). The division result uses
        /// the current culture's ToString, so 2500 may read "2,5" in some locales. Main_Home
        /// receives the original millisecond value.
        /// </summary>
        private void UpdateCheckUpdateRunningEverySeconds(int checkInterval)
        {
            var saveResult = UpdateCheckUpdateRunningEverySecondsInDatabase(checkInterval);

            double seconds = checkInterval / 1000.0; // تحويل الميلي ثانية إلى ثواني
            string secondsText;
            string secondsUnit = "";
            // The success and error branches build the same label. Only the alert text and the
            // Main_Home call differ.
            if (saveResult == 1)
            {
                if (checkInterval == 1000)
                {
                    secondsUnit = "Second";
                    secondsText = "1";
                }
                else if (checkInterval == 1500)
                {
                    secondsUnit = "Second";
                    secondsText = "1.5";
                }
                else
                {
                    secondsUnit = "Seconds";
                    secondsText = seconds.ToString();
                }

                CustomAlert(10000, "Check Update Running", "Check Update Running Every [" + secondsText + "] " + secondsUnit + " has been updated successfuly ", CustomAlertBox.enmType.Info, "UpdateCheckUpdateRunningEverySeconds_yes[" + checkInterval.ToString() + "]");
                Main_Home.Instance.UpdateRunningEvery(checkInterval);
            }
            else
            {
                if (checkInterval == 1000)
                {
                    secondsUnit = "Second";
                    secondsText = "1";
                }
                else if (checkInterval == 1500)
                {
                    secondsUnit = "Second";
                    secondsText = "1.5";
                }
                else
                {
                    secondsUnit = "Seconds";
                    secondsText = seconds.ToString();
                }

                CustomAlert(10000, "Check Update Running", "Error\r\nCould not change Check Update Running Every [" + secondsText + "] " + secondsUnit, CustomAlertBox.enmType.Error, "UpdateCheckUpdateRunningEverySeconds_no[" + checkInterval.ToString() + "]");
            }




            Console.WriteLine("UpdateCheckUpdateRunningEverySeconds checkInterval: " + checkInterval.ToString());
        }
        /// <summary>
        /// Writes the interval to every Settings row. It returns 1 if any row changed, and 0 for
        /// none or on error.
        /// </summary>
        private int UpdateCheckUpdateRunningEverySecondsInDatabase(int checkUpdateRunningEverySeconds)
        {
            try
            {
                // فتح الاتصال بقاعدة البيانات
                using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    connection.Open();

                    // إعداد استعلام UPDATE
                    using var command = new System.Data.SQLite.SQLiteCommand("UPDATE Settings SET checkupdaterunningeveryseconds = @CheckUpdateRunningEverySeconds;", connection);

                    // إضافة معلمة لقيمة الفترة الجديدة
                    command.Parameters.AddWithValue("@CheckUpdateRunningEverySeconds", checkUpdateRunningEverySeconds);

                    // تنفيذ الاستعلام
                    int rowsAffected = command.ExecuteNonQuery();

                    // التحقق من عدد الصفوف المتأثرة
                    if (rowsAffected > 0)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return 0;
            }
        }




    

        /// <summary>
        /// Saves the congratulations-GIF flag and shows a success or error alert. This setting is
        /// not forwarded to Main_Home.
        /// </summary>
        private void UpdatePlayCongratsGifWhenUpdateRunningStoped(bool @checked)
        {
            if (UpdatePlayCongratsGifWhenUpdateRunningStopedInDatabase(@checked))
            {
                string customtextdataalert;
                customtextdataalert = "";
                if (@checked)
                {
                    customtextdataalert = "The congratulatory GIF has been successfully enabled when automatic windows Update stops";
                }
                else
                {
                    customtextdataalert = "The ongratulatory GIF has been successfully disabled when automatic windows Update stops";
                }
                CustomAlert(10000, "Enable Congrats GIF ", customtextdataalert, CustomAlertBox.enmType.Info, "UpdatePlayCongratsGifWhenUpdateRunningStoped_yes[" + @checked.ToString() + "]");
            }
            else
            {
                CustomAlert(10000, "Enable Congrats GIF ", "Error\r\nCould not change Enable Congrats GIF When Update Running ", CustomAlertBox.enmType.Error, "UpdatePlayCongratsGifWhenUpdateRunningStoped_no[" + @checked.ToString() + "]");
            }

            Console.WriteLine("UpdatePlayCongratsGifWhenUpdateRunningStoped checked: " + @checked.ToString());
        }
        /// <summary>
        /// Saves the alert-sound flag and shows an alert. Like the GIF flag, it is not forwarded to
        /// Main_Home.
        /// </summary>
        private void UpdateEnableAlertSounds(bool @checked)
        {




            if (UpdateEnableAlertSoundsInDatabase(@checked))
            {
                string customtextdataalert;
                customtextdataalert = "";
                if (@checked)
                {
                    customtextdataalert = "Alert sounds have been successfully enabled when automatic windows Update stops";
                }
                else
                {
                    customtextdataalert = "Alert sounds have been successfully disabled when automatic windows Update is turned off";
                }
                CustomAlert(10000, "Enable Alert Sounds", customtextdataalert, CustomAlertBox.enmType.Info, "UpdateEnableAlertSounds_yes[" + @checked.ToString() + "]");
            }
            else
            {
                CustomAlert(10000, "Enable Alert Sounds", "Error\r\nCould not change Enable Alert Sounds to [" + @checked.ToString() + "] ", CustomAlertBox.enmType.Error, "UpdateEnableAlertSounds_no[" + @checked.ToString() + "]");
            }


            Console.WriteLine("UpdateEnableAlertSounds checked: " + @checked.ToString());
        }
        /// <summary>
        /// Binds a bool parameter and updates every Settings row. It returns false when no row
        /// changed or on error.
        /// </summary>
        private bool UpdatePlayCongratsGifWhenUpdateRunningStopedInDatabase(bool playCongratsGifWhenUpdateRunningStoped)
        {
            try
            {
                // فتح الاتصال بقاعدة البيانات
                using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    connection.Open();

                    // إعداد استعلام UPDATE
                    using var command = new System.Data.SQLite.SQLiteCommand("UPDATE Settings SET playcongratsgifwhenupdaterunningstoped = @PlayCongratsGifWhenUpdateRunningStoped;", connection);

                    // إضافة معلمة لقيمة النص الجديدة
                    command.Parameters.AddWithValue("@PlayCongratsGifWhenUpdateRunningStoped", playCongratsGifWhenUpdateRunningStoped);

                    // تنفيذ الاستعلام
                    int rowsAffected = command.ExecuteNonQuery();

                    // التحقق من عدد الصفوف المتأثرة
                    if (rowsAffected > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Same pattern for enablealertsounds: true only when at least one row was updated.
        /// </summary>
        private bool UpdateEnableAlertSoundsInDatabase(bool enableAlertSounds)
        {
            try
            {
                // فتح الاتصال بقاعدة البيانات
                using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    connection.Open();

                    // إعداد استعلام UPDATE
                    using var command = new System.Data.SQLite.SQLiteCommand("UPDATE Settings SET enablealertsounds = @EnableAlertSounds;", connection);

                    // إضافة معلمة لقيمة النص الجديدة
                    command.Parameters.AddWithValue("@EnableAlertSounds", enableAlertSounds);

                    // تنفيذ الاستعلام
                    int rowsAffected = command.ExecuteNonQuery();

                    // التحقق من عدد الصفوف المتأثرة
                    if (rowsAffected > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// On a successful save, Main_Home is updated before the alert is shown. A failed save
        /// changes nothing outside the database and only shows an error alert.
        /// </summary>
        private void UpdateStartProgramOnStartup(bool @checked)
        {
            if (UpdateStartProgramOnStartupInDatabase(@checked))
            {
                string customtextdataalert;
                customtextdataalert = "";
                if (@checked)
                {
                    customtextdataalert = "Starting the program automatically when Windows starts has been successfully enabled";
                }
                else
                {
                    customtextdataalert = "Starting the program automatically at Windows startup is no longer active";
                }
                Main_Home.Instance.UpdateStartProgramOnStartup(@checked);

                CustomAlert(10000, "Program Start on Windows Startup", customtextdataalert, CustomAlertBox.enmType.Info, "UpdateStartProgramOnStartup_yes[" + @checked.ToString() + "]");
            }
            else
            {
                CustomAlert(10000, "Program Start on Windows Startup", "Error\r\nCould not change Program Start on Startup to [" + @checked.ToString() + "] when windows starts", CustomAlertBox.enmType.Error, "UpdateStartProgramOnStartup_no[" + @checked.ToString() + "]");
            }


            Console.WriteLine("UpdateStartProgramOnStartupInDatabase checked: " + @checked.ToString());
        }
        /// <summary>
        /// Writes startprogramonstartup to every Settings row; it returns false on no rows or an
        /// exception.
        /// </summary>
        private bool UpdateStartProgramOnStartupInDatabase(bool startProgramOnStartup)
        {
            try
            {
                // فتح الاتصال بقاعدة البيانات
                using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    connection.Open();

                    // إعداد استعلام UPDATE
                    using var command = new System.Data.SQLite.SQLiteCommand("UPDATE Settings SET startprogramonstartup = @StartProgramOnStartup;", connection);

                    // إضافة معلمة لقيمة النص الجديدة
                    command.Parameters.AddWithValue("@StartProgramOnStartup", startProgramOnStartup);

                    // تنفيذ الاستعلام
                    int rowsAffected = command.ExecuteNonQuery();

                    // التحقق من عدد الصفوف المتأثرة
                    if (rowsAffected > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes autodisableupdate to every Settings row. Its callers pass the value to Main_Home
        /// only when this returns true.
        /// </summary>
        private bool UpdateAutoDisableUpdateInDatabase(bool autoDisableUpdateValue)
        {
            try
            {
                // فتح الاتصال بقاعدة البيانات
                using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    connection.Open();

                    // إعداد استعلام UPDATE
                    using var command = new System.Data.SQLite.SQLiteCommand("UPDATE Settings SET autodisableupdate = @AutoDisableUpdateValue;", connection);

                    // إضافة معلمة لقيمة النص الجديدة
                    command.Parameters.AddWithValue("@AutoDisableUpdateValue", autoDisableUpdateValue);

                    // تنفيذ الاستعلام
                    int rowsAffected = command.ExecuteNonQuery();

                    // التحقق من عدد الصفوف المتأثرة
                    if (rowsAffected > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Turning the setting off saves immediately. Turning it on first shows a 20-second alert,
        /// then the modal guidance overlay. "OK" saves the value and passes it to Main_Home, with
        /// no success alert. "Cancel" unticks the page checkbox and saves nothing. Any other result
        /// saves nothing and leaves the page checkbox ticked.
        /// </summary>
        private void UpdateAutoDisableUpdate(bool checkboxValue)
        {
            Console.WriteLine("UpdateAutoDisableUpdates checked: " + checkboxValue.ToString());
            if (checkboxValue)
            {
                CustomAlert(20000, "Automatic Windows Update Startup Type", "Please read Warnings and Risks carefuly of Windows Update Guidance, and then check the box (I have read...) to proceed", CustomAlertBox.enmType.Info, "ShowGWU");
                // ShowGWU is modal, so the code below waits until the overlay closes and has set
                // dialogResult.
                ShowGWU(out dialogResult);
                System.Console.WriteLine("UpdateAutoDisableUpdates dialogResult: " + dialogResult);
                if (dialogResult == "OK")
                {
                    if (UpdateAutoDisableUpdateInDatabase(checkboxValue))
                    {
                        Main_Home.Instance.UpdateAutoDisableUpdates(checkboxValue);

                    }
                    else
                    {
                        CustomAlert(10000, "Automatic Windows Update Startup Type", "Error\r\nCould not change Automatic Windows Update Startup Type to [" + checkboxValue.ToString() + "] ", CustomAlertBox.enmType.Error, "UpdateAutoDisableUpdate_no[" + checkboxValue.ToString() + "]");
                    }
                }
                else if (dialogResult == "Cancel")
                {

                    // Reverts only the page's checkbox. The database was not written on this path.
                    // Script errors are posted as plain strings that the message handler drops.
                    string jsCode = @"
                    try {
                        var checkbox = document.getElementById('autodisableupdatecheckbox');
                        if (checkbox) {
                            checkbox.checked = false;
                        } else {
                            console.error('Checkbox element not found');
                            window.chrome.webview.postMessage('error: Checkbox element not found');
                        }
                    } catch (error) {
                        console.error('There was an error setting the checkbox state.: ', error);
                        window.chrome.webview.postMessage('error:' + error.message); // إرسال الخطأ إلى C#
                    }";

                    try
                    {
                        webViewBackFirst.CoreWebView2.ExecuteScriptAsync(jsCode);
                    }
                    catch (Exception ex)
                    {
                        return;
                    }
                }

            }
            else
            {
                if (UpdateAutoDisableUpdateInDatabase(checkboxValue))
                {
                    Main_Home.Instance.UpdateAutoDisableUpdates(checkboxValue);

                }
                else
                {
                    CustomAlert(10000, "Automatic Windows Update Startup Type", "Error\r\nCould not change Automatic Windows Update Startup Type to [" + checkboxValue.ToString() + "] ", CustomAlertBox.enmType.Error, "UpdateAutoDisableUpdate_no[" + checkboxValue.ToString() + "]");
                }

            }

        }

        /// <summary>
        /// A new CustomAlertBox is created on every call. closeTimer, title, message, type and flag
        /// are passed to showAlert along with a fixed 0.93 argument.
        /// </summary>
        public void CustomAlert(int closeTimer, string title, string msg, CustomAlertBox.enmType type, string flag)
        {
            CustomAlertBox customAlert = new CustomAlertBox();
            customAlert.showAlert(closeTimer, title, msg, 0.93, type, flag); // عرض رسالة التنبيه
        }


        /// <summary>
        /// Opens the guidance page in a modal Page_Background overlay that covers the form body
        /// below the header, then returns its SendData result. Worked example, not maximized: with
        /// the client area starting at the window top, a 40-pixel header gives titleHeight2 = 0 - 1
        /// + 40 = 39. A 900x500 form at (100,100) then gets y = 101 + 39 + 65 = 205, x = 124, width
        /// 852, and height 500 - 39 - 85 - 3 = 373.
        /// </summary>
        private void ShowGWU(out string result)
        {
            // Focus is taken off the web views before the modal overlay opens.
            buttonFalse.Focus();

            int x, y;
            int formY = (this.Location.Y) + 1, formX = this.Location.X, formWidth = this.Size.Width, formHeight = this.Size.Height;
            int screenWidth = Screen.PrimaryScreen.WorkingArea.Width;
            int screenHeight = Screen.PrimaryScreen.WorkingArea.Height;
            Page_Background frm = new Page_Background();
            Rectangle screenRectangle = RectangleToScreen(this.ClientRectangle);
            frm.GetPage = "GWUForm()";
            frm.GetOpacity = 0.75;
            int titleHeight = screenRectangle.Top - this.Top;
            // Maximized: the overlay starts at the form's left edge, is full width, and is offset
            // vertically by maxBorderSizeTop (0). The height subtracts the header, a 17-pixel mini
            // header, and 3.
            if (WindowState == FormWindowState.Maximized)
            {
                int borderSize = 0;
                int miniheaderSize = 17;
                int titleHeight2 = screenRectangle.Top - this.Top - borderSize + webViewHeader.Height;
                y = formY + titleHeight2 + maxBorderSizeTop;
                x = formX;
                frm.GetY = y;
                frm.GetX = x;
                frm.GetWidth = formWidth;
                frm.GetHeight = (formHeight - (webViewHeader.Height + miniheaderSize + 3));

            }
            else
            {
                int borderSize = 1;
                int miniBorderSizes = minBorderSizeTop + minBorderSizeBottom;
                int titleHeight2 = screenRectangle.Top - this.Top - borderSize + webViewHeader.Height;
                y = formY + titleHeight2 + minBorderSizeTop;
                x = formX + minBorderSizeLeft;
                frm.GetY = y;
                frm.GetX = x;
                frm.GetWidth = (formWidth - (minBorderSizeLeft + minBorderSizeRight));
                frm.GetHeight = ((formHeight - titleHeight2 - miniBorderSizes) - 3);

            }

            // ShowDialog blocks until the overlay closes, so SendData reads its final result.
            frm.ShowDialog(this);
            result = frm.SendData();

        }



        /// <summary>
        /// Registers the four page views under fixed keys, releases mouse capture, then disposes
        /// and removes each one. The loop walks a copied list, so removing entries from webViews
        /// does not break the enumeration.
        /// </summary>
        private void HideAllControls()
        {
            webViews["webViewPage1"] = webViewBackBack;
            webViews["webViewPage2"] = webViewBackFirst;
            webViews["webViewPage3"] = webViewHeader;
            webViews["webViewPage4"] = webViewTopHeaderButtons;

            ReleaseCapture();
            foreach (var kvp in new List<KeyValuePair<string, Microsoft.Web.WebView2.WinForms.WebView2>>(webViews))
            {
                Microsoft.Web.WebView2.WinForms.WebView2 value;
                if (webViews.TryGetValue(kvp.Key, out value))
                {
                    value.Dispose();
                    webViews.Remove(kvp.Key);
                    value = null;
                }
            }
        }

        /// <summary>
        /// Win32 ReleaseCapture, used by HideAllControls.
        /// </summary>
        [DllImport("user32.DLL", EntryPoint = "ReleaseCapture")]
        private extern static void ReleaseCapture();

        /// <summary>
        /// A second managed name bound to the same ReleaseCapture entry point.
        /// </summary>
        [DllImport("user32.DLL", EntryPoint = "ReleaseCapture")]
        private extern static void RelesaseCapture();

        /// <summary>
        /// Win32 SendMessage with int parameters. The drag handler below uses MoveForm's own
        /// imports instead.
        /// </summary>
        [DllImport("user32.DLL", EntryPoint = "SendMessage")]
        private extern static void SendMessage(System.IntPtr hWnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Lets the user drag the borderless form by a single left press on its own surface.
        /// Releasing capture and sending WM_NCLBUTTONDOWN with HT_CAPTION makes Windows start a
        /// caption drag. Double clicks (Clicks of 2) are excluded. Presses on the web views go to
        /// those controls, not here.
        /// </summary>
        private void SettingsForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks <= 1)
            {
                MoveForm.ReleaseCapture();
                MoveForm.SendMessage(this.Handle, MoveForm.WM_NCLBUTTONDOWN, MoveForm.HT_CAPTION, 0);
            }
        }

        /// <summary>
        /// Shows a modal MessageBackground overlay placed exactly as in ShowGWU, with the message,
        /// type and buttons passed in that order. It returns the overlay's SendData result and
        /// disposes the overlay. When action is "exit", this form is closed after the dialog
        /// returns.
        /// </summary>
        private void ShowMessage(string title, string message, string type, string action, string buttons, out string result)
        {
            buttonFalse.Focus();


            int x, y;
            int formY = (this.Location.Y) + 1, formX = this.Location.X, formWidth = this.Size.Width, formHeight = this.Size.Height;
            int screenWidth = Screen.PrimaryScreen.WorkingArea.Width;
            int screenHeight = Screen.PrimaryScreen.WorkingArea.Height;
            MessageBackground frm = new MessageBackground();
            Rectangle screenRectangle = RectangleToScreen(this.ClientRectangle);
            frm.GetType = "NotTimer";
            frm.GetOpacity = 0.75;
            int titleHeight = screenRectangle.Top - this.Top;
            if (WindowState == FormWindowState.Maximized)
            {
                int borderSize = 0;
                int miniheaderSize = 17;
                int titleHeight2 = screenRectangle.Top - this.Top - borderSize + webViewHeader.Height;
                y = formY + titleHeight2 + maxBorderSizeTop;
                x = formX;
                frm.GetY = y;
                frm.GetX = x;
                frm.GetWidth = formWidth;
                frm.GetHeight = (formHeight - (webViewHeader.Height + miniheaderSize + 3));

            }
            else
            {
                int borderSize = 1;
                int miniBorderSizes = minBorderSizeTop + minBorderSizeBottom;
                int titleHeight2 = screenRectangle.Top - this.Top - borderSize + webViewHeader.Height;
                y = formY + titleHeight2 + minBorderSizeTop;
                x = formX + minBorderSizeLeft;
                frm.GetY = y;
                frm.GetX = x;
                frm.GetWidth = (formWidth - (minBorderSizeLeft + minBorderSizeRight));
                frm.GetHeight = ((formHeight - titleHeight2 - miniBorderSizes) - 3);

            }
            frm.LoaderTitle = title;
            String[] loaderMessages = { message, type, buttons };
            frm.LoaderMessages = loaderMessages;
            frm.ShowDialog(this);
            result = frm.SendData();
            frm.Dispose();
            // Any other action value, such as "none", leaves the form open.
            if (action == "exit")
            {
                this.Close();
            }
        }



        /// <summary>
        /// Disposes all four page views before the form finishes closing.
        /// </summary>
        private void Settings_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            HideAllControls();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.webViewBackBack = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewHeader = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewTopHeaderButtons = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.buttonFalse = new System.Windows.Forms.Button();
            this.webViewBackFirst = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.loadingWait = new System.Windows.Forms.Panel();
            this.labelLoading = new System.Windows.Forms.Label();
            this.webView21 = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewTopHeaderButtons)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackFirst)).BeginInit();
            this.loadingWait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webView21)).BeginInit();
            this.SuspendLayout();
            // 
            // webViewBackBack
            // 
            this.webViewBackBack.AllowExternalDrop = true;
            this.webViewBackBack.CreationProperties = null;
            this.webViewBackBack.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webViewBackBack.Enabled = false;
            this.webViewBackBack.Location = new System.Drawing.Point(0, 40);
            this.webViewBackBack.Name = "webViewBackBack";
            this.webViewBackBack.Size = new System.Drawing.Size(900, 460);
            this.webViewBackBack.TabIndex = 60;
            this.webViewBackBack.ZoomFactor = 1D;
            // 
            // webViewHeader
            // 
            this.webViewHeader.AllowExternalDrop = true;
            this.webViewHeader.CreationProperties = null;
            this.webViewHeader.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webViewHeader.Enabled = false;
            this.webViewHeader.Location = new System.Drawing.Point(0, 0);
            this.webViewHeader.Name = "webViewHeader";
            this.webViewHeader.Size = new System.Drawing.Size(795, 40);
            this.webViewHeader.TabIndex = 91;
            this.webViewHeader.ZoomFactor = 1D;
            // 
            // webViewTopHeaderButtons
            // 
            this.webViewTopHeaderButtons.AllowExternalDrop = true;
            this.webViewTopHeaderButtons.CreationProperties = null;
            this.webViewTopHeaderButtons.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webViewTopHeaderButtons.Location = new System.Drawing.Point(794, -1);
            this.webViewTopHeaderButtons.Name = "webViewTopHeaderButtons";
            this.webViewTopHeaderButtons.Size = new System.Drawing.Size(108, 41);
            this.webViewTopHeaderButtons.TabIndex = 92;
            this.webViewTopHeaderButtons.ZoomFactor = 1D;
            // 
            // buttonFalse
            // 
            this.buttonFalse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.buttonFalse.Location = new System.Drawing.Point(0, 0);
            this.buttonFalse.Name = "buttonFalse";
            this.buttonFalse.Size = new System.Drawing.Size(1, 1);
            this.buttonFalse.TabIndex = 0;
            this.buttonFalse.UseVisualStyleBackColor = false;
            // 
            // webViewBackFirst
            // 
            this.webViewBackFirst.AllowExternalDrop = true;
            this.webViewBackFirst.CreationProperties = null;
            this.webViewBackFirst.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webViewBackFirst.Location = new System.Drawing.Point(20, 45);
            this.webViewBackFirst.Name = "webViewBackFirst";
            this.webViewBackFirst.Size = new System.Drawing.Size(860, 436);
            this.webViewBackFirst.TabIndex = 93;
            this.webViewBackFirst.ZoomFactor = 1D;
            // 
            // loadingWait
            // 
            this.loadingWait.BackColor = System.Drawing.Color.LavenderBlush;
            this.loadingWait.Controls.Add(this.labelLoading);
            this.loadingWait.Location = new System.Drawing.Point(0, 0);
            this.loadingWait.Name = "loadingWait";
            this.loadingWait.Size = new System.Drawing.Size(900, 500);
            this.loadingWait.TabIndex = 97;
            this.loadingWait.Visible = false;
            // 
            // labelLoading
            // 
            this.labelLoading.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLoading.AutoSize = true;
            this.labelLoading.Font = new System.Drawing.Font("Microsoft Sans Serif", 19.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLoading.ForeColor = System.Drawing.Color.DarkGray;
            this.labelLoading.Location = new System.Drawing.Point(352, 231);
            this.labelLoading.Name = "labelLoading";
            this.labelLoading.Size = new System.Drawing.Size(185, 38);
            this.labelLoading.TabIndex = 3;
            this.labelLoading.Text = "Initializing...";
            // 
            // webView21
            // 
            this.webView21.AllowExternalDrop = true;
            this.webView21.CreationProperties = null;
            this.webView21.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webView21.Enabled = false;
            this.webView21.Location = new System.Drawing.Point(0, 0);
            this.webView21.Name = "webView21";
            this.webView21.Size = new System.Drawing.Size(1, 1);
            this.webView21.TabIndex = 98;
            this.webView21.ZoomFactor = 1D;
            // 
            // Settings_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(234)))), ((int)(((byte)(241)))));
            this.ClientSize = new System.Drawing.Size(900, 500);
            this.Controls.Add(this.webViewBackFirst);
            this.Controls.Add(this.webViewTopHeaderButtons);
            this.Controls.Add(this.webViewHeader);
            this.Controls.Add(this.webViewBackBack);
            this.Controls.Add(this.loadingWait);
            this.Controls.Add(this.webView21);
            this.Controls.Add(this.buttonFalse);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Settings_Form";
            this.Opacity = 0.95D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Settings_Form_FormClosing);
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SettingsForm_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewTopHeaderButtons)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackFirst)).EndInit();
            this.loadingWait.ResumeLayout(false);
            this.loadingWait.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webView21)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Background page at (0,40), 900x460. It is disabled, so it shows content but takes no
        /// input.
        /// </summary>
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewBackBack;
        /// <summary>
        /// Disabled 795x40 title header across the top-left.
        /// </summary>
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewHeader;
        /// <summary>
        /// Enabled 108x41 strip to the right of the header. Its messages hide the loading panel and
        /// drive tooltips and close.
        /// </summary>
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewTopHeaderButtons;
        /// <summary>
        /// 1x1 button at the form's corner that receives focus before dialogs open and before the
        /// form closes.
        /// </summary>
        private System.Windows.Forms.Button buttonFalse;
        /// <summary>
        /// Interactive settings page, inset at (20,45) with size 860x436. Its messages carry every
        /// settings change.
        /// </summary>
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewBackFirst;
        /// <summary>
        /// Panel covering the full 900x500 client area while pages load. It is shown in the
        /// constructor and hidden by the first top header message.
        /// </summary>
        private System.Windows.Forms.Panel loadingWait;
        private System.Windows.Forms.Label labelLoading;
        /// <summary>
        /// Disabled 1x1 view used only to load the background page and read its localStorage 'dark'
        /// flag.
        /// </summary>
        private Microsoft.Web.WebView2.WinForms.WebView2 webView21;

        #endregion
    }
}
