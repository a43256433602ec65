/*
 * Shows a borderless message dialog whose title and body are drawn by two WebView2 controls
 * loading local HTML pages. The constructor stores the caption, text, button set and type in
 * fields, then starts both WebView2 initializations without awaiting them. When each page finishes
 * loading, the form injects a changeMsg call carrying those fields as JSON-encoded string
 * arguments. Each page posts JSON messages back, and button.click messages are mapped to a
 * DialogResult that is set later through BeginInvoke. The X button, the Escape key and dragging
 * the form by its client area are handled directly in WinForms, and a timer-based helper delays
 * custom tooltips.
 */
using Stop_Automatic_Windows_Update.Core;
using System;
using System.Drawing;
using System.Windows.Forms;
using NAudio.Wave;
using System.Text.Json;
using System.IO;
using RJCodeAdvance.RJControls;
using Microsoft.Web.WebView2.Core;
using Stop_Automatic_Windows_Update;

namespace Stop_Automatic_Windows_Update
{
    public partial class AppMessage : Form
    {
        #region Variabls
        /// <summary>
        /// Combining the base directory with an empty path and normalizing it yields the
        /// application's base directory as a full path.
        /// </summary>
        string appPath = Path.GetFullPath(
            Path.Combine(AppContext.BaseDirectory, @"")
        );
        /// <summary>
        /// One-shot delay timer for tooltips; it is null whenever no delayed tooltip is pending.
        /// </summary>
        private Timer tooltipTimer;
        /// <summary>
        /// Latest requested tooltip text and position; the pending timer tick reads these, so later
        /// requests overwrite what gets shown.
        /// </summary>
        private string currentTooltipMessage;
        private Point currentTooltipPosition;
        private bool isTooltipVisible;
        /// <summary>
        /// Guard shared by both WebView2 message handlers; it is only set while a click is being
        /// dispatched to HandleButtonClick.
        /// </summary>
        private bool isHandlingClick = false;


        string buttonClose_Tooltip = "Close Message";
        /// <summary>
        /// Filled by the constructor before the WebView2 pages load; the NavigationCompleted
        /// handlers pass them into the pages.
        /// </summary>
        string type = "", ttl = "", msg = "", buttons = "";
        //WebView2 Main Header
        string webViewTopHeaderButtonsUrl = Path.GetFullPath(
            Path.Combine(AppContext.BaseDirectory, @"webp/public/settingsformtopheaderbuttonsp.html")
        );
        /// <summary>
        /// Full file paths; new Uri on an absolute path turns them into file URIs for the WebView2
        /// Source property.
        /// </summary>
        string webViewMsgBackUrl = Path.GetFullPath(
            Path.Combine(AppContext.BaseDirectory, @"webp/public/msgback.html")
        );
        string webViewMsgBodyUrl = Path.GetFullPath(
            Path.Combine(AppContext.BaseDirectory, @"webp/public/msgbody.html")
        );
        #endregion Variabls

        /// <summary>
        /// Setting this also repaints the form background with the same color.
        /// </summary>
        public Color PrimaryColor
        {
            get { return primaryColor; }
            set
            {
                primaryColor = value;
                BackColor = primaryColor;
            }
        }
        private Color primaryColor = Color.FromArgb(65, 159, 255);
        private int borderSize = 2;
        public AppMessage(string text, string caption, string msgButtons, string msgType, string image)
        {
            InitializeComponent();
            // These fields must be assigned before the WebView2 initialization starts, because the
            // NavigationCompleted handlers read them once the pages load.
            type = msgType; ttl = caption; msg = text; buttons = msgButtons;
            // Both calls are async void, so they return at their first await and the constructor
            // continues while the controls finish initializing.
            InitializeWebViewMsgBackAsync();
            InitializeWebViewMsgBodyAsync();

            // Reading Handle here forces the window handle to be created before the form is shown.
            WinAPI.AnimateWindow(this.Handle, 45, 16);
            new DropShadow().ApplyShadows(this,1);
        }


