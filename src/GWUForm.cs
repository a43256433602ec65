/*
 * Hosts a borderless dialog whose interface is four local HTML pages shown in WebView2 controls,
 * with a theme value read from a SQLite settings table choosing the loading-screen colors. The
 * constructor colors and raises a loading panel, then starts four unawaited initializations that
 * each create a WebView2 core, attach handlers and navigate; the main page's first successful load
 * removes the panel and raises the pages. Pages send JSON web messages with a type and a target:
 * mouse.over and mouse.out drive a delayed tooltip, while clicks and replies go to
 * HandleButtonClick, which closes the form, sets an OK result or shows a modal overlay through
 * ShowMessage. Closing the form disposes all four WebView2 controls.
 */
using System;
using RJCodeAdvance.RJControls;
using System.Windows.Forms;


using Application = System.Windows.Forms.Application;
using Color = System.Drawing.Color;
using Core = Stop_Automatic_Windows_Update;

using System.Data.SQLite;
using System.Drawing;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Text.Json;

using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;


namespace Stop_Automatic_Windows_Update
{
    public class GWUForm : Form
    {
        #region Variables
        // Tooltip fields
        private System.Windows.Forms.Timer tooltipTimer;

        /// <summary>
        /// Text for the pending or shown tooltip. A later mouse.over can overwrite it before the
        /// timer fires, so the tick shows the most recent text.
        /// </summary>
        private string currentTooltipMessage;

        private Point currentTooltipPosition;

        /// <summary>
        /// Set by ShowCustomToolTip and cleared only by HideCustomToolTip; while true, a new
        /// mouse.over updates the stored text and position but does not show anything.
        /// </summary>
        private bool isTooltipVisible = false;

        // Guards against re-entrant handling of button clicks
        private bool isHandlingClick = false;

        /// <summary>
        /// Insets in pixels that ShowMessage uses to shrink its overlay inside the form in the
        /// normal window state: 5 at the top, 20 at each side and 78 at the bottom.
        /// </summary>
        private int minBorderSizeTop = 5;

        private int minBorderSizeLeft = 20;

        private int minBorderSizeRight = 20;

        private int minBorderSizeBottom = 78;

        /// <summary>
        /// Inset that ShowMessage adds to the overlay's top edge when the form is maximized.
        /// </summary>
        private int maxBorderSizeTop;

        private int maxBorderSizeRight;

        private int maxBorderSizeLeft;

        private int maxBorderSizeBottom;

        private CustomToolTip tip; // Persistent tooltip instance

        private bool startOnStartup = false; // Default value
        private bool playSound = false; // Default value
        private bool autoDisable = false; // Default value
        private bool playCongrats = false; // Default value

        /// <summary>
        /// Receives the string that the MessageBackground dialog returns from each ShowMessage
        /// call.
        /// </summary>
        private string dialogResult;
        /// <summary>
        /// Theme value loaded once in the constructor; only the exact string "lite" selects the
        /// light palette, and every other value, including "error" and "null", selects the dark
        /// one.
        /// </summary>
        private string apptheme;

        private const string databaseFile = "settings.db"; // Make sure it's in the same folder as your .exe
        #endregion

