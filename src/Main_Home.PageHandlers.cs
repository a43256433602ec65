/*
 * Connects the form to its WebView2 panes: the list view, the detect list, the header, the back
 * panel and the bottom buttons. Toward the pages, it posts "change.status" JSON strings into the
 * list view page, and on navigation it either injects scroll-hiding script or schedules the
 * header's first status push. From the pages, each posted JSON string is parsed, routed by its
 * "type" field and, for list messages, deserialized into WebViewMessage. Those messages drive
 * tooltips, the blur overlay, button clicks, minimizing and a password-guarded exit. Shared form
 * state such as isRunning, isHandlingClick, feedbackReceivedListAll and serviceController ties
 * these handlers together, and two helpers stop a Windows service with retries and show a modal
 * overlay message over the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.ServiceProcess;
using Microsoft.Web.WebView2.Core;
using System.Text.Json;


namespace Stop_Automatic_Windows_Update
{
    public partial class Main_Home : Form
    {
        /// <summary>
        /// Posts one status row to the list view page as a "change.status" JSON string, carrying
        /// the row cap, the running flag and the row's id, status, time and startup type; nothing
        /// is returned and every failure is swallowed after logging.
        /// </summary>
        private void addListViewAll(string id, string status, string dateTime, string startupType)
        {

            try
            {

                string type = "change.status";
                // Settings are read from the database on every call, so a changed MaxRowsStatusLog
                // is picked up by the next row and is also kept in the shared maxRowsStatusLog
                // field.
                var settingsInfo = ReadSettingsFromDatabase();
                maxRowsStatusLog = settingsInfo.MaxRowsStatusLog;

                // Values are interpolated between quotes without escaping, so each must hold no
                // double quote or backslash for the text to stay valid JSON; every value, numbers
                // included, reaches the page as a JSON string.
                string data = $@"{{""type"": ""{type}"", ""maxRowsStatusLog"": ""{maxRowsStatusLog}"", ""isRunning"": ""{isRunning}"", ""id"": ""{id}"", ""status"": ""{status}"", ""dateTime"": ""{dateTime}"", ""startupType"": ""{startupType}""}}";
                // Cleared before posting so that FeedbackTimeout, which reads this flag, sees
                // false until something sets it again.
                feedbackReceivedListAll = false; // Reset feedback flag

                // CoreWebView2 stays null until the control finishes initializing, so a row sent
                // before then is logged and dropped, not queued.
                if (webViewListViewAll != null && webViewListViewAll.CoreWebView2 != null)
                {
                    try
                    {
                        // Posted as a plain string, so the page receives the JSON text itself and
                        // must parse it.
                        webViewListViewAll.CoreWebView2.PostWebMessageAsString(data);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error sendig message to webViewListViewAll: " + ex.Message);
                    }
                }
                else
                {
                    // With a null control the null-conditional yields null and only the prefix is
                    // logged.
                    Console.WriteLine("webViewListViewAll غير مُهيأ، لم يتم إرسال الرسالة: " + webViewListViewAll?.Name);
                }

                // The detect view is only checked and logged here; no message is posted to it by
                // this method.
                if (webViewListViewDetect == null || webViewListViewDetect.CoreWebView2 == null)
                {
                    Console.WriteLine("webViewListViewDetect غير مُهيأ، لم يتم إرسال الرسالة: " + webViewListViewDetect?.Name);
                }

            }
            catch (Exception ex)
            {
                // Any exception, including one from the settings read, stops here and goes to both
                // the console and the log file, so callers never see it.
                Console.WriteLine("Error in addListViewAll: " + ex.Message);
                LogErrorToFile("Error in addListViewAll: " + ex.Message);
            }
        }

        /// <summary>
        /// Has the shape of a TimerCallback (one object argument); it acts only while
        /// feedbackReceivedListAll is still false.
        /// </summary>
        private void FeedbackTimeout(object state)
        {
            if (!feedbackReceivedListAll)
            {
                // Invoke marshals onto the form's UI thread and blocks the caller until that
                // delegate has run; it throws if the form's handle does not exist.
                this.Invoke((MethodInvoker)delegate
                {
                });
            }
        }
        /// <summary>
        /// Static, so callable without a form. Each attempt opens a fresh ServiceController: a
        /// service already Stopped or StopPending returns true at once, otherwise Stop is issued
        /// and WaitForStatus waits up to waitTimeMilliseconds. A timeout, a missing service or
        /// refused access throws, which is caught, followed by a sleep of the same length and a
        /// retry. With defaults, 3 attempts of up to 5000 ms waiting plus 5000 ms sleeping each
        /// gives about 30 s before false. maxAttempts of 0 or less returns false without touching
        /// the service.
        /// </summary>
        public static bool StopService(string serviceName, int maxAttempts = 3, int waitTimeMilliseconds = 5000)
        {
            int attempts = 0;
            while (attempts < maxAttempts)
            {
                attempts++;
                try
                {
                    // Disposed at the end of every attempt, so each retry reads the status anew.
                    using (ServiceController sc = new ServiceController(serviceName))
                    {
                        // StopPending is counted as success, so true can be returned before the
                        // service has fully stopped.
                        if (sc.Status != ServiceControllerStatus.Stopped && sc.Status != ServiceControllerStatus.StopPending)
                        {
                            sc.Stop();
                            // Throws System.ServiceProcess.TimeoutException if Stopped is not
                            // reached in time, which sends control to the catch and the next
                            // attempt.
                            sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(waitTimeMilliseconds));
                            return true;
                        }
                        return true; // تم إيقاف الخدمة بالفعل
                    }
                }
                catch (Exception)
                {
                    // Blocks the calling thread for the whole wait; on the UI thread the window
                    // stops repainting meanwhile.
                    Thread.Sleep(waitTimeMilliseconds); // انتظر قبل الإعادة
                }
            }
            return false; // لا يتم إيقاف الخدمة بعد عدد المحاولات المحدد
        }

        private void WebViewListViewAll_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Handles strings posted by the list view page in two independent try blocks over the same
        /// message; an exception in the first is logged and does not stop the second, which does
        /// the real routing.
        /// </summary>
        private void WebViewListViewAll_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewListViewAll.CoreWebView2 == null)
            {
                return; // ترك الدالة إن لم يكن CoreWebView2 مهيأ
            }

            try
            {
                // Null or empty text ends the handler before any parsing.
                string message = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(message))
                {
                    return; // ترك الدالة إذا لم يتم استلام رسالة
                }

                // Case-insensitive binding lets "type" or "Type" fill the same property during
                // deserialization.
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                // JsonDocument rents pooled memory, so the using block returns it; Parse throws
                // JsonException on text that is not JSON.
                using (JsonDocument doc = JsonDocument.Parse(message))
                {
                    // TryGetProperty is case-sensitive and throws InvalidOperationException when
                    // the root is not an object, which the general catch logs.
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        // GetString throws if "type" holds a number or object instead of a string.
                        if (typeElement.GetString() == "hide.menu")
                        {
                            var clickEvent = System.Text.Json.JsonSerializer.Deserialize<ClickEvent>(message, options);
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

            // Second pass: routes the message by its Type after full deserialization.
            if (webViewListViewAll.CoreWebView2 == null)
            {
                return; // ترك الدالة إن لم يكن CoreWebView2 مهيأ
            }

            try
            {
                string message = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(message))
                {
                    return; // ترك الدالة إذا لم يتم استلام رسالة
                }

                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                using (JsonDocument doc = JsonDocument.Parse(message))
                {
                    // Routing still requires a lowercase "type" key even though deserialization
                    // itself ignores case.
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        string messageType = typeElement.GetString();
                        // Returns null only for a JSON null, so this guard ends the handler
                        // without logging in that case.
                        var viewMessage = System.Text.Json.JsonSerializer.Deserialize<WebViewMessage>(message, options);
                        if (viewMessage == null)
                        {
                            return;
                        }
                        // A missing or null JMessage becomes "Unknown" both in the log line and in
                        // the tooltip lookup below.
                        string jMessage = viewMessage.JMessage ?? "Unknown"; // Check if jMessage is null then set "Unknown"
                        // below Console. debug lines for the Developer
                        Console.WriteLine($"Message Received - Type: {viewMessage.Type}, Target: {viewMessage.Target}, JMessage: {jMessage}");
                        // Case labels match exactly, so "Mouse.Over" lands in default even though
                        // binding was case-insensitive.
                        switch (viewMessage.Type)
                        {
                            case "reply.theme":
                                // A theme reply from the page clears the blur overlay.
                                HideBlurMessage();
                                break;
                            case "mouse.over":
                                // Call the function to get the tooltip text for the control with id 'control'
                                string tooltipText = GetTooltipTextForControl(viewMessage.Target, jMessage);
                                // Show the tooltip at the current mouse position
                                Point currentCursorPosition = Cursor.Position;
                                // Cursor.Position is in screen coordinates and is sampled when the
                                // message arrives, not when the tooltip appears.
                                ShowTooltipWithDelay(tooltipText, currentCursorPosition);
                                break;
                            case "mouse.out":
                                HideCustomToolTip();
                                break;
                            case "button.click":  // حالة جديدة لمعالجة النقر على الزر
                                // The flag is shared with the detect list handler and reset in
                                // finally, so this only rejects a click arriving while
                                // HandleButtonClick is still running, for example during a nested
                                // message loop from a modal dialog; such a click is dropped, not
                                // queued.
                                if (isHandlingClick) return;  // Check if already handling click to prevent multiple clicks
                                isHandlingClick = true;
                                try
                                {
                                    Console.WriteLine($"Clicked 22222222 on button: {viewMessage.Target}");
                                    HideCustomToolTip();
                                    // The tooltip is hidden first so it cannot stay over whatever
                                    // the click opens.
                                    HandleButtonClick(viewMessage);
                                }
                                finally
                                {
                                    // Reset even when HandleButtonClick throws; that exception
                                    // then reaches the outer catch and is logged.
                                    isHandlingClick = false; // Reset flag after handling is complete
                                }
                                break;
                            default:
                                Console.WriteLine($"Unknown message type: {viewMessage.Type}");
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
                // Logs the raw text again for JSON errors; any other failure falls through to the
                // general catch below.
                Console.WriteLine($"JSON parsing error: {jsonEx.Message}\nJSON text: {e.TryGetWebMessageAsString()}");
            }
            catch (Exception ex)
            {
                Console.WriteLine("General error: " + ex.Message);
            }
        }



        /// <summary>
        /// Shows a modal MessageBackground laid over the form's client area below the header, with
        /// the message, picture type and button set; after it closes, SendData is called and an
        /// action of "exit" ends the process.
        /// </summary>
        private static void ShowMessage(string title, string message, string type, string action, string buttons = "OK")
        {
            // Static, so the form comes from Instance; a null Instance throws here, and nothing in
            // this method catches it.
            Main_Home mainHomeForm = Instance;  // استخدام Instance لضمان العثور على النسخة الصحيحة
            // Focus is moved onto buttonFalse before the overlay opens.
            mainHomeForm.buttonFalse.Focus();  // تحديد مكان الفوكس


            // استخدام القيم الصحيحة التي حسبتها
            int adjustedY = mainHomeForm.Location.Y + 1;
            // The base rectangle is the form's outer location and size; the Y value is shifted
            // down by one pixel.
            int adjustedX = mainHomeForm.Location.X;
            int adjustedWidth = mainHomeForm.Size.Width;
            int adjustedHeight = mainHomeForm.Size.Height;

            var messageBackground = new MessageBackground();
            // Client area in screen coordinates; bounds.Top minus the form's Top is the height of
            // the frame above the client area.
            var bounds = mainHomeForm.RectangleToScreen(mainHomeForm.ClientRectangle);

            messageBackground.GetType = "NotTimer";
            // The overlay is drawn at 75% opacity.
            messageBackground.GetOpacity = 0.75;

            if (mainHomeForm.WindowState == FormWindowState.Maximized)
            {
                int windowBorderSize = 0;
                int bottomPadding = 17; // 4 for clouser button and 12 for the line and 1 for the line space
                // Maximized: frame offset plus header height with no border subtracted. Example:
                // offset 0, header 40, maxBorderSizeTop 8, Location.Y 0 gives GetY = 0 + 1 + 40 +
                // 8 = 49.
                int adjustedTop = (bounds.Top - mainHomeForm.Top - windowBorderSize) + mainHomeForm.webViewTopHeader.Height;
                messageBackground.GetY = adjustedY + adjustedTop + mainHomeForm.maxBorderSizeTop;
                messageBackground.GetX = adjustedX;
                messageBackground.GetWidth = adjustedWidth;
                // Height drops the header, the 17 pixel bottom padding and 3 more; with Height 800
                // and header 40 that is 800 - 57 - 3 = 740.
                messageBackground.GetHeight = adjustedHeight - (mainHomeForm.webViewTopHeader.Height + bottomPadding) - 3;
            }
            else
            {
                int windowBorderSize = 1;
                int horizontalBorders = mainHomeForm.minBorderSizeTop + mainHomeForm.minBorderSizeBottom;
                // Normal state: one border pixel comes off the frame offset, and the left, right,
                // top and bottom border sizes inset the overlay.
                int adjustedTop = (bounds.Top - mainHomeForm.Top - windowBorderSize) + mainHomeForm.webViewTopHeader.Height;

                messageBackground.GetY = adjustedY + adjustedTop + mainHomeForm.minBorderSizeTop;
                messageBackground.GetX = adjustedX + mainHomeForm.minBorderSizeLeft;
                messageBackground.GetWidth = adjustedWidth - (mainHomeForm.minBorderSizeLeft + mainHomeForm.minBorderSizeRight);
                // Example: Height 600, frame offset 2 and header 40 give adjustedTop 2 - 1 + 40 =
                // 41; top and bottom borders of 5 each give 600 - 41 - 10 - 3 = 546.
                messageBackground.GetHeight = adjustedHeight - adjustedTop - horizontalBorders - 3;
            }

            messageBackground.LoaderTitle = title;
            // Passed in the order message, type, buttons; the title goes separately through
            // LoaderTitle.
            messageBackground.LoaderMessages = new string[] { message, type, buttons }; // Title Message_Text Message_Picture Message_Buttons_Count Button_Title(s) OK_Or_Yes_Or_NULL Cancel_Or_No_Or_NULL OK_Or_Yes_Or_NULL
            // ShowDialog blocks until the overlay closes, so SendData runs only after it has been
            // dismissed.
            messageBackground.ShowDialog(mainHomeForm);
            messageBackground.SendData();

            if (action == "exit")
            {
                // Ends the process with code 0 once the dialog is closed; any other action simply
                // returns to the caller.
                Environment.Exit(0);
            }


        }

        // Correct and efficient WebView2 setup for navigation
        private void WebViewHeader_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // Acts only on a successful navigation of the header page.
            if (e.IsSuccess)
            {
                // Navigation was successful, execute the JavaScript call
                if (serviceController != null && serviceController.Status.ToString() == "Running")
                {

                    // Both branches create a one-shot WinForms timer; it ticks on the UI thread
                    // 500 ms later and stops and disposes itself in its tick.
                    System.Windows.Forms.Timer timer2 = new System.Windows.Forms.Timer();
                    timer2.Interval = 500; // 0.5 seconds
                    timer2.Tick += (s, ev) =>
                    {
                        if (serviceController != null)
                        {
                            // The service status and start type are read when the timer fires, not
                            // when navigation completed.
                            SendToHeader("iStart", isRunning, "First", "Start Check", serviceController.Status.ToString(), serviceController.StartType.ToString(), "...", "...", "No Message");
                        }
                        else
                        {
                            Console.WriteLine("ServiceController is not initialized.");
                        }
                        timer2.Stop();
                        timer2.Dispose();
                    };
                    timer2.Start();
                }
                else
                {
                    System.Windows.Forms.Timer timer3 = new System.Windows.Forms.Timer();
                    timer3.Interval = 500; // 0.5 seconds
                    timer3.Tick += (s, ev) =>
                    {
                        if (serviceController != null)
                        {
                            SendToHeader("iStart", isRunning, "First", "Start Check", serviceController.Status.ToString(), serviceController.StartType.ToString(), "...", "...", "No Message");
                        }
                        else
                        {
                            Console.WriteLine("ServiceController is not initialized.");
                        }
                        timer3.Stop();
                        timer3.Dispose();
                    };
                    timer3.Start();
                }


                // read values in Db
                var settingsInfo = ReadSettingsFromDatabase();
                // Read right after the timer is started, so this runs before the first status push
                // reaches the header.
                animatedScanPic = settingsInfo.animatedScanPic;
                scanStatusDivStyle = settingsInfo.scanStatusDivStyle;


                // Only the two known styles set isScanStatusDivStyleNumberUpper and call doIt in
                // the page; any other value leaves both untouched.
                switch (scanStatusDivStyle)
                {
                    case "checkrunningupper":
                        isScanStatusDivStyleNumberUpper = true;
                        // The script call is not awaited, so the handler does not wait for doIt to
                        // finish or report errors.
                        webViewHeader.CoreWebView2.ExecuteScriptAsync("doIt('checkrunningupper')");
                        break;
                    case "checkrunninglower":
                        isScanStatusDivStyleNumberUpper = false;
                        webViewHeader.CoreWebView2.ExecuteScriptAsync("doIt('checkrunninglower')");
                        break;
                }

            }
        }


        /// <summary>
        /// Handles "hide.menu" messages from the header page by their Id; of the ids it tests, only
        /// minimize_H and exit_H change anything.
        /// </summary>
        private async void WebViewHeader_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewHeader.CoreWebView2 == null)
            {
                return; // ترك الدالة إن لم يكن CoreWebView2 مهيأ
            }

            try
            {
                string message = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(message))
                {
                    return; // ترك الدالة إذا لم يتم استلام رسالة
                }

                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                using (JsonDocument doc = JsonDocument.Parse(message))
                {
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        if (typeElement.GetString() == "hide.menu")
                        {
                            var clickEvent = System.Text.Json.JsonSerializer.Deserialize<ClickEvent>(message, options);
                            // A JSON null body ends the handler with no log.
                            if (clickEvent == null)
                            {
                                return;
                            }
                            if (clickEvent.Id == "home_H")
                            {
                            }
                            else if (clickEvent.Id == "settings_H")
                            {
                            }
                            else if (clickEvent.Id == "about_H")
                            {
                            }
                            else if (clickEvent.Id == "minimize_H")
                            {
                                // Minimizes the main form only; the process keeps running.
                                this.WindowState = FormWindowState.Minimized;
                            }
                            else if (clickEvent.Id == "exit_H")
                            {
                                // Security mode is read from the database on every exit click, so
                                // a change takes effect at once.
                                bool SecurityMode = ReadSecurityModeFromDatabase();
                                switch (SecurityMode)
                                {
                                    case true:
                                        // Password Protection Enabled: Prompt user to enter the password before exiting
                                        string getPasswordConfirm = Prompt.ShowDialog("Enter Password To Continue Exit Window");
                                        // A password that fails CheckPasswordInDatabase returns
                                        // and leaves the application running, so the user can try
                                        // exit again.
                                        if (CheckPasswordInDatabase(getPasswordConfirm))
                                        {
                                            Environment.Exit(0); // Close the application
                                        }
                                        else
                                        {
                                            return; // Exit after password prompt
                                        }
                                        break;

                                    case false:
                                        // Password Protection Disabled: Exit without password
                                        Environment.Exit(0); // Close the application without password protection
                                        // Without password protection the exit click ends the
                                        // process with code 0 straight away.
                                        break;
                                }
                            }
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
        }

        private void WebViewBackBack_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                // Hides overflow and scrollbars on both html and body so the embedded page cannot
                // scroll inside its pane; it runs after each successful navigation.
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


        /// <summary>
        /// Any "hide.menu" message from the back panel closes the open customized menu strip; other
        /// types that do have a "type" key are ignored without logging.
        /// </summary>
        private void WebViewBackBack_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewBackBack.CoreWebView2 == null)
            {
                return; // ترك الدالة إن لم يكن CoreWebView2 مهيأ
            }

            try
            {
                string message = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(message))
                {
                    return; // ترك الدالة إذا لم يتم استلام رسالة
                }

                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                using (JsonDocument doc = JsonDocument.Parse(message))
                {
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        if (typeElement.GetString() == "hide.menu")
                        {
                            var clickEvent = System.Text.Json.JsonSerializer.Deserialize<ClickEvent>(message, options);
                            // Called whatever the deserialization yields, so any "hide.menu"
                            // message closes the menu.
                            CloseDetectOpenedCustomizedMenuStrip();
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
        }


        private void WebViewListViewDetect_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                // Same scroll-hiding script as the back panel, applied to the detect list page.
                webViewListViewDetect.CoreWebView2.ExecuteScriptAsync(@"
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
        /// Routes detect list messages the same way as the list view handler, sharing the same
        /// tooltip helpers and the same isHandlingClick flag.
        /// </summary>
        private void WebViewListViewDetect_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewListViewDetect.CoreWebView2 == null)
            {
                return; // ترك الدالة إن لم يكن CoreWebView2 مهيأ
            }

            try
            {
                string message = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(message))
                {
                    return; // ترك الدالة إذا لم يتم استلام رسالة
                }

                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                using (JsonDocument doc = JsonDocument.Parse(message))
                {
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        if (typeElement.GetString() == "hide.menu")
                        {
                            var clickEvent = System.Text.Json.JsonSerializer.Deserialize<ClickEvent>(message, options);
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

            // Second pass: routes the message by its Type after full deserialization.
            if (webViewListViewDetect.CoreWebView2 == null)
            {
                return; // ترك الدالة إن لم يكن CoreWebView2 مهيأ
            }

            try
            {
                string message = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(message))
                {
                    return; // ترك الدالة إذا لم يتم استلام رسالة
                }

                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                using (JsonDocument doc = JsonDocument.Parse(message))
                {
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        string messageType = typeElement.GetString();
                        var viewMessage = System.Text.Json.JsonSerializer.Deserialize<WebViewMessage>(message, options);
                        if (viewMessage == null)
                        {
                            return;
                        }
                        string jMessage = viewMessage.JMessage ?? "Unknown"; // Check if jMessage is null then set "Unknown"
                        // below Console. debug lines for the Developer
                        Console.WriteLine($"Message Received - Type: {viewMessage.Type}, Target: {viewMessage.Target}, JMessage: {jMessage}");
                        // Exact, case-sensitive labels again; unmatched types are logged by
                        // default.
                        switch (viewMessage.Type)
                        {
                            case "reply.theme":
                                HideBlurMessage();
                                break;
                            case "mouse.over":
                                // Call the function to get the tooltip text for the control with id 'control'
                                string tooltipText = GetTooltipTextForControl(viewMessage.Target, jMessage);
                                // Show the tooltip at the current mouse position
                                Point currentCursorPosition = Cursor.Position;
                                ShowTooltipWithDelay(tooltipText, currentCursorPosition);
                                break;
                            case "mouse.out":
                                HideCustomToolTip();
                                break;
                            case "button.click":  // حالة جديدة لمعالجة النقر على الزر
                                // Because the flag is shared, a click still being handled from the
                                // list view also blocks clicks from this view.
                                if (isHandlingClick) return;  // Check if already handling click to prevent multiple clicks
                                isHandlingClick = true;
                                try
                                {
                                    Console.WriteLine($"Clicked 333333333333 on button: {viewMessage.Target}");
                                    HideCustomToolTip();
                                    HandleButtonClick(viewMessage);
                                }
                                finally
                                {
                                    // Reset even on failure, so one thrown click does not block
                                    // every later click.
                                    isHandlingClick = false; // Reset flag after handling is complete
                                }
                                break;
                            default:
                                Console.WriteLine($"Unknown message type: {viewMessage.Type}");
                                break;
                        }
                    }
                    else
                    {
                        Console.WriteLine("Unknown message type.");
                    }
                }
            }
            catch (JsonException jsonEx)
            {
                // JSON errors log the raw message text for inspection.
                Console.WriteLine($"JSON parsing error: {jsonEx.Message}\nJSON text: {e.TryGetWebMessageAsString()}");
            }
            catch (Exception ex)
            {
                Console.WriteLine("General error: " + ex.Message);
            }
        }






        private void WebViewBottomButtons_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                // Same scroll-hiding script, applied to the bottom buttons page after a successful
                // navigation.
                webViewBottomButtons.CoreWebView2.ExecuteScriptAsync(@"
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
    }
}
