/*
 * Shows a borderless feedback dialog made of four WebView2 panes that load local HTML pages, and
 * picks the report or suggest pages from the subjectType passed to the constructor. The
 * constructor reads a theme value from the SQLite settings file to color a loading panel. It then
 * starts the four web view setups without awaiting them, and the form pane's first successful
 * navigation swaps that panel for the web views. Pages answer through JSON web messages: hover
 * messages drive a delayed custom tooltip, click messages go through HandleButtonClick, and form
 * messages raise a blur overlay, show validation errors or end in SendToTelegram. Dialog overlays
 * cover the form area below the header, with geometry computed from the window state and border
 * margins, and closing the form disposes every web view.
 */
using RJCodeAdvance.RJControls;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows.Forms;
using Stop_Automatic_Windows_Update.Core;

namespace Stop_Automatic_Windows_Update
{
    /// <summary>
    /// Web message handlers, Forms timer ticks and BeginInvoke callbacks all run on the UI thread,
    /// so the tooltip and click fields below are shared without locking.
    /// </summary>
    public class SendFeedBack : Form
    {
        /// <summary>
        /// Pending show-delay for a tooltip; it is non-null only between ShowTooltipWithDelay
        /// starting it and either its own tick or HideCustomToolTip disposing it.
        /// </summary>
        private Timer tooltipTimer;
        /// <summary>
        /// Latest hover text and cursor position; the timer tick reads these fields instead of
        /// values captured at start, so hovers during the wait replace what finally appears.
        /// </summary>
        private string currentTooltipMessage;
        private Point currentTooltipPosition;
        /// <summary>
        /// Set by ShowCustomToolTip and cleared only by HideCustomToolTip; while true, new hovers
        /// only update the stored text and position, even after the tip's own 3000 ms display has
        /// ended.
        /// </summary>
        private bool isTooltipVisible = false;
        /// <summary>
        /// Guard shared by both panes' button.click handling; a click that arrives while an earlier
        /// one is still inside HandleButtonClick is dropped, not queued.
        /// </summary>
        private bool isHandlingClick = false;

        /// <summary>
        /// Margins for the maximized overlay geometry; all are zero, so a maximized overlay spans
        /// the full form width.
        /// </summary>
        private int maxBorderSizeTop = 0;
        private int maxBorderSizeRight = 0;
        private int maxBorderSizeLeft = 0;
        private int maxBorderSizeBottom = 0;

        /// <summary>
        /// Windowed overlay margins: the overlay is inset 20 px on the left and 19 on the right,
        /// and top plus bottom give the 23 px taken from its height.
        /// </summary>
        private int minBorderSizeTop = 5;
        private int minBorderSizeLeft = 20;
        private int minBorderSizeRight = 19;
        private int minBorderSizeBottom = 18;

        /// <summary>
        /// Created on the first tooltip that is actually shown and reused afterwards.
        /// </summary>
        private CustomToolTip tip;
        /// <summary>
        /// "Report" or "Suggest" selects which form page and header page load; any other value
        /// leaves those two panes with no Source set.
        /// </summary>
        public string subjectType { get; private set; }
        private bool startOnStartup;
        private bool playSound;
        private bool autoDisable;
        private bool playCongrats;
        private string dialogResult;
        /// <summary>
        /// Replaced with a new instance by each ShowBlurMessage call, so HideBlurMessage always
        /// acts on the most recent blur.
        /// </summary>
        private LoadingBlur _loadingBlur;
        /// <summary>
        /// Raw text from GetAppThemeFromDatabase; only the exact value "lite" selects the light
        /// palette.
        /// </summary>
        private string apptheme;
        private int ifArrangeControls = 0;

        /// <summary>
        /// Relative path, so SQLite resolves the settings file against the process working
        /// directory, not the executable's folder.
        /// </summary>
        private const string databaseFile = "settings.db";