        #region Settings from the database
        // Method to retrieve app theme from the database
        private string GetAppThemeFromDatabase()
        {
            // Reads the apptheme column of the first Settings row and returns it as a string. The
            // result is never null: a stored text such as "lite" comes back unchanged, a stored
            // integer 1 becomes "true" and any other integer becomes "false", no row gives "null",
            // and any exception gives "error".
            string appTheme = string.Empty; // Default value
            string connectionString = $"Data Source={databaseFile};Version=3;";

            using (SQLiteConnection con = new SQLiteConnection(connectionString))
            {
                try
                {
                    con.Open();
                    using (SQLiteCommand getAppTheme = new SQLiteCommand("SELECT apptheme FROM Settings LIMIT 1;", con))
                    {
                        // ExecuteScalar returns null when the query finds no row, but returns
                        // DBNull.Value for a row whose column is NULL. DBNull is not a string and
                        // its ToString is empty, so int.TryParse fails and such a row yields an
                        // empty string through the last branch.
                        object result = getAppTheme.ExecuteScalar();
                        Console.WriteLine($"Result from database apptheme: {result}");

                        if (result != null)
                        {
                            // Check if result is a string
                            if (result is string resultString)
                            {
                                // Result is a string, assign directly
                                Console.WriteLine($"String Value: {resultString}");
                                appTheme = resultString;
                            }
                            else if (int.TryParse(result.ToString(), out int resultInt))
                            {
                                // Result is an integer
                                Console.WriteLine($"Parsed Integer Value: {resultInt}");
                                // For example, a column holding 1 is returned by SQLite as a long,
                                // which is not a string, so it parses to 1 and maps to "true"; 0
                                // or 7 both map to "false".
                                appTheme = resultInt == 1 ? "true" : "false"; // Map integer 1 to true, 0 to false
                            }
                            else
                            {
                                // Fall back to the value's string form
                                Console.WriteLine("Failed to parse the value.");
                                appTheme = result.ToString();
                            }
                        }
                        else
                        {
                            // Handle the case where there are no results
                            Console.WriteLine("No result returned from database.");
                            appTheme = "null"; // Or appropriate default value
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Handle any errors that may have occurred
                    Console.WriteLine("An error occurred: " + ex.Message);
                    appTheme = "error"; // Return a special value in case of an error
                }
            }

            return appTheme;
        }

        #endregion

        #region Variables WebView2 & UI
        /// <summary>
        /// Each page path is made absolute from the application's base directory, so the pages load
        /// no matter what the current directory is. Each Init method checks that its file exists
        /// and that the path forms an absolute Uri before navigating.
        /// </summary>
        private string webViewHeaderUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/gwuheader.html"));
        private string webViewBackFirstUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/gwu.html"));
        private string webViewBackBackUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/settingsformback.html"));

        private string webViewTopHeaderButtonsUrl = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "webp/public/gwuheaderbuttons.html"));
        #endregion


        #region Variables WebView2 Tooltip
        /// <summary>
        /// Tooltip texts keyed by page button; GetTooltipTextForControl currently maps only
        /// buttonClose to one of them.
        /// </summary>
        private string buttonClose_Tooltip = "Close Dialog";
        private string buttonMinimize_Tooltip = "Minimize";
        private string buttonSettings_Tooltip = "Edit Settings";
        private string buttonHelp_Tooltip = "More About App";
        private string buttonLite_Tooltip = "Toggle Lite Theme";
        private string buttonColored_Tooltip = "Toggle Colored Theme";

        private string buttonLiteDarkLight_Tooltip = "Switch Light Mode";
        private string buttonLiteDarkDark_Tooltip = "Switch Dark Mode";
        #endregion




        #region new
        /// <summary>
        /// Win32 imports. ReleaseCapture is called in HideAllControls, while the window drag in
        /// Gwu_MouseDown goes through MoveForm's own imports.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.DLL", EntryPoint = "ReleaseCapture")]
        private static extern void ReleaseCapture();

        [System.Runtime.InteropServices.DllImport("user32.DLL", EntryPoint = "ReleaseCapture")]
        private static extern void RelesaseCapture();