        private void InitializeItems()
        {

        }
        private void SetFormSize()
        {

        }
        private void SetButtons(MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {

        }
        private void SetDefaultButton(MessageBoxDefaultButton defaultButton)
        {

        }

        private void SetIcon(MessageBoxIcon icon)
        {

        }

        /// <summary>
        /// Only buttonNo, buttonOk and buttonYes close the dialog; any other target, including
        /// buttonClose, is only logged. BeginInvoke queues the DialogResult change until the
        /// WebView2 event handler has returned, and setting DialogResult on a form shown with
        /// ShowDialog closes it.
        /// </summary>
        private void HandleButtonClick(WebViewMessage message)
        {
            switch (message.Target)
            {
                case "buttonNo":
                    Console.WriteLine("buttonClose...");
                    BeginInvoke(new Action(() => this.DialogResult = DialogResult.No));
                    break;
                case "buttonOk":
                    Console.WriteLine("buttonOk...");
                    BeginInvoke(new Action(() => this.DialogResult = DialogResult.OK));
                    break;
                case "buttonYes":
                    Console.WriteLine("buttonYes...");
                    BeginInvoke(new Action(thisExit));
                    break;
                default:
                    Console.WriteLine("Clicked unknown button: " + message.Target);
                    break;
            }
        }
        private void thisExit()
        {
            this.DialogResult = DialogResult.Yes;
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
            MessageBox.Show("thisMinimized");
        }

        /// <summary>
        /// Closing a modal form this way leaves its DialogResult as Cancel.
        /// </summary>
        private void thisClose()
        {
            this.Close();
        }
        /// <summary>
        /// While a timer is pending or a tooltip is marked visible, a call only replaces the stored
        /// text and position. A new timer starts only after HideCustomToolTip clears both. Example:
        /// calls with text A and then text B 100 ms apart create one timer, which fires 350 ms
        /// after the first call and shows B.
        /// </summary>
        private void ShowTooltipWithDelay(string tooltipText, Point mousePosition)
        {
            if ((this.tooltipTimer != null && this.tooltipTimer.Enabled) || this.isTooltipVisible)
            {
                if (this.currentTooltipMessage != tooltipText || this.currentTooltipPosition != mousePosition)
                {
                    this.currentTooltipMessage = tooltipText;
                    this.currentTooltipPosition = mousePosition;
                }
            }
            else
            {
                this.currentTooltipMessage = tooltipText;
                this.currentTooltipPosition = mousePosition;

                this.tooltipTimer = new Timer();
                this.tooltipTimer.Interval = 350;
                // The tick disposes and clears the timer first, so the next request after the
                // tooltip hides can create a fresh one.
                this.tooltipTimer.Tick += (s, args) =>
                {
                    this.tooltipTimer.Stop();
                    this.tooltipTimer.Dispose();
                    this.tooltipTimer = null;

                    this.ShowCustomToolTip(this.currentTooltipMessage, this.currentTooltipPosition);
                };
                this.tooltipTimer.Start();
            }
        }
        /// <summary>
        /// Only the buttonClose target has tooltip text; every other target gets an empty string,
        /// which ShowCustomToolTip ignores.
        /// </summary>
        private string GetTooltipTextForControl(string target, string message)
        {
            if (target == "buttonClose")
            {
                return buttonClose_Tooltip;
            }

            return "";
        }
        CustomToolTip tip;
        /// <summary>
        /// mousePosition2 is expected in screen coordinates. It is converted to client coordinates
        /// and moved 15 pixels down, and the tooltip is shown for 3000 ms. The tooltip object is
        /// created on first use and then reused.
        /// </summary>
        private void ShowCustomToolTip(string message, Point mousePosition2)
        {
            if (string.IsNullOrEmpty(message)) return;
            if (tip == null) { tip = new CustomToolTip(); }
            tip.SetToolTip(this, message);
            tip.Show(message, this, this.PointToClient(new Point(mousePosition2.X, mousePosition2.Y + 15)), 3000);
            isTooltipVisible = true;
        }

        private void HideCustomToolTip()
        {
            if (this.tooltipTimer != null && this.tooltipTimer.Enabled)
            {
                this.tooltipTimer.Stop();
                this.tooltipTimer.Dispose();
                this.tooltipTimer = null;
            }
            if (this.tip != null && this.tip.Active)
            {
                this.tip.Hide(this);
            }
            this.isTooltipVisible = false;
        }

        /// <summary>
        /// CoreWebView2 is null until EnsureCoreWebView2Async completes. The handlers are attached
        /// before Source is set so the first NavigationCompleted event is not missed.
        /// </summary>
        private async void InitializeWebViewMsgBodyAsync()
        {
            await webViewMsgBody.EnsureCoreWebView2Async(null);
            webViewMsgBody.CoreWebView2.NavigationCompleted += WebViewMsgBody_NavigationCompletedAsync;
            webViewMsgBody.CoreWebView2.WebMessageReceived += WebViewMsgBody_WebMessageReceived;
            webViewMsgBody.Source = new Uri(webViewMsgBodyUrl);

        }
        private void WebViewMsgBody_NavigationCompletedAsync(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                // JSON serialization makes each value a valid JavaScript string literal with
                // quotes and line breaks escaped, so the body text cannot break the script; a null
                // field becomes an empty string literal. The result of the script is not awaited.
                string js = @"changeMsg(" + JsonSerializer.Serialize(type ?? "") + @", " + JsonSerializer.Serialize(msg ?? "") + @", " + JsonSerializer.Serialize(buttons ?? "") + @");";
                webViewMsgBody.CoreWebView2.ExecuteScriptAsync(js);
            }
        }