        /// <summary>
        /// Returns the first Settings row's apptheme as text. A string column comes back unchanged,
        /// an integer becomes "true" for 1 and "false" for any other number, no row gives "null",
        /// and any open or query failure gives "error". Example: a stored 1 yields "true", which
        /// the constructor treats as dark because it is not "lite".
        /// </summary>
        private string GetAppThemeFromDatabase()
        {
            // The using block disposes the connection on every return path, including the catch.
            using (var connection = new SQLiteConnection($"Data Source={databaseFile};Version=3;"))
            {
                try
                {
                    connection.Open();
                    var query = "SELECT apptheme FROM Settings LIMIT 1;";

                    using (var command = new SQLiteCommand(query, connection))
                    {
                        // ExecuteScalar yields the first column of the first row, or null when the
                        // table has no rows.
                        object result = command.ExecuteScalar();
                        Console.WriteLine($"Result from database apptheme: {result}");

                        if (result != null)
                        {
                            // Check if the result is a string (SQLite might store it as string or text)
                            if (result is string strValue)
                            {
                                Console.WriteLine("String Value: " + strValue);
                                return strValue;  // Return the string value directly
                            }
                            else if (int.TryParse(result.ToString(), out int intValue))
                            {
                                Console.WriteLine($"Parsed Integer Value: {intValue}");
                                return intValue == 1 ? "true" : "false";
                            }
                            else
                            {
                                Console.WriteLine("Failed to parse the value.");
                                // A NULL column arrives as DBNull, whose text is empty, so that
                                // case returns an empty string; other non-integer values return
                                // their ToString text.
                                return result.ToString();
                            }
                        }
                        else
                        {
                            Console.WriteLine("No result returned from database.");
                            return "null"; // No data found
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("An error occurred: " + ex.Message);
                    return "error"; // Return a string indicating an error
                }
            }
        }


        /// <summary>
        /// Order matters: InitializeComponent creates every control the later lines use. The Resize
        /// handler is attached only after it, so the designer's own sizing does not run
        /// ArrangeControls.
        /// </summary>
        public SendFeedBack(string subjectType)
        {
            InitializeComponent();
            // Gives HideBlurMessage a non-null target even before any blur has been shown;
            // ShowBlurMessage replaces it.
            _loadingBlur = new LoadingBlur(this);

            this.subjectType = subjectType;

            // Any result other than "lite", including "error", "null" or "true", falls through to
            // the dark colors.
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

            // The loading panel covers the form while the web views are pushed behind it;
            // WebViewBackFirst_NavigationCompleted reverses this stacking once the form page
            // loads.
            loadingWait.Visible = true;
            loadingWait.BringToFront();
            this.webViewBackFirst.SendToBack();
            this.webViewTopHeaderButtons.SendToBack();
            this.webViewHeader.SendToBack();

            this.Resize += SendFeedBack_Resize;
            // Reading Handle forces the window handle to exist before the animation and the shadow
            // are applied.
            WinAPI.AnimateWindow(this.Handle, 65, 16);
            new DropShadow().ApplyShadows(this, 1);

            // These async void setups are not awaited, so each returns to the constructor at its
            // first await and they finish in any order. A missing page file opens its exit dialog
            // synchronously here, during construction.
            InitializeWebViewBackBackAsync();
            InitializeWebViewBackFirstAsync();
            InitializeWebViewTopHeaderButtonsAsync();
            InitializeWebViewHeaderAsync();
        }

        private void SendFeedBack_Resize(object sender, EventArgs e)
        {
            // Counts resize events; ArrangeControls checks this count before laying out.
            ifArrangeControls++;
            ArrangeControls();
        }

        /// <summary>
        /// Lays out everything from ClientSize. Example at the designer's 780x780: the form pane
        /// sits at (25, 59) sized 730x688, and the back pane at (0, 40) sized 780x740. The header
        /// is 780-85+3 = 698 wide and the 85 px button strip starts at x = 697, so the two overlap
        /// by one pixel. A 185x38 label centers at (390-92, 390-19) = (298, 371) with integer
        /// division.
        /// </summary>
        private void ArrangeControls()
        {
            if (ifArrangeControls <= 30000000)
            {
                labelLoading.Location = new Point((this.ClientSize.Width / 2) - (labelLoading.Width / 2), (this.ClientSize.Height / 2) - (labelLoading.Height / 2));
                loadingWait.Location = new Point(0, 0);
                loadingWait.Size = new Size(this.ClientSize.Width, this.ClientSize.Height);

                // The back pane starts 40 px down, matching the header's fixed 40 px height.
                webViewBackBack.Location = new Point(0, 40);
                webViewBackBack.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - 40);

                webViewHeader.Location = new Point(0, 0);
                webViewHeader.Size = new Size(this.ClientSize.Width - webViewTopHeaderButtons.Width + 3, 40);

                webViewTopHeaderButtons.Location = new Point(this.ClientSize.Width - webViewTopHeaderButtons.Width + 2, 0);

                webViewBackFirst.Location = new Point(25, 59);
                webViewBackFirst.Size = new Size(this.ClientSize.Width - 50, this.ClientSize.Height - 92);
            }
        }

        /// <summary>
        /// Page paths are built from the application base directory and made absolute, so unlike
        /// databaseFile they do not depend on the working directory.
        /// </summary>
        string webViewBackBackUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/settingsformback.html"));
        string webViewReportUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/feedbackreport.html"));
        string webViewSuggestUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/feedbacksuggest.html"));

        /// <summary>
        /// Report and suggest variants of the header page; subjectType picks one at load time.
        /// </summary>
        string webViewFeedBackHeaderReportUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/feedbackreportheader.html"));
        string webViewFeedBackHeaderSuggestUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/feedbacksuggestheader.html"));
        string webViewTopHeaderButtonsUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/settingsformtopheaderbuttonsp.html"));

        /// <summary>
        /// Loads the header pane. Both header variants must exist before either is used, and the
        /// Source is built again from the chosen path. Exceptions after those checks are only
        /// logged, while missing files raise the exit dialog.
        /// </summary>
        private async void InitializeWebViewHeaderAsync()
        {
            if (File.Exists(webViewFeedBackHeaderReportUrl) && File.Exists(webViewFeedBackHeaderSuggestUrl) && Uri.TryCreate(webViewFeedBackHeaderReportUrl, UriKind.Absolute, out var uriReport) && Uri.TryCreate(webViewFeedBackHeaderSuggestUrl, UriKind.Absolute, out var uriSuggest))
            {
                try
                {
                    // CoreWebView2 is null until this await completes, so every settings and event
                    // line must come after it.
                    await webViewHeader.EnsureCoreWebView2Async();
                    // Turning off browser accelerator keys and default context menus keeps the
                    // pane behaving like part of the form, not like a browser.
                    webViewHeader.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewHeader.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewHeader.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
                    webViewHeader.CoreWebView2.AddWebResourceRequestedFilter("*", Microsoft.Web.WebView2.Core.CoreWebView2WebResourceContext.All);
                    // Handlers are attached before Source is set so that the first navigation's
                    // events are caught.
                    webViewHeader.CoreWebView2.NavigationCompleted += WebViewHeader_NavigationCompleted;
                    webViewHeader.CoreWebView2.WebMessageReceived += WebViewHeader_WebMessageReceived;
                    if (subjectType == "Report")
                    {
                        webViewHeader.Source = new Uri(webViewFeedBackHeaderReportUrl);
                    }
                    else if (subjectType == "Suggest")
                    {
                        webViewHeader.Source = new Uri(webViewFeedBackHeaderSuggestUrl);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewHeader: " + ex.Message);
                }
            }
            else
            {
                ShowMessage("Error", "Dll initialization error occurred, please check dll file: backFirst.dll", "Error", "exit", "OK", out dialogResult);
            }
        }

        /// <summary>
        /// Hides scrolling and scrollbars in the header page after each successful navigation; a
        /// failed navigation leaves the page as it is.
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
                ");
            }
        }

