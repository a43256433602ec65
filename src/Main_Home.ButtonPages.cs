/*
 * Handles messages that the form's WebView2 pages post back to C#, and styles and fills those
 * pages once they finish loading. Each message is a JSON string with a "type" field. The
 * bottom-buttons handler reads it twice: first with System.Text.Json to close an open custom menu,
 * then with Newtonsoft to handle checkboxes, hover tooltips and buttons. Checkbox changes update
 * the form's setting fields at once and queue the matching Update call through BeginInvoke.
 * CheckSWUIsRunning pushes the isRunning state into the bottom-buttons and header pages, and the
 * top-header-buttons load handler calls it and writes the three setting fields into the
 * bottom-buttons page. Top-header-button messages change the theme, broadcast it to every page,
 * and route clicks and hovers.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Text.Json;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using NAudio.Wave;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RJCodeAdvance.RJControls;
using static Stop_Automatic_Windows_Update.Main_Home;
using static System.Net.Mime.MediaTypeNames;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;
using Application = System.Windows.Forms.Application;
using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Forms.CheckBox;
using Control = System.Windows.Forms.Control;
using FontStyle = System.Drawing.FontStyle;
using Keys = System.Windows.Forms.Keys;
using ListView = System.Windows.Forms.ListView;
using Message = System.Windows.Forms.Message;
using Timer = System.Windows.Forms.Timer;


namespace Stop_Automatic_Windows_Update
{
    public partial class Main_Home : Form
    {

        /// <summary>
        /// Runs two independent passes over the same message string; an exception in the first pass
        /// is only written to the console, so the second pass still runs.
        /// </summary>
        private void WebViewBottomButtons_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            // Stops if the page's WebView2 core is not ready yet, because later steps call
            // ExecuteScriptAsync on it.
            if (webViewBottomButtons.CoreWebView2 == null)
            {
                return;
            }
            try
            {
                // The page must post a string, the JSON text, for either pass to read it.
                string message = e.TryGetWebMessageAsString();  // this will give you the JSON string

                // An empty or null message returns from the whole method, so the second pass is
                // skipped as well.
                if (string.IsNullOrEmpty(message)) return;

                // ✅ Check the message type first
                var jsonSettings = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

                // JsonDocument is disposable, and the using block releases it. Parse throws on
                // text that is not valid JSON, and the general catch below handles that.
                using (JsonDocument doc = JsonDocument.Parse(message))
                {
                    // A message with no "type" property is only logged here; the second pass also
                    // returns quietly for it.
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        // GetString throws InvalidOperationException when "type" is not a JSON
                        // string (for example a number), and the general catch handles that.
                        string typeValue = typeElement.GetString();
                        switch (typeValue)
                        {
                            // "hide.menu" is handled only in this pass; the second pass has an
                            // empty case for it, so the menu is not closed twice.
                            case "hide.menu":
                                var clickEvent = System.Text.Json.JsonSerializer.Deserialize<ClickEvent>(message, jsonSettings);
                                CloseDetectOpenedCustomizedMenuStrip();
                                break;
                        }
                    }
                    else
                    {
                        System.Console.WriteLine("Unknown message type");
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("General error: " + ex.Message);
            }
            // Second pass: Newtonsoft parses the text again into a dynamic object and dispatches
            // on its "type".
            try
            {
                string raw = e.TryGetWebMessageAsString();  // this will give you the JSON string

                if (string.IsNullOrEmpty(raw)) return;

                // For a JSON object, the dynamic result is a JObject, so accessing .type gives a
                // JToken, or null when the property is missing.
                dynamic parsedMessage = JsonConvert.DeserializeObject<dynamic>(raw);
                // The JSON literal null and a message without "type" both end here without any
                // logging.
                if (parsedMessage == null || parsedMessage.type == null) return;
                // ToString on a string token gives its plain text, for example checkbox.
                string messageType = parsedMessage.type.ToString();

                switch (messageType)
                {
                    case "checkbox":
                        // The text is bound again to a typed CheckboxMessage; id selects the
                        // setting, and @checked escapes the C# keyword.
                        var checkboxMessage = JsonConvert.DeserializeObject<CheckboxMessage>(raw);
                        if (checkboxMessage != null)
                        {
                            switch (checkboxMessage.id)
                            {
                                case "startcheckwhenopencheckbox":
                                    // The field changes at once, but UpdateStartWhenOpen is queued
                                    // on the form's message loop by BeginInvoke, so it runs after
                                    // this handler returns.
                                    startcheckwhenopen = checkboxMessage.@checked;
                                    HideCustomToolTip();
                                    // Both branches pass the checkbox value through unchanged; for
                                    // example, checked=true queues UpdateStartWhenOpen(true).
                                    if (checkboxMessage.@checked)
                                    {
                                        this.BeginInvoke((Action)(() => UpdateStartWhenOpen(true)));
                                    }
                                    else
                                    {
                                        this.BeginInvoke((Action)(() => UpdateStartWhenOpen(false)));
                                    }
                                    break;

                                case "autostopupdatecheckbox":
                                    // Same pattern as above: the field is set now and
                                    // UpdateAutoStopUpdate is queued with the same value.
                                    autostopupdate = checkboxMessage.@checked;
                                    HideCustomToolTip();
                                    if (checkboxMessage.@checked)
                                    {
                                        this.BeginInvoke((Action)(() => UpdateAutoStopUpdate(true)));
                                    }
                                    else
                                    {
                                        this.BeginInvoke((Action)(() => UpdateAutoStopUpdate(false)));
                                    }
                                    break;

                                case "autodisableupdatecheckbox":
                                    HideCustomToolTip();
                                    // Checking this box only records the field and stops; no
                                    // Update call is queued and no script runs.
                                    autodisableupdate = checkboxMessage.@checked;
                                    if (checkboxMessage.@checked)
                                    {
                                        break;

                                    }
                                    
                                    // Unchecking queues UpdateAutoDisableUpdate(false) and then
                                    // swaps the page to show the second variant of the checkbox
                                    // block.
                                    this.BeginInvoke((Action)(() => UpdateAutoDisableUpdate(false)));
                                    // The script hides autodisableupdatecheckboxDiv and shows
                                    // autodisableupdatecheckboxDiv2. A script error is posted back
                                    // as "error:" plus text, which is not JSON, so both parsing
                                    // passes of this handler fail on it and only log the failure.
                                    string ScriptSetUnchecked = @"
                                        try {
                                           //alert('Hello from C# autodisableupdate: ' + " + autodisableupdate.ToString().ToLower() + @");
                                           document.getElementById('autodisableupdatecheckboxDiv').classList.add('hidden');
                                           document.getElementById('autodisableupdatecheckboxDiv2').classList.remove('hidden');
                                        } catch (error) {
                                            console.error('There was an error setting the checkbox state.: ', error);
		                                    window.chrome.webview.postMessage('error:' + error.message); // إرسال الخطأ إلى C#
                                        }";
                                    try
                                    {
                                        // The call is not awaited, so the try covers only
                                        // exceptions thrown before the task is returned.
                                        webViewBottomButtons.CoreWebView2.ExecuteScriptAsync(ScriptSetUnchecked);
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    break;
                            }
                        }
                        break;

                    case "mouse":
                        // Only "mouse.over" and "mouse.out" events act; any other event value is
                        // ignored.
                        var mouseMessage = JsonConvert.DeserializeObject<MouseMessage>(raw);
                        if (mouseMessage != null)
                        {
                            // On hover, the target element id picks the tooltip text.
                            if (mouseMessage.@event == "mouse.over")  // Correct syntax for comparing strings
                            {
                                switch (mouseMessage.target)
                                {
                                    case "startcheckwhenopencheckboxDiv":
                                        string tooltipText3 = "Start Check Process When Program Opened";
                                        // The tooltip is placed at the current screen cursor
                                        // position, not at an offset from the element.
                                        Point tooltipOffsetText3 = Cursor.Position; ;  // Set the position instead of just the offset

                                        // Show tooltip with the correct text for hoverText3
                                        ShowTooltipWithDelay(tooltipText3, tooltipOffsetText3);
                                        break; // Don't forget to break after handling each case

                                    case "autostopupdatecheckboxDiv":
                                        string tooltipText2 = "Automatically Stop Windows Update When Running";
                                        Point tooltipOffsetText2 = Cursor.Position; ;  // Set the position instead of just the offset

                                        // Show tooltip with the correct text for hoverText2
                                        ShowTooltipWithDelay(tooltipText2, tooltipOffsetText2);
                                        break; // Don't forget to break after handling each case

                                    case "autodisableupdatecheckboxDiv":
                                        string tooltipText1 = "Automatically Disable Windows Updates Permanently If Not Needed";
                                        Point tooltipOffsetText1 = Cursor.Position; ;  // Set the position instead of just the offset

                                        // Show tooltip with the correct text for hoverText1
                                        ShowTooltipWithDelay(tooltipText1, tooltipOffsetText1);
                                        break;

                                    // The second variant of the auto-disable block gets the same
                                    // text as the first, because both stand for the same setting
                                    // in its two display states.
                                    case "autodisableupdatecheckboxDiv2":
                                        string tooltipText15 = "Automatically Disable Windows Updates Permanently If Not Needed";
                                        Point tooltipOffsetText15 = Cursor.Position; ;  // Set the position instead of just the offset

                                        ShowTooltipWithDelay(tooltipText15, tooltipOffsetText15);
                                        break;

                                    // An unrecognised target still shows a tooltip, with the text
                                    // "Unknown Element".
                                    default:
                                        string tooltipText = "Unknown Element";
                                        Point tooltipOffsetText = Cursor.Position; ;  // Set the position instead of just the offset

                                        ShowTooltipWithDelay(tooltipText, tooltipOffsetText);
                                        break;
                                }
                            }
                            else if (mouseMessage.@event == "mouse.out")
                            {
                                HideCustomToolTip();
                            }
                        }
                        break;

                    // Already handled by the first pass, which closed the menu.
                    case "hide.menu":
                        break;

                    case "button":
                        var buttonMessage = JsonConvert.DeserializeObject<ButtonMessage>(raw);
                        if (buttonMessage != null)
                        {
                            // Clicking the auto-disable element as a button only shows a notice.
                            // The dialog is queued with BeginInvoke, so this handler finishes
                            // before the dialog opens.
                            if (buttonMessage.id == "autodisableupdatecheckbox")
                            {
                                this.BeginInvoke((Action)(() =>
                                {
                                    ShowMessage(
                                        "Critical Message", // heading
                                        "The Automatic Windows Update disable button is no longer directly available." +
                                        "\r\n You can now control update behavior through the program's settings." +
                                        "\r\n Please open the program settings to configure your preferred options.",  // message text
                                        "Error", // modal icon type
                                        "none",
                                        "OK"
                                    );
                                }));
                                HideCustomToolTip();
                            }
                            else if (buttonMessage.id == "startresumecheckbutton")
                            {
                                // A check is started only when none is running; UpdateUI is called
                                // in both cases to refresh the display.
                                if (!isRunning)
                                {
                                    PerformServiceCheck();
                                }
                                UpdateUI();
                                HideCustomToolTip();
                            }
                        }
                        break;
                }
            }
            catch (JsonReaderException ex)
            {
                // Newtonsoft's JsonReaderException covers text that is not valid JSON; both this
                // path and the general one log to the console and to the error file.
                Console.WriteLine("JSON error in WebViewBottomButtons_WebMessageReceived: " + ex.Message);
                LogErrorToFile("JSON error in WebViewBottomButtons_WebMessageReceived: " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in WebViewBottomButtons_WebMessageReceived: " + ex.Message);
                LogErrorToFile("Error in WebViewBottomButtons_WebMessageReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// async void lets callers fire it without awaiting. Exceptions from the scripts are caught
        /// inside, because none could reach a caller. Nothing happens unless both the header and
        /// the bottom-buttons pages are ready.
        /// </summary>
        private async void CheckSWUIsRunning()
        {
            if (webViewHeader?.CoreWebView2 == null || webViewBottomButtons?.CoreWebView2 == null)
            {
                return;
            }

            try
            {

                string script;
                string script2;

                if (isRunning)
                {
                    // Each script is wrapped in braces so its const declarations are block-scoped;
                    // at the top level, running the same script again would throw a redeclaration
                    // error.
                    script = @"{
                        const startCheckDiv = document.getElementById('startresumecheckbutton');
                        const pauseCheckDiv = document.getElementById('pausecheck');

                        //if (startCheckDiv) startCheckDiv.style.display = 'none';
                        if (startCheckDiv) startCheckDiv.textContent = 'Pause Check';
                        if (startCheckDiv) startCheckDiv.classList.remove('bg-primary');
                        if (startCheckDiv) startCheckDiv.classList.add('bg-danger');
                        //if (pauseCheckDiv) pauseCheckDiv.style.display = 'block';
                    }";

                    // The running look for the header uses the bg-primary-1300 background, dark
                    // text, the label "Checking Status" and the GIF named by animatedScanPic,
                    // whose value is inserted directly into the JavaScript string literal.
                    script2 = @"{
                        const scanStatusDiv = document.getElementById('scanstatus');
                        const scanattemptsnumberText = document.getElementById('scanattemptsnumber');
                        const scanAttemptsText = document.getElementById('scanattempts');
                        const scanImage = document.getElementById('scanimage');

                        if (scanStatusDiv) scanStatusDiv.classList.remove('bg-[#FF4982]');
                        if (scanStatusDiv) scanStatusDiv.classList.add('bg-primary-1300');
                        if (scanattemptsnumberText) scanattemptsnumberText.classList.remove('text-white');
                        if (scanattemptsnumberText) scanattemptsnumberText.classList.add('text-[#0D3A5E]');
                        if (scanAttemptsText) scanAttemptsText.classList.remove('text-white');
                        if (scanAttemptsText) scanAttemptsText.classList.add('text-[#0D3A5E]');
                        //if (scanattemptsnumberText) scanattemptsnumberText.textContent = '0';
                        if (scanAttemptsText) scanAttemptsText.textContent = 'Checking Status';
                        if (scanImage) scanImage.src = 'img/' + animatedScanPic + '.gif';
                    }";
                }
                else
                {
                    script = @"{
                        const startCheckDiv = document.getElementById('startresumecheckbutton');
                        const pauseCheckDiv = document.getElementById('pausecheck');

                        //if (startCheckDiv) startCheckDiv.style.display = 'block';
                        //if (startCheckDiv) startCheckDiv.textContent = 'Start Check';
                        //if (startCheckDiv) startCheckDiv.classList.remove('bg-danger');
                        //if (startCheckDiv) startCheckDiv.classList.add('bg-primary');
                        //if (pauseCheckDiv) pauseCheckDiv.style.display = 'none';
                    }";

                    // The stopped look for the header uses a pink background, white text, the
                    // label "Start Check" and a static stop-sign image. Each null check skips an
                    // element the page lacks instead of throwing.
                    script2 = @"{
                        const scanStatusDiv = document.getElementById('scanstatus');
                        const scanattemptsnumberText = document.getElementById('scanattemptsnumber');
                        const scanAttemptsText = document.getElementById('scanattempts');
                        const scanImage = document.getElementById('scanimage');

                        //if (scanStatusDiv) scanStatusDiv.classList.remove('bg-primary-1300');
                        //if (scanStatusDiv) scanStatusDiv.classList.add('bg-[#FF4982]');
                        //if (scanattemptsnumberText) scanattemptsnumberText.classList.remove('text-[#0D3A5E]');
                        //if (scanattemptsnumberText) scanattemptsnumberText.classList.add('text-white');
                        //if (scanAttemptsText) scanAttemptsText.classList.remove('text-[#0D3A5E]');
                        //if (scanAttemptsText) scanAttemptsText.classList.add('text-white');
                        if (scanStatusDiv) scanStatusDiv.classList.remove('text-gray-900');
                        if (scanStatusDiv) scanStatusDiv.classList.remove('bg-primary-1300');
                        if (scanStatusDiv) scanStatusDiv.classList.remove('dark:bg-primary-1300');
                        if (scanStatusDiv) scanStatusDiv.classList.add('text-white');
                        if (scanStatusDiv) scanStatusDiv.classList.add('bg-[#FF4982]');
                        if (scanStatusDiv) scanStatusDiv.classList.add('dark:bg-primary-500');
                        if (scanattemptsnumberText) scanattemptsnumberText.classList.remove('text-[#0D3A5E]');
                        if (scanattemptsnumberText) scanattemptsnumberText.classList.add('text-white');
                        if (scanAttemptsText) scanAttemptsText.classList.remove('text-[#0D3A5E]');
                        if (scanAttemptsText) scanAttemptsText.classList.add('text-white');
                        if (scanAttemptsText) scanAttemptsText.textContent = 'Start Check';
                        if (scanImage) scanImage.src = 'img/stop-sign-push-hand.png';
                    }";
                }
                // The scripts run in order; if the first call throws, the header script is skipped
                // and the error is logged.
                await webViewBottomButtons.CoreWebView2.ExecuteScriptAsync(script);
                await webViewHeader.CoreWebView2.ExecuteScriptAsync(script2);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("CheckSWUIsRunning() - Error in exexute JavaScript: " + e.Message);
            }
        }

        // when topheader webview loaded we do some style
        private void WebViewTopHeader_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {

            // After a failed navigation the page is left unstyled.
            if (e.IsSuccess)  // تأكد من أن الصفحة تم تحميلها بنجاح
            {
                // أكواد JavaScript لتحديث CSS للشاشة الإجمالية
                webViewTopHeader.CoreWebView2.ExecuteScriptAsync(@"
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

        private void WebViewTopHeader_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
        }

        // when topheaderbuttons webview loaded we do some style
        private void WebViewTopHeaderButtons_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {

            // Once the top-header-buttons page loads, it is styled, the run state is refreshed,
            // and the saved settings are written into the bottom-buttons page.
            if (e.IsSuccess)
            {

                // أكواد JavaScript لتحديث CSS للشاشة الإجمالية
                webViewTopHeaderButtons.CoreWebView2.ExecuteScriptAsync(@"
                //document.documentElement.style.overflow = 'hidden';
                //document.body.style.overflow = 'hidden';
                document.documentElement.style.overflow = 'hidden';
                document.body.style.overflow = 'hidden';
                document.documentElement.style.scrollbarWidth = 'none';
                document.body.style.scrollbarWidth = 'none';
                document.body.style.setProperty('--webkit-scrollbar', 'none');
                ");

                Timer timerOne = new Timer();
                timerOne.Interval = 500;
                timerOne.Tick += (s, ev) =>
                {
                    timerOne.Stop();  // توقف المؤقت بعد تنفيذ المهمة
                    timerOne.Dispose();  // تحرير الموارد
                };
                timerOne.Start();
                // Called without await; it returns at once if the header or bottom-buttons page is
                // not ready yet.
                CheckSWUIsRunning();

                // Each boolean becomes a JavaScript literal through ToString().ToLower(). For
                // example, autodisableupdate=true produces if (true), which shows
                // autodisableupdatecheckboxDiv and hides autodisableupdatecheckboxDiv2.
                var script2 = @"
                try {
                    //alert('Hello from C# autodisableupdate: ' + " + autodisableupdate.ToString().ToLower() + @");
                    document.getElementById('startcheckwhenopencheckbox').checked = " + startcheckwhenopen.ToString().ToLower() + @";
                    document.getElementById('autostopupdatecheckbox').checked = " + autostopupdate.ToString().ToLower() + @";
                    document.getElementById('autodisableupdatecheckbox').checked = " + autodisableupdate.ToString().ToLower() + @";
                    if (" + autodisableupdate.ToString().ToLower() + @") {
                        //alert('Hello from C# autodisableupdate: ' + " + autodisableupdate.ToString().ToLower() + @");
                        document.getElementById('autodisableupdatecheckboxDiv2').classList.add('hidden');
                        document.getElementById('autodisableupdatecheckboxDiv').classList.remove('hidden');
                    } else {
                        document.getElementById('autodisableupdatecheckboxDiv').classList.add('hidden');
                        document.getElementById('autodisableupdatecheckboxDiv2').classList.remove('hidden');
                    }
                } catch (error) {
                    console.error('There was an error setting the checkbox state.: ', error);
		            window.chrome.webview.postMessage('error:' + error.message); // إرسال الخطأ إلى C#
                }";
                try
                {
                    // This script targets the bottom-buttons page, not the page that just loaded.
                    // If that page's core is still null, the NullReferenceException is swallowed
                    // and its checkboxes keep their defaults.
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync(script2);
                }
                catch (Exception) { }
            }
        }


        /// <summary>
        /// Same two-pass layout as the bottom-buttons handler, but both passes use
        /// System.Text.Json. The second pass handles theme changes and forwards the other message
        /// kinds to tooltips and HandleButtonClick.
        /// </summary>
        private void WebViewTopHeaderButtons_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (webViewTopHeaderButtons.CoreWebView2 == null)
            {
                return;
            }
            try
            {
                string message = e.TryGetWebMessageAsString();  // this will give you the JSON string

                // An empty message returns from the whole method, so the second pass is skipped
                // too.
                if (string.IsNullOrEmpty(message)) return;

                // ✅ Check the message type first
                var jsonSettings = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

                

                using (JsonDocument doc = JsonDocument.Parse(message))
                {
                    // Messages without "type" are logged here and again in the second pass.
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        string typeValue = typeElement.GetString();
                        switch (typeValue)
                        {
                            // Only "hide.menu" acts in this pass; every other type falls through
                            // to the second pass.
                            case "hide.menu":
                                var clickEvent = System.Text.Json.JsonSerializer.Deserialize<ClickEvent>(message, jsonSettings);
                                CloseDetectOpenedCustomizedMenuStrip();
                                break;
                        }
                    }
                    else
                    {
                        System.Console.WriteLine("Unknown message type");
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("General error: " + ex.Message);
            }
            if (webViewTopHeaderButtons.CoreWebView2 == null)
            {
                return;
            }
            try
            {
                string raw = e.TryGetWebMessageAsString();  // this will give you the JSON string

                if (string.IsNullOrEmpty(raw)) return;

                // The options are rebuilt for the second pass; they bind JSON names to
                // ThemeMessage and WebViewMessage members without regard to case.
                var jsonSettings = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

                using (JsonDocument doc = JsonDocument.Parse(raw))
                {
                    if (doc.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        string typeValue = typeElement.GetString();

                        switch (typeValue)
                        {
                            case "nas2.change.theme":
                                // value chooses the dark or light background and color chooses the
                                // variant. For example, value=false with color "lite" gives RGB
                                // 229,231,235, and value=true gives 17,24,39 for either variant.
                                // Any other color string leaves BackColor unchanged.
                                var themeMessage = System.Text.Json.JsonSerializer.Deserialize<ThemeMessage>(raw, jsonSettings);
                                if (themeMessage == null) break;

                                // Echoes the request's value and color under the type
                                // "theme.changed.success".
                                var themeChangedResponse = new
                                {
                                    type = "theme.changed.success",
                                    value = themeMessage.value,
                                    color = themeMessage.color
                                };
                                if (themeMessage.value)
                                {
                                    if (themeMessage.color == "colored")
                                    {
                                        this.BackColor = System.Drawing.Color.FromArgb(17, 24, 39);
                                    }
                                    else if (themeMessage.color == "lite")
                                    {
                                        this.BackColor = System.Drawing.Color.FromArgb(17, 24, 39);
                                    }
                                }
                                else if (!themeMessage.value)
                                {
                                    if (themeMessage.color == "colored")
                                    {
                                        this.BackColor = System.Drawing.Color.FromArgb(243, 244, 246);
                                    }
                                    else if (themeMessage.color == "lite")
                                    {
                                        this.BackColor = System.Drawing.Color.FromArgb(229, 231, 235);
                                    }
                                }
                                System.Console.WriteLine($"themeMessage: {themeChangedResponse}");
                                // The default naming of System.Text.Json keeps the anonymous
                                // property names as written, so the JSON keys are type, value and
                                // color.
                                string themeChangedJson = System.Text.Json.JsonSerializer.Serialize(themeChangedResponse);
                                // The JSON goes to all eight pages, including the one that sent
                                // the request, so each page can apply the theme.
                                SendThemeMessageToWebView(webViewBackBack, themeChangedJson);
                                SendThemeMessageToWebView(webViewBackFirst, themeChangedJson);
                                SendThemeMessageToWebView(webViewTopHeader, themeChangedJson);
                                SendThemeMessageToWebView(webViewHeader, themeChangedJson);
                                SendThemeMessageToWebView(webViewBottomButtons, themeChangedJson);
                                SendThemeMessageToWebView(webViewListViewAll, themeChangedJson);
                                SendThemeMessageToWebView(webViewListViewDetect, themeChangedJson);
                                SendThemeMessageToWebView(webViewTopHeaderButtons, themeChangedJson);
                                break;
                            default:
                                // Any other type is bound to WebViewMessage, whose Type member
                                // drives the inner switch below.
                                var viewMessage = System.Text.Json.JsonSerializer.Deserialize<WebViewMessage>(raw, jsonSettings);
                                if (viewMessage == null) break;
                                // A missing JMessage becomes "Unknown" for both the log line and
                                // the tooltip lookup.
                                string jMessage = viewMessage.JMessage ?? "Unknown";

                                System.Console.WriteLine("Message Received - type: " + viewMessage.Type + ", Target: " + viewMessage.Target + ", JMessage: " + jMessage);

                                switch (viewMessage.Type)
                                {
                                    // Theme and color messages from this pass both go to
                                    // HandleButtonClick after the tooltip is hidden.
                                    case "nas.change.theme":

                                        HideCustomToolTip();
                                        HandleButtonClick(viewMessage);
                                        break;
                                    case "nas.change.color":

                                        HideCustomToolTip();
                                        HandleButtonClick(viewMessage);
                                        break;

                                    case "mouse.over":
                                        // The tooltip text comes from the hovered target together
                                        // with its JMessage.
                                        string tooltipText = GetTooltipTextForControl(viewMessage.Target, jMessage);
                                        Point tooltipOffsetText = Cursor.Position;
                                        ShowTooltipWithDelay(tooltipText, tooltipOffsetText);
                                        break;

                                    case "mouse.out":
                                        HideCustomToolTip();
                                        break;

                                    case "button.click":
                                        // The flag is cleared in finally, so it drops only a click
                                        // that arrives while HandleButtonClick is still running,
                                        // for example one dispatched by a nested message loop.
                                        // That return also skips the rest of this handler.
                                        if (isHandlingClick) return;  // منع التكرار
                                        isHandlingClick = true;
                                        try
                                        {
                                            System.Console.WriteLine("Clicked 11111 on button: " + viewMessage.Target);
                                            HideCustomToolTip();
                                            HandleButtonClick(viewMessage);
                                        }
                                        finally
                                        {
                                            // Clearing the flag in finally keeps an exception from
                                            // HandleButtonClick from blocking every later click.
                                            isHandlingClick = false;
                                        }
                                        break;

                                    default:
                                        System.Console.WriteLine("Unknown message type: " + viewMessage.Type);
                                        break;
                                }

                                break;
                        }
                    }
                    else
                    {
                        System.Console.WriteLine("Unknown message type");
                    }

                }
            }
            catch (System.Text.Json.JsonException ex)
            {
                // Catches invalid JSON and failed binding from either pass-two call, and logs the
                // raw message text next to the error.
                System.Console.WriteLine("JSON parsing error: " + ex.Message +
                    "\nJSON text: " + e.TryGetWebMessageAsString());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("General error: " + ex.Message);
            }
        }
    }
}
