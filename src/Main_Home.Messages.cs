/*
 * Handles messages posted from the header WebView and defines the plain classes that JSON messages
 * from the web pages are read into, along with settings, page-status and menu records and Win32
 * imports for dragging a borderless window. Each header message is parsed twice. The first pass
 * uses System.Text.Json and only acts on "hide.menu". The second pass uses Newtonsoft and routes
 * on "type" to show or hide the tooltip or toggle the scan-status style. The toggle keeps its
 * state in isScanStatusDivStyleNumberUpper across messages, and the scanstatus tooltip text
 * depends on isRunning.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Forms;
using NAudio.Wave;
using RJCodeAdvance.RJControls;

namespace Stop_Automatic_Windows_Update
{
    public partial class Main_Home : Form
    {
        /// <summary>
        /// Declared async void as an event handler, so both passes catch their own exceptions and
        /// nothing escapes to the WebView2 event source.
        /// </summary>
        private async void headerMessageReceived(object? sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs e)
        {
            // for MouseMessage, ButtonMessage, ChangeStyleMessage
            if (webViewHeader.CoreWebView2 == null) return;

            try
            {
                string json = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(json)) return;

                JsonSerializerOptions options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                };

                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    // TryGetProperty throws if the root is not a JSON object; that exception falls
                    // into the catch below.
                    if (doc.RootElement.TryGetProperty("type", out var typeElement))
                    {
                        if (typeElement.GetString() == "hide.menu")
                        {
                            var headerMessage = JsonSerializer.Deserialize<ClickEvent>(json, options);
                            // Only this pass acts on "hide.menu". The second pass reaches an empty
                            // case for it, so the menu is closed once per message.
                            this.CloseDetectOpenedCustomizedMenuStrip();
                        }
                    }
                    else
                    {
                        // Reached only when the root object has no "type" property at all; a
                        // "type" other than "hide.menu" falls through silently.
                        Console.WriteLine("Unknown message type");
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch only logs and does not return, so the second pass still runs even when
                // the first pass failed.
                Console.WriteLine("General error: " + ex.Message);
            }

            try
            {
                string json = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(json)) return;

                // The message string is read again and parsed as a dynamic object. A missing
                // "type" yields null through the null-conditional chain, and null lands in the
                // default case.
                string type = Newtonsoft.Json.JsonConvert.DeserializeObject<dynamic>(json)?.type?.ToString();

                switch (type)
                {
                    case "hide.menu":
                        break;
                    case "mouse":
                        MouseMessage mouseMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<MouseMessage>(json);
                        if (mouseMessage == null) return;
                        // The property is written as @event because event is a C# keyword; it
                        // still matches the JSON key "event".
                        if (mouseMessage.@event == "mouse.over")
                        {
                            string tooltip;
                            switch (mouseMessage.target)
                            {
                                case "scanstatus":
                                    // For example, with isRunning true the tooltip shows the text
                                    // held in checkIsRunning, otherwise the text in checkIsPaused.
                                    tooltip = isRunning ? checkIsRunning : checkIsPaused;
                                    break;
                                case "title2":
                                    tooltip = "this is title 2";
                                    break;
                                case "title3":
                                    tooltip = "this is title 3";
                                    break;
                                default:
                                    tooltip = "Unknown Element";
                                    break;
                            }

                            // MouseMessage carries no coordinates, so the tooltip is placed at the
                            // current screen cursor position instead.
                            Point cursorPos = Cursor.Position;
                            
                            ShowTooltipWithDelay(tooltip, cursorPos);
                        }
                        else if (mouseMessage.@event == "mouse.out")
                        {
                            HideCustomToolTip();
                        }
                        break;
                    case "button":
                        ButtonMessage buttonmessage = Newtonsoft.Json.JsonConvert.DeserializeObject<ButtonMessage>(json);
                        if (buttonmessage == null)
                        {
                            return;
                        }
                        break;
                    case "change.style":
                        ButtonMessage changeStyleButtonMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<ButtonMessage>(json);
                        if (changeStyleButtonMessage == null) return;
                        // The flag records which of two styles the page shows. If it is true, it
                        // becomes false and doIt('checkrunninglower') runs; if it is false, it
                        // becomes true and 'checkrunningupper' runs. The tooltip is hidden in both
                        // cases.
                        if (changeStyleButtonMessage.id == "scanStatusDivStyle")
                        {
                            if (isScanStatusDivStyleNumberUpper){
                                // The flag flips before the await, so a message handled while the
                                // script is still running already sees the new state.
                                isScanStatusDivStyleNumberUpper = false;
                                await webViewHeader.CoreWebView2.ExecuteScriptAsync("doIt('checkrunninglower')");
                                HideCustomToolTip();
                            } else
                            {
                                isScanStatusDivStyleNumberUpper = true;
                                await webViewHeader.CoreWebView2.ExecuteScriptAsync("doIt('checkrunningupper')");
                                HideCustomToolTip();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// A radio-button message whose details, such as group, value and checked state, sit in the
    /// nested jmessage object.
    /// </summary>
    public class RadioMessage
    {
        public string type { get; set; }
        public string id { get; set; }
        public RadioMessageDetails jmessage { get; set; }
    }
    public class RadioMessageDetails
    {
        public string group { get; set; }
        public string id { get; set; }
        public string value { get; set; }
        public bool @checked { get; set; }
    }
    /// <summary>
    /// A menu entry that can hold further entries through SubMenuItems, so a whole menu forms a
    /// tree of these records.
    /// </summary>
    public class CustomMainMenuStrip
    {
        public int MenuId { get; set; } // Unique ID for each menu/submenu
        public string? MenuText { get; set; }
        public string? MenuIcon { get; set; } // Path to the icon
        public Action? MenuAction { get; set; } // Action for executing
        public List<CustomMainMenuStrip>? SubMenuItems { get; set; } // Submenus
        public bool IsSubMenuItem { get; set; } // Indicates whether it is a submenu
    }
    public class PageStatus
    {
        public string? PageName { get; set; } // e.g.  "fun"
        public string? WebViewName { get; set; } //  e.g. "webView1"
        public string? FakeName { get; set; } //  e.g. "fun"
        public bool IsLoaded { get; set; }
    }

    /// <summary>
    /// Property names are lowercase and values are doubles, matching bounding-box data measured in
    /// the page.
    /// </summary>
    public class Rect
    {
        public double left { get; set; }
        public double top { get; set; }
        public double width { get; set; }
        public double height { get; set; }
    }

    /// <summary>
    /// jmessage is kept as a raw JsonElement, so the nested form fields can be deserialized later
    /// into a specific type such as FormData.
    /// </summary>
    public class FormDataMessage
    {
        public string type { get; set; } // Der Typ der Nachricht, hier „form“
        public string target { get; set; } // Der Formular-ID, z. B. „feedbackForm“
        public JsonElement? jmessage { get; set; } // Die verschachtelte JSON-Nachricht mit Formulardaten
    }

    public class FormData
    {
        public string feedbackType { get; set; }
        public string subject { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string message { get; set; }
    }

    public class SelectMessage
    {
        public string type { get; set; }
        public string id { get; set; }
        public string value { get; set; }
    }



    /// <summary>
    /// Unlike FormDataMessage, the nested payload here is a plain string, not a JSON element.
    /// </summary>
    public class WebViewMessage
    {
        public string Status { get; set; }
        public string Type { get; set; }
        public string Target { get; set; }
        public string JMessage { get; set; }
    }

    public class ThemeMessage
    {
        public string type { get; set; }
        public bool value { get; set; }
        public string color { get; set; }
    }

    public class CheckboxMessage
    {
        public string type { get; set; }
        public string id { get; set; }
        public bool @checked { get; set; }
    }


    /// <summary>
    /// Uses PascalCase names. The case-insensitive options in headerMessageReceived let a lowercase
    /// "type" key fill Type.
    /// </summary>
    public class ClickEvent
    {
        public string Type { get; set; }
        public string Id { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    public class MouseMessage
    {
        public string type { get; set; }
        public string @event { get; set; }
        public string target { get; set; }
    }

    /// <summary>
    /// Also read for "change.style" messages, where only id is checked.
    /// </summary>
    public class ButtonMessage
    {
        public string type { get; set; }
        public string id { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Only scanStatusDivStyle is non-nullable among the string settings.
    /// </summary>
    internal class Settings
    {
        public int MaxRowsStatusLog { get; set; }
        public bool StartProgramOnStartup { get; set; }
        public bool PlayCongratsGifWhenUpdateRunningStoped { get; set; }
        public int CheckUpdateRunningEverySeconds { get; set; }
        public bool StartWhenOpen { get; set; }
        public bool AutoStopUpdate { get; set; }
        public bool AutoDisableUpdate { get; set; }
        public bool ShowFlashOnDetect { get; set; }
        public bool EnableAlertSounds { get; set; }
        public string? Title { get; set; }
        public string? animatedScanPic { get; set; }
        public string? appTheme { get; set; }
        public string scanStatusDivStyle { get; set; }
    }
    public class LoadingResult
    {
        public string? status { get; set; } 
        public string? message { get; set; }
        public int filesProcessed { get; set; }
        public float elapsedTime { get; set; }
    }

    // Klasse für den Mausbereich ohne Rahmen hilfreich 
    class MoveForm
    {
        /// <summary>
        /// Sending WM_NCLBUTTONDOWN with HT_CAPTION tells Windows the left button went down on the
        /// caption, so it starts a window drag. The usual sequence is ReleaseCapture followed by
        /// SendMessage with the form handle, these two constants and 0.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd,
                         int Msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
    }
}