        private void WebViewHeader_WebMessageReceived(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs e)
        {

        }
        /// <summary>
        /// Follows the header's setup sequence for the single caption-buttons page, whose messages
        /// go to WebViewTopHeaderButtons_WebMessageReceived.
        /// </summary>
        private async void InitializeWebViewTopHeaderButtonsAsync()
        {
            if (File.Exists(webViewTopHeaderButtonsUrl) && Uri.TryCreate(webViewTopHeaderButtonsUrl, UriKind.Absolute, out var uri))
            {
                try
                {
                    await webViewTopHeaderButtons.EnsureCoreWebView2Async();
                    webViewTopHeaderButtons.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewTopHeaderButtons.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewTopHeaderButtons.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
                    webViewTopHeaderButtons.CoreWebView2.AddWebResourceRequestedFilter("*", Microsoft.Web.WebView2.Core.CoreWebView2WebResourceContext.All);
                    webViewTopHeaderButtons.CoreWebView2.NavigationCompleted += WebViewTopHeaderButtons_NavigationCompleted;
                    webViewTopHeaderButtons.CoreWebView2.WebMessageReceived += WebViewTopHeaderButtons_WebMessageReceived;
                    webViewTopHeaderButtons.Source = new Uri(webViewTopHeaderButtonsUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewTopHeaderButtons: " + ex.Message);
                }
            }
            else
            {
                ShowMessage("Error", "Dll initialization error occurred, please check dll file: backFirst.dll", "Error", "exit", "OK", out dialogResult);
            }
        }

        /// <summary>
        /// Same scrollbar hiding as the other panes, applied to the caption-buttons page.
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
        /// Hover texts; GetTooltipTextForControl returns buttonClose_Tooltip and
        /// buttonMinimize_Tooltip for the matching targets.
        /// </summary>
        private string buttonClose_Tooltip = "Close Dialog";
        private string buttonMinimize_Tooltip = "Minimize";
        private string buttonSettings_Tooltip = "Edit Settings";
        private string buttonHelp_Tooltip = "More About App";
        private string buttonLite_Tooltip = "Toggle Lite Theme";
        private string buttonColored_Tooltip = "Toggle Colored Theme";
        private string buttonLiteDarkLight_Tooltip = "Switch Light Mode";
        private string buttonLiteDarkDark_Tooltip = "Switch Dark Mode";

        /// <summary>
        /// Handles JSON from the caption-buttons page. The type field is read first with
        /// JsonDocument: "theme.Changed" is accepted with no action, and anything else is
        /// deserialized in full into WebViewMessage and dispatched on Type. Example:
        /// {"type":"mouse.over","target":"buttonClose"} starts the delayed "Close Dialog" tooltip
        /// at the cursor.
        /// </summary>
        private void WebViewTopHeaderButtons_WebMessageReceived(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewTopHeaderButtons.CoreWebView2 == null)
            {
                return;
            }

            try
            {
                var message = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(message))
                {
                    return;
                }

                // Case-insensitive binding lets lowercase keys such as type, target and jmessage
                // fill the Type, Target and JMessage properties.
                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                };