        /// <summary>
        /// Handles JSON messages posted by the body page. Null or empty messages are ignored.
        /// </summary>
        private void WebViewMsgBody_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewMsgBody.CoreWebView2 == null) return;
            try
            {
                string jsonString = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(jsonString)) return;
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                // The document is parsed first only to read the exact, case-sensitive type
                // property. The full deserialization that follows matches property names
                // case-insensitively.
                using (JsonDocument doc = JsonDocument.Parse(jsonString))
                {
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        // Theme-change notifications are dropped before any deserialization or
                        // logging.
                        if (typeElement.GetString() == "theme.Changed") { return; }
                        var message = JsonSerializer.Deserialize<WebViewMessage>(jsonString, options);
                        if (message != null)
                        {
                            // This local variable hides the msg field inside this block, so the
                            // dialog text stored in the field is not changed.
                            string msg = message.JMessage ?? "خاصية مفقودة";
                            Console.WriteLine($"Message Received - Type: {message.Type}, Target: {message.Target}, JMessage: {msg}");

                            switch (message.Type)
                            {
                                case "mouse.over":
                                    break;
                                case "mouse.out":
                                    break;
                                case "button.click":
                                    // The flag is cleared in finally so an exception cannot leave
                                    // clicks blocked. Because HandleButtonClick only queues its
                                    // work, the guard covers the dispatch, not the closing of the
                                    // dialog.
                                    if (!isHandlingClick)
                                    {
                                        isHandlingClick = true;
                                        try
                                        {
                                            Console.WriteLine("Clicked on button: " + message.Target);
                                            HandleButtonClick(message);
                                        }
                                        finally
                                        {
                                            isHandlingClick = false;
                                        }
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
                // A type property whose value is not a string makes GetString throw
                // InvalidOperationException, which lands in the general handler below rather than
                // here.
                Console.WriteLine($"JSON parsing error: {jsonEx.Message}\nJSON text: {e.TryGetWebMessageAsString()}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"General error: {ex.Message}");
            }
        }

        /// <summary>
        /// Same setup order as the body view: the core must be ready before the handlers are
        /// attached, and the handlers before navigation.
        /// </summary>
        private async void InitializeWebViewMsgBackAsync()
        {
            await webViewMsgBack.EnsureCoreWebView2Async(null);
            webViewMsgBack.CoreWebView2.NavigationCompleted += WebViewMsgBack_NavigationCompletedAsync;
            webViewMsgBack.CoreWebView2.WebMessageReceived += WebViewMsgBack_WebMessageReceived;
            webViewMsgBack.Source = new Uri(webViewMsgBackUrl);

        }
        private void WebViewMsgBack_NavigationCompletedAsync(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                // The title page's changeMsg receives only the caption, serialized as a JSON
                // string literal the same way.
                string js = @"changeMsg(" + JsonSerializer.Serialize(ttl ?? "") + @");";
                webViewMsgBack.CoreWebView2.ExecuteScriptAsync(js);
            }
        }

        /// <summary>
        /// Handles messages from the title page with the same parsing, filtering and click guard as
        /// the body handler, and shares the isHandlingClick flag with it.
        /// </summary>
        private void WebViewMsgBack_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewMsgBack.CoreWebView2 == null) return;
            try
            {
                string jsonString = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(jsonString)) return;
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                using (JsonDocument doc = JsonDocument.Parse(jsonString))
                {
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        if (typeElement.GetString() == "theme.Changed") { return; }
                        var message = JsonSerializer.Deserialize<WebViewMessage>(jsonString, options);
                        if (message != null)
                        {
                            string msg = message.JMessage ?? "خاصية مفقودة";
                            Console.WriteLine($"Message Received - Type: {message.Type}, Target: {message.Target}, JMessage: {msg}");

                            switch (message.Type)
                            {
                                case "mouse.over":
                                    break;
                                case "mouse.out":
                                    break;
                                case "button.click":
                                    if (!isHandlingClick)
                                    {
                                        isHandlingClick = true;
                                        try
                                        {
                                            Console.WriteLine("Clicked on button: " + message.Target);
                                            HandleButtonClick(message);
                                        }
                                        finally
                                        {
                                            isHandlingClick = false;
                                        }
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
                Console.WriteLine($"JSON parsing error: {jsonEx.Message}\nJSON text: {e.TryGetWebMessageAsString()}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"General error: {ex.Message}");
            }
        }
        private void panelTitleBar_MouseDown(object sender, MouseEventArgs e)
        {
            ReleaseCapture();
            SendMessage(this.Handle, 0x112, 0xf012, 0);
        }
        /// <summary>
        /// Escape hides the form and returns true so the key is not processed further. All other
        /// keys go to the default handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            KeyEventArgs key = new KeyEventArgs(keyData);
            if (key.KeyCode == Keys.Escape)
            {
                Hide();
                return true;
            }
           return base.ProcessCmdKey(ref msg, keyData);
        }

        private void MsgBox_ResizeEnd(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A single left click (Clicks of 1 or less, so double-clicks are excluded) releases mouse
        /// capture and sends a non-client button-down on the caption, letting Windows drag the
        /// borderless form from anywhere on its client area.
        /// </summary>
        private void UserControl1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks <= 1)
            {
                MoveForm.ReleaseCapture();
                MoveForm.SendMessage(this.Handle, MoveForm.WM_NCLBUTTONDOWN, MoveForm.HT_CAPTION, 0);
            }
        }

        /// <summary>
        /// The X button in the top-right corner closes the form through thisClose.
        /// </summary>
        private void rjButton1_Click(object sender, EventArgs e)
        {
            thisClose();
        }
    }
}