        [System.Runtime.InteropServices.DllImport("user32.DLL", EntryPoint = "SendMessage")]
        private static extern void SendMessage(System.IntPtr hWnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Filled only in HideAllControls, just before each WebView2 in it is disposed and removed.
        /// </summary>
        private Dictionary<string, WebView2> webViews = new Dictionary<string, WebView2>();
        #endregion

        #region WebView2 Controls

        private System.ComponentModel.IContainer components;

        private WebView2 webViewBackBack;
        private WebView2 webViewHeader;

        /// <summary>
        /// A 1 by 1 pixel native button; ShowMessage and thisClose focus it so that keyboard focus
        /// moves off the WebView2 pages first.
        /// </summary>
        private Button buttonFalse;

        private WebView2 webViewTopHeaderButtons;
        private WebView2 webViewBackFirst;

        private Panel loadingWait;
        private Label labelLoading;
        #endregion

        public GWUForm()
        {
            // InitializeComponent has to run first, since the theme branch below writes colors to
            // controls it creates.
            InitializeComponent();
            apptheme = GetAppThemeFromDatabase();

            if (apptheme == "lite")
            {
                labelLoading.ForeColor = System.Drawing.Color.FromArgb(156, 163, 175);
                loadingWait.BackColor = System.Drawing.Color.FromArgb(225, 234, 241);
                this.BackColor = System.Drawing.Color.FromArgb(225, 234, 241);
            }
            else
            {
                labelLoading.ForeColor = System.Drawing.Color.FromArgb(79, 195, 247);
                loadingWait.BackColor = System.Drawing.Color.FromArgb(35, 47, 63);
                this.BackColor = System.Drawing.Color.FromArgb(35, 47, 63);
            }
            

            // Animation
            loadingWait.Visible = true;
            // The loading panel goes in front and the three visible pages go behind it, so the
            // user sees the "Initializing..." label until WebViewBackFirst_NavigationCompleted
            // reverses this order.
            loadingWait.BringToFront();

            // Web navigation
            webViewBackFirst.SendToBack();
            webViewTopHeaderButtons.SendToBack();
            webViewHeader.SendToBack();


            // Reading this.Handle forces the native window to be created so that AnimateWindow and
            // the shadow have a handle to act on.
            WinAPI.AnimateWindow(this.Handle, 65, 16);
            new Core.DropShadow().ApplyShadows(this, 1);

            // These async void calls are not awaited, so the constructor returns while each page
            // is still creating its core; their awaits resume later on the UI thread in whatever
            // order the cores finish.
            InitializeWebViewBackBackAsync();
            InitializeWebViewBackFirstAsync();
            InitializeWebViewTopHeaderButtonsAsync();
            InitializeWebViewHeaderAsync();
        }


      
        
        private async void InitializeWebViewTopHeaderButtonsAsync()
        {
            // If the file is missing, nothing happens and no error is shown, so the header buttons
            // never load.
            if (File.Exists(webViewTopHeaderButtonsUrl) && Uri.TryCreate(webViewTopHeaderButtonsUrl, UriKind.Absolute, out Uri fileUri))
            {
                try
                {
                    // CoreWebView2 is null until this await completes, so the handlers can only be
                    // attached after it. They are attached before Source is set so that the first
                    // navigation's completion and any early messages are not missed.
                    await webViewTopHeaderButtons.EnsureCoreWebView2Async(null);
                    webViewTopHeaderButtons.CoreWebView2.NavigationCompleted += WebViewTopHeaderButtons_NavigationCompleted;
                    webViewTopHeaderButtons.CoreWebView2.WebMessageReceived += WebViewTopHeaderButtons_WebMessageReceived;

                    webViewTopHeaderButtons.Source = new Uri(webViewTopHeaderButtonsUrl); // Navigate to the custom file URL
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
                // Hides overflow and scrollbars on the loaded page so the fixed-size control never
                // shows a scrollbar. The script is started without being awaited.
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
        /// Handles JSON messages from the header buttons page. The "type" property is read first
        /// with JsonDocument; "theme.Changed" is ignored and every other type is deserialized into
        /// WebViewMessage and dispatched by Type. All exceptions are logged and swallowed, so a
        /// malformed message never reaches the UI.
        /// </summary>
        private void WebViewTopHeaderButtons_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            // CoreWebView2 reads as null once the control is disposed in HideAllControls, so a
            // message arriving after that is dropped.
            if (webViewTopHeaderButtons.CoreWebView2 == null)
            {
                return; // WebView is disposed, exit the method
            }
            try
            {
                // Get the message as a JSON string
                string messageJson = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(messageJson))
                {
                    return;
                }

                // Case-insensitive matching lets a page send lowercase keys such as "type",
                // "target" and "jmessage" and still fill WebViewMessage's properties.
                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                };

                using (JsonDocument doc = JsonDocument.Parse(messageJson))
                {
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        string messageType = typeElement.GetString();

                        if (messageType == "theme.Changed")
                        {
                            // Nothing to do for theme changes here
                        }
                        else
                        {
                            var message = JsonSerializer.Deserialize<WebViewMessage>(messageJson, options);
                            if (message == null)
                            {
                                return;
                            }
                            // JMessage falls back to a fixed placeholder string so the log line
                            // and the tooltip lookup never receive null.
                            string jmessage = message.JMessage ?? "خاصية مفقودة";

                            // Debugging: Print the message to check its contents
                            Console.WriteLine($"Message Received - Type: {message.Type}, Target: {message.Target}, JMessage: {jmessage}");

                            switch (message.Type)
                            {
                                case "mouse.over":


                                    string tooltipText = GetTooltipTextForControl(message.Target, jmessage);
                                    // Cursor.Position is in screen coordinates, not page
                                    // coordinates; ShowCustomToolTip later converts it to client
                                    // coordinates.
                                    Point mousePosition = Cursor.Position;
                                    ShowTooltipWithDelay(tooltipText, mousePosition);
                                    break;

                                case "mouse.out":
                                    HideCustomToolTip();
                                    break;

                                case "button.click":
                                    // A click that arrives while a previous click is still being
                                    // handled is dropped. The flag is cleared in the finally block
                                    // even if HandleButtonClick throws. Work that
                                    // HandleButtonClick queues with BeginInvoke runs after the
                                    // flag is already cleared.
                                    if (isHandlingClick)
                                    {
                                        return;
                                    }
                                    isHandlingClick = true;
                                    try
                                    {
                                        // Handle button clicks
                                        Console.WriteLine("Clicked on button: " + message.Target);

                                        // The tooltip is hidden before the click runs so it does
                                        // not stay on screen over a closing form or a dialog.
                                        HideCustomToolTip();
                                        HandleButtonClick(message);
                                        break;
                                    }
                                    finally
                                    {
                                        isHandlingClick = false;
                                    }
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
                Console.WriteLine($"JSON parsing error: {jsonEx.Message}\nJSON text: {e.TryGetWebMessageAsString()}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"General error: {ex.Message}");
            }

        }

        /// <summary>
        /// Dispatches on message.Target. Close and minimize are queued with BeginInvoke so that
        /// they run after the current WebView2 event handler has returned rather than inside it.
        /// For "canProceed", JMessage "yes" closes the form with DialogResult.OK, "no" queues a
        /// warning overlay, and any other value does nothing.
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
                    string allowValue = message.JMessage ?? "Unknown";
                    Console.WriteLine("canProceed - Value: " + allowValue);

                    if (allowValue == "yes")
                    {
                        // On a form shown with ShowDialog, setting DialogResult to anything other
                        // than None also ends the modal loop, so the caller sees OK.
                        this.DialogResult = DialogResult.OK;
                        this.Close();  // Close the form
                        this.DialogResult = DialogResult.OK;  // Set the dialog result
                    }
                    else if (allowValue == "no")
                    {
                        // Use Invoke to ensure it runs on the main thread
                        this.BeginInvoke(new Action(() =>
                        {
                            ShowMessage("App Message", $"Please read the Tips, Warnings, Risks and agree to the terms before proceeding.", "Warning", "none", "OK", out dialogResult);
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
        /// Covers the form's client area below the header with a MessageBackground overlay at
        /// opacity 0.75, shows it modally, and returns its SendData string through result. When
        /// action is "exit", the form closes after the overlay is dismissed. LoaderMessages must
        /// keep the order message, type, buttons.
        /// </summary>
        private void ShowMessage(string title, string message, string type, string action, string buttons, out string result)
        {
            buttonFalse.Focus();
            int messageBackgroundY = Location.Y + 1;
            int messageBackgroundX = Location.X;
            int messageBackgroundWidth = Size.Width;
            int messageBackgroundHeight = Size.Height;
            int screenWidth = Screen.PrimaryScreen.WorkingArea.Width;
            int screenHeight = Screen.PrimaryScreen.WorkingArea.Height;

            MessageBackground messageBackground = new MessageBackground();

            // The form has no border, so the client area's top normally equals the form's top and
            // titleBarHeight works out to roughly the header height minus the shadow size.
            Rectangle screenRectangle = RectangleToScreen(this.ClientRectangle);
            messageBackground.GetType = "NotTimer";

            messageBackground.GetOpacity = 0.75;

            if (this.WindowState == FormWindowState.Maximized)
            {
                int borderShadowSize = 0; // MinBorder Shadow Size
                int heightAdjustment = 17; // Difference of MinBorder Shadow Size
                int titleBarHeight = screenRectangle.Top - this.Top - borderShadowSize + webViewHeader.Height;
                messageBackground.GetY = messageBackgroundY + titleBarHeight + maxBorderSizeTop;
                messageBackground.GetX = messageBackgroundX;
                messageBackground.GetWidth = messageBackgroundWidth;
                messageBackground.GetHeight = messageBackgroundHeight - (webViewHeader.Height + heightAdjustment) - 3;
            }
            else
            {
                // Worked example in the normal state: for a form at (100, 200) sized 1470 by 800
                // with a 40-pixel header, titleBarHeight is 0 - 1 + 40 = 39, Y is 201 + 39 + 5 =
                // 245, X is 100 + 20 = 120, width is 1470 - 40 = 1430, and height is 800 - 39 - 83
                // - 3 = 675.
                int borderShadowSize = 1; // WindowState.Normal Shadow Size
                int totalBorderSize = minBorderSizeTop + minBorderSizeBottom;
                int titleBarHeight = screenRectangle.Top - this.Top - borderShadowSize + webViewHeader.Height;

                messageBackground.GetY = messageBackgroundY + titleBarHeight + minBorderSizeTop;
                messageBackground.GetX = messageBackgroundX + minBorderSizeLeft;
                messageBackground.GetWidth = messageBackgroundWidth - (minBorderSizeLeft + minBorderSizeRight);
                messageBackground.GetHeight = messageBackgroundHeight - titleBarHeight - totalBorderSize - 3;
            }

            messageBackground.LoaderTitle = title;
            messageBackground.LoaderMessages = new string[] { message, type, buttons };


            // ShowDialog blocks here until the overlay closes, and only after that is SendData
            // read. The overlay is then disposed, so it has to be created again on each call.
            messageBackground.ShowDialog(this);


            result = messageBackground.SendData();
            messageBackground.Dispose();


            if (action == "exit")
            {
                this.Close();
            }
            _ = result.ToString() == "ok" ? true : false;
        }

        private void ShowHelp()
        {
            MessageBox.Show("ShowHelpMenuStrip");
        }

        private void ShowSettings()
        {
            MessageBox.Show("ShowSettings");
        }

        private void thisMinimized()
        {

        }

        private void thisClose()
        {
            // Moving focus to the 1 by 1 button first takes focus off the WebView2 controls before
            // Close starts the FormClosing disposal.
            buttonFalse.Focus();
            this.Close();
        }

        #region Tooltip Custom JS to C#
        // Show tooltip with 350ms delay
        private void ShowTooltipWithDelay(string tooltipText, Point mousePosition)
        {
            // When a show is already pending or a tooltip is already up, only the stored text and
            // position change. A pending timer then shows the latest values, and a visible tooltip
            // stays as it is until mouse.out.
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

            // A fresh timer is created for each delayed show. Its tick stops and disposes the
            // timer and sets it to null before showing the tooltip, so the next mouse.over can
            // start a new one.
            tooltipTimer = new System.Windows.Forms.Timer();
            tooltipTimer.Interval = 350; // 350ms delay before showing the tooltip

            tooltipTimer.Tick += (s, args) =>
            {
                tooltipTimer.Stop();
                tooltipTimer.Dispose();
                tooltipTimer = null;

                ShowCustomToolTip(currentTooltipMessage, currentTooltipPosition);
            };

            tooltipTimer.Start();
        }

        // Function to get tooltip message based on control
        private string GetTooltipTextForControl(string target, string message)
        {
            // The target name chooses the tooltip text and the message argument is not read. Any
            // target other than buttonClose returns an empty string, which ShowCustomToolTip
            // treats as "show nothing".
            switch (target)
            {

                case "buttonClose":
                    return buttonClose_Tooltip;
                default:
                    return "";
            }
        }

        // Method to show custom tooltip at mouse position
        private void ShowCustomToolTip(string message, Point mousePosition)
        {
            // With an empty message, isTooltipVisible stays false, so the next mouse.over starts a
            // new delay.
            if (string.IsNullOrEmpty(message))
                return; // Don't show if there's no message

            // Create and configure tooltip if needed
            if (tip == null)
            {
                // One CustomToolTip instance is created on first use and then reused for the life
                // of the form.
                tip = new CustomToolTip();
            }

            tip.SetToolTip(this, message);

            // Show the tooltip just below the pointer
            tip.Show(message, this, PointToClient(new Point(mousePosition.X, mousePosition.Y + 15)), 3000);

            // The tooltip is placed 15 pixels below the pointer and is shown for 3000 ms; the
            // screen point is converted with PointToClient because Show takes client coordinates
            // of this form.
            isTooltipVisible = true;
        }

        // Hide the tooltip
        private void HideCustomToolTip()
        {
            // Stop the tooltip timer if it's running
            if (tooltipTimer != null && tooltipTimer.Enabled)
            {
                // Stopping a pending timer here means that a mouse.out or a click arriving within
                // 350 ms of mouse.over cancels the delayed show entirely.
                tooltipTimer.Stop();
                tooltipTimer.Dispose();
                tooltipTimer = null;
            }

            // Hide the tooltip if it's active
            if (tip != null && tip.Active)
            {
                tip.Hide(this);
            }
            isTooltipVisible = false;
        }
        #endregion

        #region WebView2 Pages

        /// <summary>
        /// Same pattern as the header buttons page: the core is created, the handlers are attached,
        /// and then Source is set, all only when the file exists.
        /// </summary>
        private async void InitializeWebViewHeaderAsync()
        {
            if (File.Exists(webViewHeaderUrl) && Uri.TryCreate(webViewHeaderUrl, UriKind.Absolute, out Uri fileUri))
            {
                try
                {
                    await webViewHeader.EnsureCoreWebView2Async(null);
                    webViewHeader.CoreWebView2.NavigationCompleted += WebViewHeader_NavigationCompleted;
                    webViewHeader.CoreWebView2.WebMessageReceived += WebViewHeader_WebMessageReceived;

                    webViewHeader.Source = new Uri(webViewHeaderUrl); // Navigate to the custom file URL
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewHeader: " + ex.Message);
                }
            }
        }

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
                ");
            }
        }

        private void WebViewHeader_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {

        }

        // BackFirst

        private async void InitializeWebViewBackFirstAsync()
        {
            if (File.Exists(webViewBackFirstUrl) && Uri.TryCreate(webViewBackFirstUrl, UriKind.Absolute, out Uri fileUri))
            {
                try
                {
                    await webViewBackFirst.EnsureCoreWebView2Async(null);
                    webViewBackFirst.CoreWebView2.NavigationCompleted += WebViewBackFirst_NavigationCompleted;

                    webViewBackFirst.CoreWebView2.WebMessageReceived += WebViewBackFirst_WebMessageReceived;

                    webViewBackFirst.Source = new Uri(webViewBackFirstUrl); // Navigate to the custom file URL
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewBackFirst: " + ex.Message);
                    this.BeginInvoke(new Action(() =>
                    {
                        ShowMessage("Error", ex.Message, "Error", "exit", "OK", out dialogResult);
                    }));
                }
            }
        }

        /// <summary>
        /// The main page's first successful navigation ends the loading state. The panel is hidden
        /// and sent back, then the pages are raised in order so that the header ends up on top, the
        /// buttons strip under it, and the main page under both. If this page never loads, the
        /// panel stays visible.
        /// </summary>
        private void WebViewBackFirst_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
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

                webViewBackFirst.BringToFront();
                webViewTopHeaderButtons.BringToFront();
                webViewHeader.BringToFront();
            }
        }

        /// <summary>
        /// Runs two passes over the same message. The first pass only recognizes "hide.menu". The
        /// second deserializes every message into WebViewMessage and dispatches on it, with
        /// "reply.gwu" going straight to HandleButtonClick without the click guard. An early return
        /// in the first pass, for a disposed control or an empty message, also skips the second
        /// pass.
        /// </summary>
        private void WebViewBackFirst_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {

            if (webViewBackFirst.CoreWebView2 == null)
            {
                return; // WebView is disposed, exit the method
            }
            try
            {
                // Get the message as a JSON string
                string messageJson = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(messageJson))
                {
                    return;
                }

                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                };

                using (JsonDocument doc = JsonDocument.Parse(messageJson))
                {
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        string messageType = typeElement.GetString();

                        if (messageType == "hide.menu")
                        {
                            // The deserialization reads the message as a ClickEvent.
                            var settingsMessage = JsonSerializer.Deserialize<ClickEvent>(messageJson, options);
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
                Console.WriteLine($"General error: {ex.Message}");
            }


            if (webViewBackFirst.CoreWebView2 == null)
            {
                return; // WebView is disposed, exit the method
            }
            try
            {
                // Get the message as a JSON string
                string messageJson = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(messageJson))
                {
                    return;
                }

                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                };

                using (JsonDocument doc = JsonDocument.Parse(messageJson))
                {
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        string messageType = typeElement.GetString();

                        var message = JsonSerializer.Deserialize<WebViewMessage>(messageJson, options);
                        if (message == null)
                        {
                            return;
                        }
                        string jmessage = message.JMessage ?? "Unknown";

                        // Debugging: Print the message to check its contents
                        Console.WriteLine($"Message Received - Type: {message.Type}, Target: {message.Target}, JMessage: {jmessage}");

                        switch (message.Type)
                        {

                            case "reply.gwu":
                                // Replies such as a "canProceed" target with JMessage "yes" or
                                // "no" are handled like clicks here, but isHandlingClick does not
                                // block them.
                                HandleButtonClick(message);
                                break;


                            case "mouse.over":


                                string tooltipText = GetTooltipTextForControl(message.Target, jmessage);
                                Point mousePosition = Cursor.Position;
                                ShowTooltipWithDelay(tooltipText, mousePosition);
                                break;

                            case "mouse.out":
                                HideCustomToolTip();
                                break;

                            case "button.click":
                                // Same drop-while-busy guard as on the header buttons page. Both
                                // pages share one flag, so a click on either page is ignored while
                                // a click from the other page is being handled.
                                if (isHandlingClick)
                                {
                                    return;
                                }
                                isHandlingClick = true;
                                try
                                {
                                    // Handle button clicks
                                    Console.WriteLine("Clicked 22222222 on button: " + message.Target);

                                    HideCustomToolTip();



                                    HandleButtonClick(message);

                                    break;
                                }
                                finally
                                {
                                    isHandlingClick = false;
                                }



                            default:
                                Console.WriteLine("Unknown message type: " + message.Type);
                                break;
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
                Console.WriteLine($"JSON parsing error: {jsonEx.Message}\nJSON text: {e.TryGetWebMessageAsString()}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"General error: {ex.Message}");
            }
        }


        // BackBack

        private async void InitializeWebViewBackBackAsync()
        {
            // The background page is loaded the same way as the others.
            // WebViewBackBack_WebMessageReceived does nothing, so messages from this page have no
            // effect.
            if (File.Exists(webViewBackBackUrl) && Uri.TryCreate(webViewBackBackUrl, UriKind.Absolute, out Uri fileUri))
            {
                try
                {
                    await webViewBackBack.EnsureCoreWebView2Async(null);
                    webViewBackBack.CoreWebView2.NavigationCompleted += WebViewBackBack_NavigationCompleted;
                    webViewBackBack.CoreWebView2.WebMessageReceived += WebViewBackBack_WebMessageReceived;

                    webViewBackBack.Source = new Uri(webViewBackBackUrl); // Navigate to the custom file URL
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error initializing webViewBackBack: " + ex.Message);
                }
            }
        }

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
        #endregion

        #region form custom window behavior
        /// <summary>
        /// On a single left press on the form's own surface, capture is released and a non-client
        /// left-button-down on the caption is sent to the window, so Windows drags the borderless
        /// form as if its title bar were held. A double click does not start the drag.
        /// </summary>
        private void Gwu_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks <= 1)
            {
                MoveForm.ReleaseCapture();
                MoveForm.SendMessage(Handle, MoveForm.WM_NCLBUTTONDOWN, MoveForm.HT_CAPTION, 0);
            }
        }




        /// <summary>
        /// The four WebView2 controls are disposed during FormClosing, before the form itself is
        /// disposed.
        /// </summary>
        private void GWUForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            HideAllControls();
        }

        /// <summary>
        /// Registers the four WebView2 controls under fixed keys, releases mouse capture, then
        /// disposes each control and removes it from the dictionary. Setting the keys with the
        /// indexer overwrites earlier entries, so running this a second time does not throw on
        /// duplicate keys.
        /// </summary>
        private void HideAllControls()
        {
            webViews["webViewPage1"] = webViewBackBack;
            webViews["webViewPage2"] = webViewBackFirst;
            webViews["webViewPage3"] = webViewHeader;
            webViews["webViewPage4"] = webViewTopHeaderButtons;

            ReleaseCapture();

            // The keys are copied to a list first because removing entries from a Dictionary while
            // enumerating its Keys collection throws InvalidOperationException.
            List<string> keysToRemove = new List<string>(webViews.Keys);

            foreach (var key in keysToRemove)
            {
                // After Dispose, each control's CoreWebView2 reads as null, which is what the null
                // checks at the top of the message handlers rely on.
                if (webViews.TryGetValue(key, out WebView2 control))
                {
                    control.Dispose(); // Clean up resources
                    webViews.Remove(key); // Remove from the dictionary
                    control = null; // Explicitly nullify to avoid accidental access
                }
            }
        }
        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose call, not during
            // finalization; base.Dispose then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            webViewBackBack = new WebView2();
            webViewHeader = new WebView2();
            buttonFalse = new Button();
            webViewTopHeaderButtons = new WebView2();
            webViewBackFirst = new WebView2();
            loadingWait = new Panel();
            labelLoading = new Label();
            ((System.ComponentModel.ISupportInitialize)webViewBackBack).BeginInit();
            ((System.ComponentModel.ISupportInitialize)webViewHeader).BeginInit();
            ((System.ComponentModel.ISupportInitialize)webViewTopHeaderButtons).BeginInit();
            ((System.ComponentModel.ISupportInitialize)webViewBackFirst).BeginInit();
            loadingWait.SuspendLayout();
            SuspendLayout();
            // 
            // webViewBackBack
            // 
            webViewBackBack.AllowExternalDrop = true;
            webViewBackBack.CreationProperties = null;
            webViewBackBack.DefaultBackgroundColor = Color.White;
            webViewBackBack.Enabled = false;
            webViewBackBack.Location = new Point(0, 40);
            webViewBackBack.Name = "webViewBackBack";
            webViewBackBack.Size = new Size(1470, 760);
            webViewBackBack.TabIndex = 61;
            webViewBackBack.ZoomFactor = 1D;
            // 
            // webViewHeader
            // 
            webViewHeader.AllowExternalDrop = true;
            webViewHeader.CreationProperties = null;
            webViewHeader.DefaultBackgroundColor = Color.White;
            webViewHeader.Enabled = false;
            webViewHeader.Location = new Point(0, 0);
            webViewHeader.Name = "webViewHeader";
            webViewHeader.Size = new Size(1385, 40);
            webViewHeader.TabIndex = 92;
            webViewHeader.ZoomFactor = 1D;
            // 
            // buttonFalse
            // 
            buttonFalse.BackColor = Color.FromArgb(255, 192, 192);
            buttonFalse.Location = new Point(0, 0);
            buttonFalse.Name = "buttonFalse";
            buttonFalse.Size = new Size(1, 1);
            buttonFalse.TabIndex = 93;
            buttonFalse.UseVisualStyleBackColor = false;
            // 
            // webViewTopHeaderButtons
            // 
            webViewTopHeaderButtons.AllowExternalDrop = true;
            webViewTopHeaderButtons.CreationProperties = null;
            webViewTopHeaderButtons.DefaultBackgroundColor = Color.White;
            webViewTopHeaderButtons.Location = new Point(1381, -1);
            webViewTopHeaderButtons.Name = "webViewTopHeaderButtons";
            webViewTopHeaderButtons.Size = new Size(90, 41);
            webViewTopHeaderButtons.TabIndex = 94;
            webViewTopHeaderButtons.ZoomFactor = 1D;
            // 
            // webViewBackFirst
            // 
            webViewBackFirst.AllowExternalDrop = true;
            webViewBackFirst.CreationProperties = null;
            webViewBackFirst.DefaultBackgroundColor = Color.White;
            webViewBackFirst.Location = new Point(20, 45);
            webViewBackFirst.Name = "webViewBackFirst";
            webViewBackFirst.Size = new Size(1430, 736);
            webViewBackFirst.TabIndex = 95;
            webViewBackFirst.ZoomFactor = 1D;
            // 
            // loadingWait
            // 
            loadingWait.BackColor = Color.LavenderBlush;
            loadingWait.Controls.Add(labelLoading);
            loadingWait.Location = new Point(0, 0);
            loadingWait.Name = "loadingWait";
            loadingWait.Size = new Size(1470, 800);
            loadingWait.TabIndex = 96;
            // 
            // labelLoading
            // 
            labelLoading.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            labelLoading.AutoSize = true;
            labelLoading.Font = new Font("Microsoft Sans Serif", 19.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelLoading.ForeColor = Color.DarkGray;
            labelLoading.Location = new Point(637, 381);
            labelLoading.Name = "labelLoading";
            labelLoading.Size = new Size(185, 38);
            labelLoading.TabIndex = 2;
            labelLoading.Text = "Initializing...";
            // 
            // GWUForm
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1470, 800);
            ControlBox = false;
            Controls.Add(webViewTopHeaderButtons);
            Controls.Add(webViewBackFirst);
            Controls.Add(webViewHeader);
            Controls.Add(webViewBackBack);
            Controls.Add(loadingWait);
            Controls.Add(buttonFalse);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "GWUForm";
            Opacity = 0.97D;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Guidance Windows Update";
            FormClosing += GWUForm_FormClosing;
            MouseDown += Gwu_MouseDown;
            ((System.ComponentModel.ISupportInitialize)webViewBackBack).EndInit();
            ((System.ComponentModel.ISupportInitialize)webViewHeader).EndInit();
            ((System.ComponentModel.ISupportInitialize)webViewTopHeaderButtons).EndInit();
            ((System.ComponentModel.ISupportInitialize)webViewBackFirst).EndInit();
            loadingWait.ResumeLayout(false);
            loadingWait.PerformLayout();
            ResumeLayout(false);

        }

        #endregion
    }
}