                // The using disposes the parsed document's pooled buffers once dispatch ends.
                using (var doc = JsonDocument.Parse(message))
                {
                    var root = doc.RootElement;

                    if (root.TryGetProperty("type", out var typeProperty))
                    {


                        if (typeProperty.GetString() == "theme.Changed")
                        {

                        }
                        else
                        {
                            var receivedMessage = JsonSerializer.Deserialize<WebViewMessage>(message, options);
                            if (receivedMessage != null)
                            {
                                // A missing jmessage becomes fixed fallback text, so the log line
                                // and the tooltip lookup do not receive null.
                                string jMessage = receivedMessage.JMessage ?? "خاصية مفقودة";


                                Console.WriteLine($"Message Received - Type: {receivedMessage.Type}, Target: {receivedMessage.Target}, JMessage: {jMessage}");

                                switch (receivedMessage.Type)
                                {
                                    case "mouse.over":
                                        string tooltipText = GetTooltipTextForControl(receivedMessage.Target, jMessage);
                                        // Cursor.Position is in screen coordinates;
                                        // ShowCustomToolTip converts it to client coordinates when
                                        // the tip is shown.
                                        Point mousePosition = Cursor.Position;
                                        ShowTooltipWithDelay(tooltipText, mousePosition);
                                        break;

                                    case "mouse.out":
                                        HideCustomToolTip();
                                        break;

                                    case "button.click":
                                        // Drops a click that arrives while an earlier click is
                                        // still being handled.
                                        if (isHandlingClick == false)
                                        {
                                            isHandlingClick = true;
                                            try
                                            {
                                                Console.WriteLine("Clicked on button: " + receivedMessage.Target);
                                                HideCustomToolTip();
                                                HandleButtonClick(receivedMessage);
                                            }
                                            finally
                                            {
                                                // The finally clears the flag even if
                                                // HandleButtonClick throws, so one failing click
                                                // cannot block all later clicks.
                                                isHandlingClick = false; // Reset the flag after handling the click
                                            }
                                        }
                                        break;

                                    default:
                                        // Types other than the three hover and click kinds are
                                        // only logged.
                                        Console.WriteLine("Unknown message type: " + receivedMessage.Type);
                                        break;
                                }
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
                // The message text is read again here only for the log line.
                Console.WriteLine($"JSON parsing error: {jsonEx.Message}\nJSON text: {e.TryGetWebMessageAsString()}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"General error: {ex.Message}");
            }
        }

        /// <summary>
        /// Loads the form pane with the report or suggest page chosen by subjectType. Unlike the
        /// other panes, an exception after the file checks is also shown to the user through the
        /// exit dialog.
        /// </summary>
        private async void InitializeWebViewBackFirstAsync()
        {
            if (File.Exists(webViewReportUrl) && File.Exists(webViewSuggestUrl) && Uri.TryCreate(webViewReportUrl, UriKind.Absolute, out var uriReport) && Uri.TryCreate(webViewSuggestUrl, UriKind.Absolute, out var uriSuggest))
            {
                try
                {
                    await webViewBackFirst.EnsureCoreWebView2Async();
                    webViewBackFirst.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewBackFirst.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewBackFirst.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
                    webViewBackFirst.CoreWebView2.AddWebResourceRequestedFilter("*", Microsoft.Web.WebView2.Core.CoreWebView2WebResourceContext.All);
                    webViewBackFirst.CoreWebView2.NavigationCompleted += WebViewBackFirst_NavigationCompleted;
                    webViewBackFirst.CoreWebView2.WebMessageReceived += WebViewBackFirst_WebMessageReceived;
                    if (subjectType == "Report")
                    {
                        webViewBackFirst.Source = new Uri(webViewReportUrl);
                    }
                    else if (subjectType == "Suggest")
                    {
                        webViewBackFirst.Source = new Uri(webViewSuggestUrl);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewBackFirst: " + ex.Message);
                    // BeginInvoke defers the modal dialog to a later turn of the message loop
                    // instead of opening it inside the catch.
                    this.BeginInvoke(new Action(() =>
                    {
                        ShowMessage("Error", ex.Message, "Error", "exit", "OK", out dialogResult);
                    }));
                }
            }
            else
            {
                ShowMessage("Error", "Dll initialization error occurred, please check dll file: backFirst.dll", "Error", "exit", "OK", out dialogResult);
            }
        }

        /// <summary>
        /// The form page's successful load ends the loading state. The panel is hidden and the
        /// three visible panes are raised in order, which leaves the header topmost; this does not
        /// wait for the other panes to finish loading.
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

                loadingWait.Visible = false;
                loadingWait.SendToBack();

                this.webViewBackFirst.BringToFront();
                this.webViewTopHeaderButtons.BringToFront();
                this.webViewHeader.BringToFront();
            }
        }

        /// <summary>
        /// Handles JSON from the feedback form page and dispatches on its type field.
        /// "validation.Error2" opens the "Sending..." blur, while "formData" and "validation.Error"
        /// carry a jmessage payload that is parsed a second time. Hover, click and "hide.menu"
        /// messages go through the same WebViewMessage path as the caption buttons.
        /// </summary>
        private void WebViewBackFirst_WebMessageReceived(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewBackFirst.CoreWebView2 == null)
            {
                return;
            }

            try
            {
                var message = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(message))
                {
                    return;
                }

                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                };

                using (var doc = JsonDocument.Parse(message))
                {
                    var root = doc.RootElement;
                    if (root.TryGetProperty("type", out var typeProperty))
                    {
                        string messageType = typeProperty.GetString();
                        switch (messageType)
                        {
                            // The blur opens modally through a posted call and stays until a later
                            // formData or validation.Error message hides it through SendToTelegram
                            // or ShowMessage2.
                            case "validation.Error2":
                                this.BeginInvoke(new Action(() =>
                                {
                                    ShowBlurMessage("Sending...");
                                }));
                                break;
                            case "formData":
                            case "validation.Error":
                                // Both payload types arrive in a FormDataMessage envelope, whose
                                // target and jmessage drive the branches below; a JSON error here
                                // is logged without reaching the outer catch.
                                try
                                {
                                    // Deserialize the message first
                                    var formDataMessage = JsonSerializer.Deserialize<FormDataMessage>(message, options);

                                    // Check if the message is valid and has content in jmessage
                                    if (formDataMessage?.jmessage != null)
                                    {
                                        // The text form of jmessage is deserialized again as
                                        // FormData. Its feedbackType ("report" or "suggest") and
                                        // the envelope's target ("success" or "error") decide what
                                        // SendToTelegram shows.
                                        if (messageType == "formData")
                                        {
                                            // If it's a form data, deserialize as FormData
                                            var receivedFormData = JsonSerializer.Deserialize<FormData>(formDataMessage.jmessage.ToString(), options);

                                            if (receivedFormData != null)
                                            {
                                                // Name, email, subject and message are only written
                                                // to the console log here; SendToTelegram's dialogs
                                                // do not use them.
                                                string feedbackType = receivedFormData.feedbackType;
                                                string subject = receivedFormData.subject;
                                                string name = receivedFormData.name;
                                                string email = receivedFormData.email;
                                                string formMessage = receivedFormData.message;

                                                Console.WriteLine($"Form data received: Feedback Type: {feedbackType}, Subject: {subject}, Name: {name}, Email: {email}, Message: {formMessage}");

                                                // Posted so the dialog opens after this web message
                                                // handler has returned to the message loop.
                                                this.BeginInvoke(new Action(() =>
                                                {
                                                    SendToTelegram(formDataMessage.target, feedbackType, subject, name, email, formMessage);
                                                }));
                                            }
                                            else
                                            {
                                                Console.WriteLine("Error parsing FormData.");
                                            }
                                        }
                                        else if (messageType == "validation.Error")
                                        {
                                            // If it's a validation error, deserialize as Dictionary<string, string>
                                            var validationErrors = JsonSerializer.Deserialize<Dictionary<string, string>>(formDataMessage.jmessage.ToString(), options);

                                            // An empty or missing error map only logs and leaves
                                            // any open blur in place.
                                            if (validationErrors != null && validationErrors.Count > 0)
                                            {
                                                string errorMessages = "Please correct the following items:\n";
                                                int counter = 1;

                                                foreach (var error in validationErrors)
                                                {
                                                    // Example: {"name":"Name is required","email":"Email
                                                    // is invalid"} builds "Please correct the following
                                                    // items:\n1- Name is required\n2- Email is
                                                    // invalid\n". The keys are not shown, and numbering
                                                    // follows the dictionary's enumeration.
                                                    errorMessages += $"{counter}- {error.Value}\n";
                                                    counter++;
                                                }

                                                // Maps the lowercase target to a title prefix; any
                                                // other target leaves it empty, which gives the
                                                // title " Validation Error".
                                                string trg = "";

                                                if (formDataMessage.target == "report")
                                                {
                                                    trg = "Report";
                                                }
                                                else if (formDataMessage.target == "suggest")
                                                {
                                                    trg = "Suggest";
                                                }

                                                Console.WriteLine(errorMessages);

                                                // Two separate posts: the first opens a blur, and
                                                // the second calls ShowMessage2, which starts fading
                                                // that blur before showing the error box.
                                                this.BeginInvoke(new Action(() =>
                                                {
                                                    ShowBlurMessage("");
                                                }));

                                                this.BeginInvoke(new Action(() =>
                                                {
                                                    ShowMessage2($"{trg} Validation Error", errorMessages, "Error", "none", "OK");
                                                }));
                                            }
                                            else
                                            {
                                                Console.WriteLine("No validation errors or formatting errors were found.");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine("JMessage in FormDataMessage is empty or does not exist.");
                                    }
                                }
                                catch (JsonException jsonEx)
                                {
                                    Console.WriteLine($"Error parsing JSON for FormDataMessage: {jsonEx.Message}\nJSON Text: {message}");
                                }
                                break;

                            case "hide.menu":
                            case "mouse.out":
                            case "mouse.over":
                            case "button.click":
                                // Deserialized only after the type is known to be one of these
                                // four. "hide.menu" reaches the inner default and is only logged.
                                var receivedMessage = JsonSerializer.Deserialize<WebViewMessage>(message, options);
                                if (receivedMessage != null)
                                {
                                    // ToString lets JMessage be any value kind, and a missing one
                                    // becomes "Unknown".
                                    string jMessage = receivedMessage.JMessage?.ToString() ?? "Unknown";
                                    Console.WriteLine($"Message Received - Type: {receivedMessage.Type}, Target: {receivedMessage.Target}, JMessage: {jMessage}");

                                    switch (messageType)
                                    {
                                        case "validationError":
                                            break;
                                        case "mouse.over":
                                            // Same delayed-tooltip path as the caption buttons,
                                            // sharing the same timer and visibility flag.
                                            string tooltipText = GetTooltipTextForControl(receivedMessage.Target, jMessage);
                                            Point mousePosition = Cursor.Position;
                                            ShowTooltipWithDelay(tooltipText, mousePosition);
                                            break;

                                        case "mouse.out":
                                            HideCustomToolTip();
                                            break;

                                        case "button.click":
                                            // Uses the same isHandlingClick as the caption-buttons
                                            // pane, so a click in either pane is dropped while one
                                            // from the other is still running.
                                            if (isHandlingClick == false)
                                            {
                                                isHandlingClick = true;
                                                try
                                                {
                                                    Console.WriteLine("Clicked 22222222 on button: " + receivedMessage.Target);
                                                    HideCustomToolTip();
                                                    HandleButtonClick(receivedMessage);
                                                }
                                                finally
                                                {
                                                    isHandlingClick = false; // Reset the flag after handling the click
                                                }
                                            }
                                            break;
                                        default:
                                            Console.WriteLine($"Unknown message type: {receivedMessage.Type}");
                                            break;
                                    }
                                }
                                break;
                            default:
                                Console.WriteLine($"Unknown message type: {messageType}");
                                break;
                        }
                    }
                    else
                    {
                        Console.WriteLine("Message without specified type.");
                    }
                }
            }
            catch (JsonException jsonEx)
            {
                Console.WriteLine($"General JSON parsing error: {jsonEx.Message}\nJSON Text: {e.TryGetWebMessageAsString()}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"General error in message processing: {ex.Message}");
            }
        }

        /// <summary>
        /// Starts hiding any blur, then shows errorMessages under title in a modal MsgBox with an
        /// OK button and error icon; the using block disposes the box once it closes.
        /// </summary>
        private void ShowMessage2(string title, string errorMessages, string msgType, string action, string buttons)
        {

            this.HideBlurMessage();
            // Show message to the user
            using (var cf = new MsgBox(errorMessages, title, MessageBoxButtons.OK, MessageBoxIcon.Error, "notfound.png"))
            {
                cf.ShowDialog(this);
            }
        }

        /// <summary>
        /// Builds a new LoadingBlur over the area below the header and opens it with ShowDialog.
        /// This call returns only when the blur closes, while posted calls and web messages keep
        /// running inside its modal loop.
        /// </summary>
        private void ShowBlurMessage(string nTitle)
        {
            int ilocY1 = this.Location.Y + 1;
            int ilocX1 = this.Location.X;
            int ilocWidth1 = this.Size.Width;
            int ilocHeight1 = this.Size.Height;
            int screenWidth1 = Screen.PrimaryScreen.WorkingArea.Width;
            int screenHeight1 = Screen.PrimaryScreen.WorkingArea.Height;

            // Replacing the field makes later HideBlurMessage calls act on this new blur.
            _loadingBlur = new LoadingBlur(this);

            var GetformRectangle = this.RectangleToScreen(this.ClientRectangle);

            // "Timer" is the mode string this blur receives, in contrast to the "NotTimer" that
            // the message overlays set.
            _loadingBlur.GetType = "Timer";
            _loadingBlur.GetOpacity = 0.75;

            // Maximized example, assuming a 40 px header and a client top equal to the window top:
            // totalTopHeight1 = 0 - 0 + 40 = 40, Y = form Y + 1 + 40, and height = 780 - (40 + 17)
            // - 3 = 720 for a 780 px form.
            if (this.WindowState == FormWindowState.Maximized)
            {
                int extraTop1 = 0;
                int extraBottom1 = 17; // Calculate extra space at the bottom
                int totalTopHeight1 = GetformRectangle.Top - this.Top - extraTop1 + webViewHeader.Height;
                _loadingBlur.GetY = ilocY1 + totalTopHeight1 + maxBorderSizeTop;
                _loadingBlur.GetX = ilocX1;
                _loadingBlur.GetWidth = ilocWidth1;
                _loadingBlur.GetHeight = (ilocHeight1 - (webViewHeader.Height + extraBottom1)) - 3;
            }
            else
            {
                // Windowed example under the same assumptions: totalTopHeight1 = 0 - 1 + 40 = 39,
                // Y = form Y + 1 + 39 + 5 = form Y + 45, X = form X + 20, width = 780 - 39 = 741,
                // and height = 780 - 39 - 23 - 3 = 715.
                int extraTop1 = 1; // Extra top space in non-maximized state
                int extraBottom1 = minBorderSizeTop + minBorderSizeBottom; // Calculate extra space at the bottom
                int totalTopHeight1 = GetformRectangle.Top - this.Top - extraTop1 + webViewHeader.Height;
                _loadingBlur.GetY = ilocY1 + totalTopHeight1 + minBorderSizeTop;
                _loadingBlur.GetX = ilocX1 + minBorderSizeLeft;
                _loadingBlur.GetWidth = ilocWidth1 - (minBorderSizeLeft + minBorderSizeRight);
                _loadingBlur.GetHeight = (ilocHeight1 - totalTopHeight1 - extraBottom1) - 3; // Adjust height
            }

            // An empty title, as passed for validation errors, still opens the blur.
            _loadingBlur.LoaderTitle = nTitle;

            _loadingBlur.LoaderMessages = new string[] { "The program is being prepared to close...", "Please wait a moment...", "Saving program settings..." };

            _loadingBlur.ShowDialog();
        }

        /// <summary>
        /// Only feedbackType and dataType are read here. A "report" or "suggest" feedback first
        /// starts hiding the blur, then shows a thank-you box and closes the form on "success", or
        /// shows an error overlay that keeps the form open on "error". Any other feedbackType skips
        /// all of this, so the blur stays shown.
        /// </summary>
        private void SendToTelegram(string dataType, string feedbackType, string subject, string name, string email, string formMessage)
        {
            if (feedbackType == "report")
            {
                this.HideBlurMessage();
                if (dataType == "success")
                {
                    using (var cf = new MsgBox("We have received your problem report successfully!\n- Our tech support team will look into it right away\n- If we need to follow up with you, we'll reach out by email\nThanks for letting us know about this!\n", "App Message", MessageBoxButtons.OK, MessageBoxIcon.None, "thank.png"))
                    {
                        cf.ShowDialog(this);
                    }

                    // Close runs after the modal box returns, so the user sees the confirmation
                    // before the form goes away.
                    this.Close();
                }
                else if (dataType == "error")
                {
                    // The "none" action keeps the form open so the user can try sending again.
                    ShowMessage("Error", "Sorry, An unexpected error occurred while sending your Feedback to report a problem\nPlease check your internet connection and try again\n", "Error", "none", "OK", out dialogResult);
                }
            }
            else if (feedbackType == "suggest")
            {

                this.HideBlurMessage();
                if (dataType == "success")
                {
                    using (var cf = new MsgBox("Your feature suggestion has been successfully received!\nWe'll review it carefully and may email you if needed\nMuch appreciated!\nThanks for your input\n", "App Message", MessageBoxButtons.OK, MessageBoxIcon.None, "thank.png"))
                    {
                        cf.ShowDialog(this);
                    }

                    this.Close();
                }
                else if (dataType == "error")
                {
                    ShowMessage("Error", "Sorry, An unexpected error occurred while sending your Feedback to suggest a feature\nPlease check your internet connection and try again\n", "Error", "none", "OK", out dialogResult);
                }
            }
        }

        /// <summary>
        /// Opens the MessageBackground overlay modally, owned by this form, over the same area
        /// ShowBlurMessage covers, and passes message, type and buttons as its three
        /// LoaderMessages. SendData's value is returned through result, the overlay is disposed,
        /// and an "exit" action then closes this form.
        /// </summary>
        private void ShowMessage(string title, string message, string type, string action, string buttons, out string result)
        {
            this.HideBlurMessage();

            // Moves focus to the 1x1 buttonFalse before the overlay opens, so focus is no longer
            // inside a web view.
            this.buttonFalse.Focus();
            int ilocY1 = this.Location.Y + 1;
            int ilocX1 = this.Location.X;
            int ilocWidth1 = this.Size.Width;
            int ilocHeight1 = this.Size.Height;
            int screenWidth1 = Screen.PrimaryScreen.WorkingArea.Width;
            int screenHeight1 = Screen.PrimaryScreen.WorkingArea.Height;
            MessageBackground messageBackground1 = new MessageBackground();
            var GetformRectangle = this.RectangleToScreen(this.ClientRectangle);

            // GetType is the overlay's own settable property here, not object.GetType.
            messageBackground1.GetType = "NotTimer";
            messageBackground1.GetOpacity = 0.75;

            // Same geometry as ShowBlurMessage, so the overlay covers exactly the area the blur
            // would.
            if (this.WindowState == FormWindowState.Maximized)
            {
                int extraTop1 = 0;
                int extraBottom1 = 17; // Calculate extra space at the bottom
                int totalTopHeight1 = GetformRectangle.Top - this.Top - extraTop1 + webViewHeader.Height;
                messageBackground1.GetY = ilocY1 + totalTopHeight1 + maxBorderSizeTop;
                messageBackground1.GetX = ilocX1;
                messageBackground1.GetWidth = ilocWidth1;
                messageBackground1.GetHeight = (ilocHeight1 - (webViewHeader.Height + extraBottom1)) - 3;
            }
            else
            {
                int extraTop1 = 1; // Extra top space in non-maximized state
                int extraBottom1 = minBorderSizeTop + minBorderSizeBottom; // Calculate extra space at the bottom
                int totalTopHeight1 = GetformRectangle.Top - this.Top - extraTop1 + webViewHeader.Height;
                messageBackground1.GetY = ilocY1 + totalTopHeight1 + minBorderSizeTop;
                messageBackground1.GetX = ilocX1 + minBorderSizeLeft;
                messageBackground1.GetWidth = ilocWidth1 - (minBorderSizeLeft + minBorderSizeRight);
                messageBackground1.GetHeight = (ilocHeight1 - totalTopHeight1 - extraBottom1) - 3; // Adjust height
            }

            messageBackground1.LoaderTitle = title;

            messageBackground1.LoaderMessages = new string[] { message, type, buttons };

            messageBackground1.ShowDialog(this);

            // SendData is read before Dispose, while the overlay is still intact.
            result = messageBackground1.SendData();
            messageBackground1.Dispose();

            // The form closes only after the overlay has been dismissed and disposed.
            if (action == "exit")
                this.Close();
        }

        /// <summary>
        /// Because this is async void, callers continue as soon as HideBlurMessageAsync first
        /// yields, so the fade-out may still be running when the next dialog opens.
        /// </summary>
        private async void HideBlurMessage()
        {
            Console.WriteLine("HideBlurMessage()");
            if (_loadingBlur != null) // Check for null reference
            {
                // Ensure the fade-out transition is complete
                await _loadingBlur.HideBlurMessageAsync(); // Wait until the opacity reaches 0
            }
            else
            {
                Console.WriteLine("_loadingBlur is null, unable to hide blur message.");
            }
        }


        /// <summary>
        /// Loads the back pane under the header, which the designer leaves disabled, using the same
        /// sequence as the other panes.
        /// </summary>
        private async void InitializeWebViewBackBackAsync()
        {
            if (File.Exists(webViewBackBackUrl) && Uri.TryCreate(webViewBackBackUrl, UriKind.Absolute, out var uri))
            {
                try
                {

                    await webViewBackBack.EnsureCoreWebView2Async();
                    webViewBackBack.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    webViewBackBack.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    await webViewBackBack.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
                    webViewBackBack.CoreWebView2.AddWebResourceRequestedFilter("*", Microsoft.Web.WebView2.Core.CoreWebView2WebResourceContext.All);
                    webViewBackBack.CoreWebView2.NavigationCompleted += WebViewBackBack_NavigationCompleted;
                    webViewBackBack.CoreWebView2.WebMessageReceived += WebViewBackBack_WebMessageReceived;
                    // The page is a single fixed file, so it does not depend on subjectType.
                    webViewBackBack.Source = new Uri(webViewBackBackUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewBackBack: " + ex.Message);
                }
            }
            else
            {
                ShowMessage("Error", "Dll initialization error occurred, please check dll file: backFirst.dll", "Error", "exit", "OK", out dialogResult);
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
        /// Routes a click by Target. Close and minimize are posted to run after the message
        /// handler, and "canProceed" reads JMessage: "yes" closes with DialogResult.OK, and "no"
        /// posts a warning overlay that leaves the form open. Other targets are only logged.
        /// </summary>
        private void HandleButtonClick(WebViewMessage message)
        {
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
                    string canProceedMessage = message.JMessage ?? "Unknown";
                    Console.WriteLine("canProceed - Value: " + canProceedMessage);

                    if (canProceedMessage == "yes")
                    {
                        // Setting DialogResult before Close gives a caller of ShowDialog the OK
                        // result.
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                    else if (canProceedMessage == "no")
                    {
                            // Posted so the modal warning does not open while the click guard is
                            // still set inside the message handler.
                            this.BeginInvoke(new Action(() =>
                            {
                                ShowMessage("App Message", "Please read the Tips, Warnings, Risks and agree to the terms before proceeding.", "Warning", "none", "OK", out dialogResult);
                            }));

                        HideCustomToolTip();
                    }
                    break;

                default:
                    Console.WriteLine("Clicked unknown button: " + message.Target);
                    break;
            }
        }

        /// <summary>
        /// Overlay variant without a returned result: it uses the same geometry and LoaderMessages
        /// layout as the out-parameter overload, but does not hide a blur first.
        /// </summary>
        private void ShowMessage(string title, string message, string type, string action, string buttons)
        {
            this.buttonFalse.Focus();
            int ilocY1 = this.Location.Y + 1;
            int ilocX1 = this.Location.X;
            int ilocWidth1 = this.Size.Width;
            int ilocHeight1 = this.Size.Height;
            int screenWidth1 = Screen.PrimaryScreen.WorkingArea.Width;
            int screenHeight1 = Screen.PrimaryScreen.WorkingArea.Height;
            MessageBackground messageBackground1 = new MessageBackground();

            var GetformRectangle = this.RectangleToScreen(this.ClientRectangle);

            messageBackground1.GetType = "NotTimer";
            messageBackground1.GetOpacity = 0.75;

            if (this.WindowState == FormWindowState.Maximized)
            {
                int extraTop1 = 0;
                int extraBottom1 = 17; // Calculate extra space at the bottom
                int totalTopHeight1 = GetformRectangle.Top - this.Top - extraTop1 + webViewHeader.Height;
                messageBackground1.GetY = ilocY1 + totalTopHeight1 + maxBorderSizeTop;
                messageBackground1.GetX = ilocX1;
                messageBackground1.GetWidth = ilocWidth1;
                messageBackground1.GetHeight = (ilocHeight1 - (webViewHeader.Height + extraBottom1)) - 3;
            }
            else
            {
                int extraTop1 = 1; // Extra top space in non-maximized state
                int extraBottom1 = minBorderSizeTop + minBorderSizeBottom; // Calculate extra space at the bottom
                int totalTopHeight1 = GetformRectangle.Top - this.Top - extraTop1 + webViewHeader.Height;
                messageBackground1.GetY = ilocY1 + totalTopHeight1 + minBorderSizeTop;
                messageBackground1.GetX = ilocX1 + minBorderSizeLeft;
                messageBackground1.GetWidth = ilocWidth1 - (minBorderSizeLeft + minBorderSizeRight);
                messageBackground1.GetHeight = (ilocHeight1 - totalTopHeight1 - extraBottom1) - 3; // Adjust height
            }

            messageBackground1.LoaderTitle = title;

            messageBackground1.LoaderMessages = new string[] { message, type, buttons };

            messageBackground1.ShowDialog(this);

            // The "exit" action closes the form after the overlay is dismissed, as in the other
            // overload.
            if (action == "exit")
                this.Close();
        }


        private void ShowHelp()
        {
        }

        private void ShowSettings()
        {
        }


        private void thisMinimized()
        {
        }
        /// <summary>
        /// Focus moves to buttonFalse before closing; FormClosing then disposes the web views.
        /// </summary>
        private void thisClose()
        {
            this.buttonFalse.Focus();
            this.Close();
        }

        /// <summary>
        /// Starts a 350 ms one-shot timer that shows the latest stored text at the latest stored
        /// position. Example: hovering close and then minimize within 350 ms shows only "Minimize".
        /// While a timer is pending or a tip is visible, calls only update the stored values.
        /// </summary>
        private void ShowTooltipWithDelay(string tooltipText, Point mousePosition)
        {
            // التأكد من أن المؤقت غير مفعل قبل تهيئة مؤقت جديد
            if (tooltipTimer != null && tooltipTimer.Enabled || isTooltipVisible)
            {
                // إذا كان المؤقت نشطًا، نقوم فقط بتحديث الرسالة والموقع
                if (currentTooltipMessage != tooltipText || currentTooltipPosition != mousePosition)
                {
                    currentTooltipMessage = tooltipText;
                    currentTooltipPosition = mousePosition;
                }
                return; // الخروج من الدالة دون إنشاء مؤقت جديد
            }

            currentTooltipMessage = tooltipText;
            currentTooltipPosition = mousePosition;

            tooltipTimer = new Timer();
            tooltipTimer.Interval = 350;
            // The tick stops, disposes and clears the timer before showing, so each delay fires
            // once and a later hover can start a fresh one.
            tooltipTimer.Tick += (object s, EventArgs args) =>
            {
                tooltipTimer.Stop();
                tooltipTimer.Dispose();
                tooltipTimer = null; // تحرير المؤقت بعد استخدامه
                ShowCustomToolTip(currentTooltipMessage, currentTooltipPosition);
            };
            tooltipTimer.Start();
        }



        /// <summary>
        /// The message argument does not affect the result. Unknown targets give an empty string,
        /// and ShowCustomToolTip returns early on it without setting isTooltipVisible.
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
        /// Shows the tip 15 px below the cursor for 3000 ms, converting the screen point to client
        /// coordinates with PointToClient; empty text returns before any state changes.
        /// </summary>
        private void ShowCustomToolTip(string message, Point mousePosition2)
        {
            // التأكد من أن الرسالة ليست فارغة
            if (string.IsNullOrEmpty(message)) return;

            // تهيئة كائن الخلفية المخصصة للأداة
            if (tip == null)
            {
                // One CustomToolTip instance serves every hover from every pane.
                tip = new CustomToolTip();
            }

            // إعداد الأداة لتظهر بجوار الماوس
            tip.SetToolTip(this, message); // ضع عنصر التحكم الذي يظهر بجانبه
            tip.Show(message, this, this.PointToClient(new Point(mousePosition2.X, mousePosition2.Y + 15)), 3000); // يمكن تعديل المسافة

            // تحديث العلم للإشارة إلى أن الأداة مرئية
            isTooltipVisible = true;
        }


        /// <summary>
        /// Cancels a pending delay, hides a visible tip, and clears isTooltipVisible so the next
        /// hover starts a new delay.
        /// </summary>
        private void HideCustomToolTip()
        {
            // Stop and dispose of the timer if it exists
            if (tooltipTimer != null && tooltipTimer.Enabled) // Check if the timer is enabled
            {
                tooltipTimer.Stop();
                tooltipTimer.Dispose();
                tooltipTimer = null; // Free the timer reference
            }

            // التحقق مما إذا كنت قد أنشأت نسخة من فئة CustomToolTip
            if (tip != null && tip.Active)
            {
                tip.Hide(this); // إخفاء ToolTip

            }
            // إعادة تعيين العلم
            isTooltipVisible = false;
        }


        /// <summary>
        /// Single left presses start a native window drag: releasing capture and sending
        /// WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat the press as a title-bar drag on
        /// this borderless form.
        /// </summary>
        private void SendFeedBack_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks <= 1)
            {
                MoveForm.ReleaseCapture();
                MoveForm.SendMessage(this.Handle, MoveForm.WM_NCLBUTTONDOWN, MoveForm.HT_CAPTION, 0);
            }
        }

        /// <summary>
        /// Filled only during closing, to collect the four web views for disposal.
        /// </summary>
        Dictionary<string, Microsoft.Web.WebView2.WinForms.WebView2> webViews = new Dictionary<string, Microsoft.Web.WebView2.WinForms.WebView2>();
        private void SendFeedBack_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close path, including the close button, canProceed, exit overlays and success
            // boxes, goes through Close and so reaches this disposal.
            this.HideAllControls();
        }

        /// <summary>
        /// Disposes the four web views. The keys are copied to a list first, because removing
        /// entries from a Dictionary while enumerating it directly throws
        /// InvalidOperationException.
        /// </summary>
        private void HideAllControls()
        {
            // Populate the dictionary with initialized instances
            webViews["webViewPage1"] = webViewBackBack;
            webViews["webViewPage2"] = webViewBackFirst;
            webViews["webViewPage3"] = webViewHeader;
            webViews["webViewPage4"] = webViewTopHeaderButtons;

            // Releases any mouse capture held by this thread before the views are torn down.
            ReleaseCapture();
            // Clear the dictionary after disposing
            foreach (var viewKey in new List<string>(webViews.Keys))
            {
                if (webViews.TryGetValue(viewKey, out var webView))
                {
                    webView.Dispose(); // Dispose the instance
                    webViews.Remove(viewKey); // Remove from the dictionary
                    webView = null; // Clear the reference
                }
            }
        }

        #region contol box
        /// <summary>
        /// Win32 imports from user32 for mouse capture and message sending.
        /// </summary>
        [DllImport("user32.DLL", EntryPoint = "ReleaseCapture")]
        private extern static void ReleaseCapture();

        [DllImport("user32.DLL", EntryPoint = "ReleaseCapture")]
        private extern static void RelesaseCapture();

        [DllImport("user32.DLL", EntryPoint = "SendMessage")]
        private extern static void SendMessage(System.IntPtr hWnd, int wMsg, int wParam, int lParam);
        #endregion

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// components is not assigned anywhere in this code, so in practice only base.Dispose does
        /// work here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: creates the seven controls and gives them initial positions, which
        /// ArrangeControls replaces on resize. It makes the form borderless, 97% opaque, 780x780 in
        /// client size, centered and kept out of the taskbar, and wires FormClosing and MouseDown.
        /// The header and back panes start disabled, so they take no input.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonFalse = new System.Windows.Forms.Button();
            this.loadingWait = new System.Windows.Forms.Panel();
            this.labelLoading = new System.Windows.Forms.Label();
            this.webViewBackBack = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewHeader = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewBackFirst = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewTopHeaderButtons = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.loadingWait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackFirst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewTopHeaderButtons)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonFalse
            // 
            this.buttonFalse.BackColor = System.Drawing.Color.FromArgb(255, 192, 192);
            this.buttonFalse.Location = new System.Drawing.Point(542, 309);
            this.buttonFalse.Name = "buttonFalse";
            this.buttonFalse.Size = new System.Drawing.Size(1, 1);
            this.buttonFalse.TabIndex = 94;
            this.buttonFalse.UseVisualStyleBackColor = false;
            // 
            // loadingWait
            // 
            this.loadingWait.BackColor = System.Drawing.Color.LavenderBlush;
            this.loadingWait.Controls.Add(this.labelLoading);
            this.loadingWait.Location = new System.Drawing.Point(-193, -91);
            this.loadingWait.Name = "loadingWait";
            this.loadingWait.Size = new System.Drawing.Size(954, 839);
            this.loadingWait.TabIndex = 97;
            // 
            // labelLoading
            // 
            this.labelLoading.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLoading.AutoSize = true;
            this.labelLoading.Font = new System.Drawing.Font("Microsoft Sans Serif", 19.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLoading.ForeColor = System.Drawing.Color.DarkGray;
            this.labelLoading.Location = new System.Drawing.Point(637, 381);
            this.labelLoading.Name = "labelLoading";
            this.labelLoading.Size = new System.Drawing.Size(185, 38);
            this.labelLoading.TabIndex = 2;
            this.labelLoading.Text = "Initializing...";
            // 
            // webViewBackBack
            // 
            this.webViewBackBack.AllowExternalDrop = true;
            this.webViewBackBack.CreationProperties = null;
            this.webViewBackBack.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webViewBackBack.Enabled = false;
            this.webViewBackBack.Location = new System.Drawing.Point(-193, -71);
            this.webViewBackBack.Name = "webViewBackBack";
            this.webViewBackBack.Size = new System.Drawing.Size(932, 772);
            this.webViewBackBack.TabIndex = 99;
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
            this.webViewHeader.Size = new System.Drawing.Size(657, 40);
            this.webViewHeader.TabIndex = 100;
            this.webViewHeader.ZoomFactor = 1D;
            // 
            // webViewBackFirst
            // 
            this.webViewBackFirst.AllowExternalDrop = true;
            this.webViewBackFirst.CreationProperties = null;
            this.webViewBackFirst.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webViewBackFirst.Location = new System.Drawing.Point(0, 0);
            this.webViewBackFirst.Name = "webViewBackFirst";
            this.webViewBackFirst.Size = new System.Drawing.Size(701, 658);
            this.webViewBackFirst.TabIndex = 101;
            this.webViewBackFirst.ZoomFactor = 1D;
            // 
            // webViewTopHeaderButtons
            // 
            this.webViewTopHeaderButtons.AllowExternalDrop = true;
            this.webViewTopHeaderButtons.CreationProperties = null;
            this.webViewTopHeaderButtons.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webViewTopHeaderButtons.Location = new System.Drawing.Point(685, 0);
            this.webViewTopHeaderButtons.Name = "webViewTopHeaderButtons";
            this.webViewTopHeaderButtons.Size = new System.Drawing.Size(85, 41);
            this.webViewTopHeaderButtons.TabIndex = 102;
            this.webViewTopHeaderButtons.ZoomFactor = 1D;
            // 
            // SendFeedBack
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(780, 780);
            this.Controls.Add(this.webViewTopHeaderButtons);
            this.Controls.Add(this.webViewBackFirst);
            this.Controls.Add(this.webViewHeader);
            this.Controls.Add(this.webViewBackBack);
            this.Controls.Add(this.loadingWait);
            this.Controls.Add(this.buttonFalse);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SendFeedBack";
            this.Opacity = 0.97D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SendFeedBack";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SendFeedBack_FormClosing);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SendFeedBack_MouseDown);
            this.loadingWait.ResumeLayout(false);
            this.loadingWait.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackFirst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewTopHeaderButtons)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A 1x1 button used in this code only as a focus target.
        /// </summary>
        private System.Windows.Forms.Button buttonFalse;
        /// <summary>
        /// Full-client panel that holds labelLoading; it stays visible until the form page first
        /// loads.
        /// </summary>
        private System.Windows.Forms.Panel loadingWait;
        private System.Windows.Forms.Label labelLoading;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewBackBack;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewHeader;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewBackFirst;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewTopHeaderButtons;
    }
}
