/*
 * Handles the main form's header actions. HandleButtonClick receives a WebViewMessage target from
 * the page and queues the matching handler on the UI thread with BeginInvoke. Dialog handlers
 * place a Page_Background or LoadingBlur over the client area under webViewTopHeader and show it
 * modally. The help button builds a CustomizedMenuStrip whose icons follow the dark flag read from
 * the header page's localStorage. Theme and colour changes run only while checkLoading is set:
 * they show the blur, call page script and store the mode in settings.db. Tooltips wait on a 350
 * ms timer before ShowCustomToolTip, and mouse movement hides them.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RJCodeAdvance.RJControls;

namespace Stop_Automatic_Windows_Update
{
    public partial class Main_Home : Form
    {
        // Default blur to show
        private void ShowBlurMessage(string nTitle)
        {
            // Runs only when checkLoading is set. Otherwise nothing is shown and _loadingBlur is
            // left as it was.
            if (checkLoading)
            {
                // The window's screen position and outer size. The top is shifted down one pixel,
                // and ShowSettings, ShowHelp, SendFeedBack and AboutVoid use the same offset for
                // their overlays.
                int thisWindowTop = this.Location.Y + 1;
                int thisWindowLeft = this.Location.X;
                int thisWindowWidth = this.Size.Width;
                int thisWindowHeight = this.Size.Height;

                // Get the screen size
                var workingArea = Screen.PrimaryScreen.WorkingArea;
                int screenWidth = workingArea.Width;
                int screenHeight = workingArea.Height;

                // Get the exact client area of the window
                Rectangle clientRect = this.RectangleToScreen(this.ClientRectangle);

                // A new LoadingBlur is created on every call and stored in _loadingBlur, which
                // HideBlurMessage later uses to close it.
                _loadingBlur = new LoadingBlur(this);

                // GetType is a LoadingBlur property that takes the text Timer here; it is not
                // object.GetType. The 0.93 opacity is higher than the 0.75 or 0.85 used by the
                // page overlays.
                _loadingBlur.GetType = "Timer";
                _loadingBlur.GetOpacity = 0.93;

                // Maximized: no side inset, full window width, and a zero border in adjustedTop.
                // Example with a webViewTopHeader height of 40 and a window height of 1040:
                // GetHeight = 1040 - (40 + 17) - 3 = 980.
                if (this.WindowState == FormWindowState.Maximized)
                {
                    int windowBorderSize = 0;
                    int bottomPadding = 17;

                    int adjustedTop = clientRect.Top - this.Top - windowBorderSize + webViewTopHeader.Height;
                    _loadingBlur.GetY = thisWindowTop + adjustedTop + maxBorderSizeTop;
                    _loadingBlur.GetX = thisWindowLeft;
                    _loadingBlur.GetWidth = thisWindowWidth;
                    _loadingBlur.GetHeight = thisWindowHeight - (webViewTopHeader.Height + bottomPadding) - 3;
                }
                else
                {
                    // Normal state: a one-pixel border comes off adjustedTop, and the min border
                    // fields inset the sides. Example with Location.Y 100, clientRect.Top 108 and
                    // a header height of 40: adjustedTop = 108 - 100 - 1 + 40 = 47 and GetY = 101
                    // + 47 + minBorderSizeTop. With a window height of 600 and top and bottom
                    // borders of 2 each, GetHeight = 600 - 47 - 4 - 3 = 546.
                    int windowBorderSize = 1;
                    int horizontalBorders = minBorderSizeTop + minBorderSizeBottom;

                    int adjustedTop = clientRect.Top - this.Top - windowBorderSize + webViewTopHeader.Height;
                    _loadingBlur.GetY = thisWindowTop + adjustedTop + minBorderSizeTop;
                    _loadingBlur.GetX = thisWindowLeft + minBorderSizeLeft;
                    _loadingBlur.GetWidth = thisWindowWidth - (minBorderSizeLeft + minBorderSizeRight);
                    _loadingBlur.GetHeight = thisWindowHeight - adjustedTop - horizontalBorders - 3;
                }

                _loadingBlur.LoaderTitle = nTitle; // Set Loading...

                // The blur gets these three lines whether the call comes from a mode change or a
                // colour change.
                _loadingBlur.LoaderMessages = new string[] {

                 "The new theme is being applied...",
                 "Please wait a moment...",
                 "Saving program settings...",
                };

                // ShowDialog has no owner and blocks this method until the blur closes. For that
                // reason newThemeAsync and NewColorAsync post this method with BeginInvoke rather
                // than calling it inline.
                _loadingBlur.ShowDialog();
            }
        }

        //My HideBlurMessage
        private async void HideBlurMessage()
        {
            Console.WriteLine($"HideBlurMessage() - checkLoading: {checkLoading}");

            // Null when no blur has been created yet. The null case is only logged.
            if (_loadingBlur != null)
            {
                // انتظار التنفيذ غير المتزامن لـ HideBlurMessageAsync
                await _loadingBlur.HideBlurMessageAsync();
            }
            else
            {
                Console.WriteLine("_loadingBlur is null, unable to hide blur message.");
            }
        }

        /// <summary>
        /// Opens the settings page as a modal Page_Background over the client area below the
        /// header, placed with the same arithmetic as ShowBlurMessage.
        /// </summary>
        private void ShowSettings()
        {
            // Moves keyboard focus to buttonFalse before the overlay opens. ShowHelp,
            // SendFeedBack, AboutVoid and thisClose do the same.
            buttonFalse.Focus();
            int thisWindowTop = this.Location.Y + 1;
            int thisWindowLeft = this.Location.X;
            int thisWindowWidth = this.Size.Width;
            int thisWindowHeight = this.Size.Height;
            var workingArea = Screen.PrimaryScreen.WorkingArea;
            int screenWidth = workingArea.Width;
            int screenHeight = workingArea.Height;

            Page_Background fmw = new Page_Background();

            Rectangle clientRect = this.RectangleToScreen(this.ClientRectangle);

            // The page is selected by the text SettingsForm(). ShowHelp, SendFeedBack and
            // AboutVoid pass their own page text through the same property.
            fmw.GetPage = "SettingsForm()";
            fmw.GetOpacity = 0.75;

            if (this.WindowState == FormWindowState.Maximized)
            {
                int windowBorderSize = 0;
                int bottomPadding = 17;

                int adjustedTop = clientRect.Top - this.Top - windowBorderSize + webViewTopHeader.Height;
                fmw.GetY = thisWindowTop + adjustedTop + maxBorderSizeTop;
                fmw.GetX = thisWindowLeft;
                fmw.GetWidth = thisWindowWidth;
                fmw.GetHeight = thisWindowHeight - (webViewTopHeader.Height + bottomPadding) - 3;
            }
            else
            {
                int windowBorderSize = 1;
                int horizontalBorders = minBorderSizeTop + minBorderSizeBottom;

                int adjustedTop = clientRect.Top - this.Top - windowBorderSize + webViewTopHeader.Height;
                fmw.GetY = thisWindowTop + adjustedTop + minBorderSizeTop;
                fmw.GetX = thisWindowLeft + minBorderSizeLeft;
                fmw.GetWidth = thisWindowWidth - (minBorderSizeLeft + minBorderSizeRight);
                fmw.GetHeight = thisWindowHeight - adjustedTop - horizontalBorders - 3;
            }

            // ShowDialog returns only after the page closes, so SendData runs on a closed but not
            // yet disposed form. Dispose must come last. The value SendData returns is ignored
            // here, unlike in ShowHelp.
            fmw.ShowDialog(this);
            fmw.SendData();
            fmw.Dispose();
        }

        /// <summary>
        /// Toggles the help drop-down. It asks the header-buttons page for its dark flag and
        /// colour, builds menu items with matching icons, and shows a CustomizedMenuStrip under the
        /// help button, or closes the one already open.
        /// </summary>
        private async void ShowHelpMenuStrip()
        {
            try
            {
                // The script reads the dark flag (false when missing) and the colour (colored when
                // missing) from the page's localStorage and returns them as a JSON string.
                // ExecuteScriptAsync JSON-encodes the return value, so a string result arrives
                // wrapped in quotes with its inner quotes escaped, and a null result arrives as
                // the text null.
                string result = await webViewTopHeaderButtons.CoreWebView2.ExecuteScriptAsync(@"
                    (function() {
                        const button = document.getElementById('buttonHelp');
                        const currentTheme = JSON.parse(window.localStorage.getItem('dark')) || false; // الوضع الحالي
                        const currentColor = window.localStorage.getItem('color') || 'colored'; // احصل على اللون الحالي
                        if (currentTheme != 'null' && currentColor != 'null') {
                            return JSON.stringify({
                                mode: currentTheme,
                                theme: currentColor
                            });
                        } else {
                            return null;
                        }
                    })();
                ");
                // Debugging

                Console.WriteLine($"Original Received Data: {result}");

                // An empty result and the literal text null both mean there is nothing to parse,
                // so only a log line is written.
                if (!string.IsNullOrEmpty(result) && result != "null")
                {
                    try
                    {
                        // Check and remove quotes from both ends if they exist
                        if (result.StartsWith("\"") && result.EndsWith("\""))
                        {
                            // Undoes the encoding added by ExecuteScriptAsync. Example: the
                            // received text "{\"mode\":false,\"theme\":\"colored\"}" loses its
                            // outer quotes here and its backslashes on the next step, which leaves
                            // {"mode":false,"theme":"colored"} for JObject.Parse.
                            result = result.Substring(1, result.Length - 2);
                        }

                        // Remove backslashes from the beginning of the text
                        result = result.Replace("\\", "");

                        // Output for debugging
                        Console.WriteLine($"Processed Received Data: {result}");

                        // Convert JSON string to object
                        JObject jsonObject = JObject.Parse(result);

                        // Extract mode and theme from JSON object
                        string mode = jsonObject["mode"].ToString();
                        // A JSON boolean converts to the text True or False, which is why mode is
                        // lower-cased before each comparison below. A missing key makes the
                        // indexer return null, ToString then throws, and the general catch logs
                        // it.
                        string theme = jsonObject["theme"].ToString();

                        Console.WriteLine($"Received Values: Mode: {mode}, Theme: {theme}");

                        // Menu origin in client coordinates. customHelpMenu offsets it from the
                        // help mask's left edge, and its top sits at the mask's height minus 2,
                        // measured from the top of the client area. PointToScreen converts it when
                        // the menu is placed.
                        Point customMenuPoint;
                        customMenuPoint = new Point(
                                buttonHelpMask.Location.X + customHelpMenu,
                                (buttonHelpMask.Size.Height) - 2
                        );

                        // OpenForms is searched by form name. If a CustomizedMenuStrip is already
                        // open, a second click closes it and returns, so the button works as a
                        // toggle, and the icon fields are left untouched.
                        if (Application.OpenForms["CustomizedMenuStrip"] != null)
                        {
                            CloseDetectOpenedCustomizedMenuStrip();
                            return;
                        }

                        // Mode false gets the light icons; every other value, including True, gets
                        // the -dark variants. The icon fields must be set before sendDataMenu is
                        // built, because the items read them when they are created.
                        if (mode.ToLower() == "false")
                        {
                            helpIcon = "help-icon2.png";
                            devIcon = "facebook-icon.png";
                            reportIcon = "report-icon.png";
                            suggestIcon = "suggest-icon.png";
                            updateIcon = "update-icon.png";
                            aboutIcon = "about-icon.png";
                        }
                        else
                        {
                            helpIcon = "help-icon2-dark.png";
                            devIcon = "facebook-icon-dark.png";
                            reportIcon = "report-icon-dark.png";
                            suggestIcon = "suggest-icon-dark.png";
                            updateIcon = "update-icon-dark.png";
                            aboutIcon = "about-icon-dark.png";
                        }

                        // Preparation of data for sending
                        var sendDataMenu = new List<CustomMainMenuStrip>
                         {
                             new CustomMainMenuStrip
                             {
                                 // Items that have SubMenuItems carry no MenuAction of their own.
                                 // Every action in this list starts by calling
                                 // CloseDetectOpenedCustomizedMenuStrip, so choosing an entry also
                                 // closes the menu.
                                 MenuId = 1,
                                 MenuText = "View Help ?",
                                 MenuIcon = helpIcon,
                                 SubMenuItems = new List<CustomMainMenuStrip>
                                 {
                                     new CustomMainMenuStrip
                                     {
                                     // Child ids are the parent id followed by one digit: 11 and
                                     // 12 under 1, 31 and 32 under 3. Children are marked
                                     // IsSubMenuItem.
                                     MenuId = 11,
                                     MenuText = "Help in English",
                                     MenuIcon = helpIcon,
                                     MenuAction = ViewHelpInEnglishVoid,
                                     IsSubMenuItem = true
                                     },
                                     new CustomMainMenuStrip
                                     {
                                     MenuId = 12,
                                     MenuText = "المساعدة باللغة العربية",
                                     MenuIcon = helpIcon,
                                     MenuAction = ViewHelpInArabicVoid,
                                     IsSubMenuItem = true
                                     }
                                 }
                             },
                             new CustomMainMenuStrip
                             {
                                 MenuId = 2,
                                 MenuText = "Program Website",
                                 MenuIcon = devIcon,
                                 MenuAction = ProgramWebSiteVoid,
                             },
                             new CustomMainMenuStrip
                             {
                                 MenuId = 3,
                                 MenuText = "Send Feedback",
                                 MenuIcon = suggestIcon,
                                 SubMenuItems = new List<CustomMainMenuStrip>
                                 {
                                     new CustomMainMenuStrip
                                     {
                                     // ReportProblemVoid and SuggestFeatureVoid both open
                                     // SendFeedBack and differ only in the subject text they pass.
                                     MenuId = 31,
                                     MenuText = "Report a Problem",
                                     MenuIcon = reportIcon,
                                     MenuAction = ReportProblemVoid,
                                     IsSubMenuItem = true
                                     },
                                     new CustomMainMenuStrip
                                     {
                                     MenuId = 32,
                                     MenuText = "Suggest a Feature",
                                     MenuIcon = suggestIcon,
                                     MenuAction = SuggestFeatureVoid,
                                     IsSubMenuItem = true
                                     }
                                 }
                             },
                             new CustomMainMenuStrip
                             {
                                 MenuId = 4,
                                 MenuText = "Check for Update",
                                 MenuIcon = updateIcon,
                                 MenuAction = CheckForUpdate,
                             },
                             new CustomMainMenuStrip
                             {
                                 MenuId = 5,
                                 MenuText = "About",
                                 MenuIcon = aboutIcon,
                                 MenuAction = AboutVoid,
                             }
                         };

                        // Maps the flag to the names the menu receives: True becomes dark and
                        // anything else becomes light. theme is passed on unchanged, for example
                        // colored.
                        if (mode.ToLower() == "true")
                        {
                            mode = "dark";
                        }
                        else
                        {
                            mode = "light";
                        }

                        // Create an instance of CustomizedMenuStrip and pass the data
                        customizedMenu = new CustomizedMenuStrip(sendDataMenu)
                        {
                            Mode = mode,
                            Theme = theme,
                            TopMost = false
                        };

                        // Placed in screen coordinates and shown modeless with TopMost off, so
                        // this method returns while the menu stays open. The customizedMenu field
                        // keeps the reference.
                        customizedMenu.Location = this.PointToScreen(customMenuPoint);
                        customizedMenu.Show();
                    }
                    catch (JsonReaderException ex)
                    {
                        // The more specific handler has to come before the general one. It also
                        // logs the text that failed to parse.
                        Console.WriteLine("JSON parsing error: " + ex.Message + "\nJSON: " + result);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("An error occurred during processing: " + ex.Message);
                    }
                }
                else
                {
                    Console.WriteLine("The help button was not found on the web page or the result is empty");
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers failures of ExecuteScriptAsync itself, for example when
                // CoreWebView2 has not been created yet and is null.
                Console.WriteLine("An error occurred while executing JavaScript or retrieving the result: " + ex.Message);
            }
        }

        /// <summary>
        /// Same modal overlay as ShowSettings, for the ViewHelp() page, with lang passed through
        /// GetUser_id. result receives what SendData returns after the page has closed, read before
        /// Dispose.
        /// </summary>
        private void ShowHelp(string lang, out string result)
        {
            buttonFalse.Focus();
            int thisWindowTop = this.Location.Y + 1;
            int thisWindowLeft = this.Location.X;
            int thisWindowWidth = this.Size.Width;
            int thisWindowHeight = this.Size.Height;
            var workingArea = Screen.PrimaryScreen.WorkingArea;
            int screenWidth = workingArea.Width;
            int screenHeight = workingArea.Height;

            Page_Background fmw = new Page_Background();

            Rectangle clientRect = this.RectangleToScreen(this.ClientRectangle);

            fmw.GetUser_id = lang;
            fmw.GetPage = "ViewHelp()";
            fmw.GetOpacity = 0.75;

            if (this.WindowState == FormWindowState.Maximized)
            {
                int windowBorderSize = 0;
                int bottomPadding = 17;

                int adjustedTop = clientRect.Top - this.Top - windowBorderSize + webViewTopHeader.Height;
                fmw.GetY = thisWindowTop + adjustedTop + maxBorderSizeTop;
                fmw.GetX = thisWindowLeft;
                fmw.GetWidth = thisWindowWidth;
                fmw.GetHeight = thisWindowHeight - (webViewTopHeader.Height + bottomPadding) - 3;
            }
            else
            {
                int windowBorderSize = 1;
                int horizontalBorders = minBorderSizeTop + minBorderSizeBottom;

                int adjustedTop = clientRect.Top - this.Top - windowBorderSize + webViewTopHeader.Height;
                fmw.GetY = thisWindowTop + adjustedTop + minBorderSizeTop;
                fmw.GetX = thisWindowLeft + minBorderSizeLeft;
                fmw.GetWidth = thisWindowWidth - (minBorderSizeLeft + minBorderSizeRight);
                fmw.GetHeight = thisWindowHeight - adjustedTop - horizontalBorders - 3;
            }

            fmw.ShowDialog(this);
            result = fmw.SendData();
            fmw.Dispose();
        }

        /// <summary>
        /// Brings a running SAWU_Update process to the front. It starts the updater instead when no
        /// such process runs, or when the running one has no main window.
        /// </summary>
        private void CheckForUpdate()
        {
            CloseDetectOpenedCustomizedMenuStrip();
            // GetProcessesByName takes the name without the .exe extension. When several processes
            // match, only the first one is examined.
            var existingUpd = System.Diagnostics.Process.GetProcessesByName("SAWU_Update");
            if (existingUpd.Length > 0)
            {
                // تم العثور على عملية قائمة
                IntPtr mainWindowHandle = existingUpd[0].MainWindowHandle;

                // MainWindowHandle is zero when the process has no visible main window. In that
                // case a second copy is started rather than waiting for the first one.
                if (mainWindowHandle != IntPtr.Zero)
                {
                    // أرسل إشارة لجعل البرنامج في المقدمة
                    SetForegroundWindow(mainWindowHandle);
                }
                else
                {
                    // إذا لم تكن النافذة ظاهرة، نبدأ عملية جديدة
                    StartNewUpdateProcess();
                }
            }
            else
            {
                // لم توجد عملية قيد التشغيل، نبدأ عملية جديدة
                StartNewUpdateProcess();
            }
        }

        /// <summary>
        /// Launches SAWU_Update.exe from the application's startup folder. If the file does not
        /// exist, nothing happens and no message appears. If starting it fails, the exception text
        /// is shown through ShowMessage.
        /// </summary>
        private void StartNewUpdateProcess()
        {
            string updateFilePath = System.IO.Path.Combine(Application.StartupPath, "SAWU_Update.exe");
            if (System.IO.File.Exists(updateFilePath))
            {
                try
                {
                    System.Diagnostics.Process.Start(updateFilePath);
                }
                catch (Exception ex)
                {
                    ShowMessage("App Message", "Could not start the update program\r\n" + ex.Message, "Error", "none", "OK");
                }
            }
        }

        /// <summary>
        /// Shows the in-process UpdateForm modelessly. A form shown with Show is disposed when it
        /// closes, so a new instance is created only after the previous one was closed or never
        /// existed; otherwise the open window is reused.
        /// </summary>
        private void CheckForUpdate2()
        {
            CloseDetectOpenedCustomizedMenuStrip();
            if (updateFormInstance2 == null || updateFormInstance2.IsDisposed)
            {
                updateFormInstance2 = new UpdateForm();
            }
            updateFormInstance2.Show();
        }


        private void viewHelpVoid()
        {
            CloseDetectOpenedCustomizedMenuStrip();
            MessageBox.Show("viewHelpVoid");
        }

        /// <summary>
        /// Gets the help window from ViewHelp.Instance with EN. It restores the window if
        /// minimized, brings it to the front and focuses it, and calls Show only when it is hidden,
        /// so an open window is not shown twice.
        /// </summary>
        private void ViewHelpInEnglishVoid()
        {
            CloseDetectOpenedCustomizedMenuStrip();
            ViewHelp helpForm = ViewHelp.Instance("EN");
            if (helpForm.WindowState == FormWindowState.Minimized)
            {
                helpForm.WindowState = FormWindowState.Normal;
            }
            helpForm.BringToFront();
            helpForm.Focus();
            if (!helpForm.Visible)
            {
                helpForm.Show();
            }
        }

        /// <summary>
        /// Same steps as ViewHelpInEnglishVoid, with the AR language code.
        /// </summary>
        private void ViewHelpInArabicVoid()
        {
            CloseDetectOpenedCustomizedMenuStrip();
            ViewHelp helpForm = ViewHelp.Instance("AR");
            if (helpForm.WindowState == FormWindowState.Minimized)
            {
                helpForm.WindowState = FormWindowState.Normal;
            }
            helpForm.BringToFront();
            helpForm.Focus();
            if (!helpForm.Visible)
            {
                helpForm.Show();
            }
        }

        /// <summary>
        /// Opens the SendFeedBack() page in the same modal overlay as ShowSettings. subjectType
        /// (Report or Suggest from the menu) travels through GetUser_id, and nothing is read back
        /// after the page closes.
        /// </summary>
        private void SendFeedBack(string subjectType)
        {
            buttonFalse.Focus();
            int thisWindowTop = this.Location.Y + 1;
            int thisWindowLeft = this.Location.X;
            int thisWindowWidth = this.Size.Width;
            int thisWindowHeight = this.Size.Height;
            var workingArea = Screen.PrimaryScreen.WorkingArea;
            int screenWidth = workingArea.Width;
            int screenHeight = workingArea.Height;

            Page_Background fmw = new Page_Background();

            Rectangle clientRect = this.RectangleToScreen(this.ClientRectangle);

            fmw.GetUser_id = subjectType;
            fmw.GetPage = "SendFeedBack()";
            fmw.GetOpacity = 0.75;

            if (this.WindowState == FormWindowState.Maximized)
            {
                int windowBorderSize = 0;
                int bottomPadding = 17;

                int adjustedTop = clientRect.Top - this.Top - windowBorderSize + webViewTopHeader.Height;
                fmw.GetY = thisWindowTop + adjustedTop + maxBorderSizeTop;
                fmw.GetX = thisWindowLeft;
                fmw.GetWidth = thisWindowWidth;
                fmw.GetHeight = thisWindowHeight - (webViewTopHeader.Height + bottomPadding) - 3;
            }
            else
            {
                int windowBorderSize = 1;
                int horizontalBorders = minBorderSizeTop + minBorderSizeBottom;

                int adjustedTop = clientRect.Top - this.Top - windowBorderSize + webViewTopHeader.Height;
                fmw.GetY = thisWindowTop + adjustedTop + minBorderSizeTop;
                fmw.GetX = thisWindowLeft + minBorderSizeLeft;
                fmw.GetWidth = thisWindowWidth - (minBorderSizeLeft + minBorderSizeRight);
                fmw.GetHeight = thisWindowHeight - adjustedTop - horizontalBorders - 3;
            }

            fmw.ShowDialog(this);
            fmw.Dispose();
        }

        private void ReportProblemVoid()
        {
            CloseDetectOpenedCustomizedMenuStrip();
            this.SendFeedBack("Report");
        }

        private void SuggestFeatureVoid()
        {
            CloseDetectOpenedCustomizedMenuStrip();
            this.SendFeedBack("Suggest");
        }

        private void ProgramWebSiteVoid()
        {
            CloseDetectOpenedCustomizedMenuStrip();
            System.Diagnostics.Process.Start(programWebSite);
        }

        /// <summary>
        /// Opens the AboutForm() page over the client area. Its opacity is 0.85 instead of the 0.75
        /// used by the other pages, and developerPage is handed over before ShowDialog.
        /// </summary>
        private void AboutVoid()
        {
            CloseDetectOpenedCustomizedMenuStrip();
            buttonFalse.Focus();
            int thisWindowTop = this.Location.Y + 1;
            int thisWindowLeft = this.Location.X;
            int thisWindowWidth = this.Size.Width;
            int thisWindowHeight = this.Size.Height;
            var workingArea = Screen.PrimaryScreen.WorkingArea;
            int screenWidth = workingArea.Width;
            int screenHeight = workingArea.Height;

            Page_Background fmw = new Page_Background();

            Rectangle clientRect = this.RectangleToScreen(this.ClientRectangle);

            fmw.GetUser_id = "About";
            fmw.GetPage = "AboutForm()";
            fmw.GetOpacity = 0.85;

            if (this.WindowState == FormWindowState.Maximized)
            {
                int windowBorderSize = 0;
                int bottomPadding = 17;

                int adjustedTop = clientRect.Top - this.Top - windowBorderSize + webViewTopHeader.Height;
                fmw.GetY = thisWindowTop + adjustedTop + maxBorderSizeTop;
                fmw.GetX = thisWindowLeft;
                fmw.GetWidth = thisWindowWidth;
                fmw.GetHeight = thisWindowHeight - (webViewTopHeader.Height + bottomPadding) - 3;
            }
            else
            {
                int windowBorderSize = 1;
                int horizontalBorders = minBorderSizeTop + minBorderSizeBottom;

                int adjustedTop = clientRect.Top - this.Top - windowBorderSize + webViewTopHeader.Height;
                fmw.GetY = thisWindowTop + adjustedTop + minBorderSizeTop;
                fmw.GetX = thisWindowLeft + minBorderSizeLeft;
                fmw.GetWidth = thisWindowWidth - (minBorderSizeLeft + minBorderSizeRight);
                fmw.GetHeight = thisWindowHeight - adjustedTop - horizontalBorders - 3;
            }
            fmw.developerPage = developerPage;
            fmw.ShowDialog(this);
            fmw.Dispose();
        }

        /// <summary>
        /// Minimizes the form after blocking the UI thread for MAX_FLASHES milliseconds. A form
        /// that is already minimized is left alone and there is no wait.
        /// </summary>
        private void thisMinimized()
        {
            if (this.WindowState != FormWindowState.Minimized)
            {
                System.Threading.Thread.Sleep(MAX_FLASHES);
                this.WindowState = FormWindowState.Minimized;
            }
        }

        /// <summary>
        /// Moves focus to buttonFalse, then closes the form. Close raises the form's closing
        /// events, and those can still cancel it.
        /// </summary>
        private void thisClose()
        {
            buttonFalse.Focus();
            Close();
        }

        /// <summary>
        /// Delays a tooltip by 350 ms. While a delay is pending or a tooltip is showing, a call
        /// only replaces the stored text and position and returns. The pending tick then shows the
        /// latest values, and no second timer is created.
        /// </summary>
        private void ShowTooltipWithDelay(string tooltipText, Point mousePosition)
        {
            // تحقق من التوقيت السابق لمنع التكرار السريع
            if (tooltipTimer != null && tooltipTimer.Enabled || isTooltipVisible)
            {
                // إذا كان التوقيت جاريًا، قم بإعادة تعيين الموضع والنص
                if (currentTooltipMessage != tooltipText || currentTooltipPosition != mousePosition)
                {
                    currentTooltipMessage = tooltipText;
                    currentTooltipPosition = mousePosition;
                }

                // إذا كانت نفس المعلومات، لا تحتاج لبدء تايمر جديد
                return;
            }

            // تعيين المعلومات الجديدة
            currentTooltipMessage = tooltipText;
            currentTooltipPosition = mousePosition;

            // بدء التايمر بتوقيت 350 مللي ثانية
            tooltipTimer = new Timer();
            tooltipTimer.Interval = 350; // تعديل الفترة الزمنية إلى 350 مللي ثانية
            // This is the Windows Forms timer, so Tick runs on the UI thread. The handler stops,
            // disposes and clears the timer before showing the tooltip, which leaves tooltipTimer
            // null so the next call can start a new delay.
            tooltipTimer.Tick += (s, args) =>
            {
                // بعد تأخير 350 مللي ثانية، عرض التوليب
                tooltipTimer.Stop();
                tooltipTimer.Dispose();
                tooltipTimer = null;
                ShowCustomToolTip(currentTooltipMessage, currentTooltipPosition);
            };
            tooltipTimer.Start();
        }

        // دالة لتحديد النص الخاص بالتوليب بناءً على الهدف
        private string GetTooltipTextForControl(string target, string message)
        {
            // Maps a page element id to its stored tooltip text. For buttonColoredLite the text
            // depends on message: lite picks buttonLite_Tooltip, anything else picks
            // buttonColored_Tooltip. Unknown targets yield an empty string, which
            // ShowCustomToolTip treats as nothing to show.
            switch (target)
            {
                case "buttonClose":
                    return buttonClose_Tooltip;
                case "buttonMinimize":
                    return buttonMinimize_Tooltip;
                case "buttonSettings":
                    return buttonSettings_Tooltip;
                case "buttonHelp":
                    return buttonHelp_Tooltip;
                case "buttonColoredLite":
                    return message == "lite" ? buttonLite_Tooltip : buttonColored_Tooltip;
                case "buttonLiteDark-light-icon":
                    return buttonLiteDarkLight_Tooltip;
                case "buttonLiteDark-dark-icon":
                    return buttonLiteDarkDark_Tooltip;
                case "clearalllist":
                    return clearalllist_Tooltip;
                case "cleardetectedlist":
                    return cleardetectedlist_Tooltip;
                case "exportalltopdf":
                    return exportalltopdf_Tooltip;
                case "exportdetectedtopdf":
                    return exportdetectedtopdf_Tooltip;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Routes a page click by message.Target. Each action is posted with BeginInvoke, so it
        /// runs later on the form's message loop after this method has returned. A modal overlay
        /// opened by ShowSettings therefore does not block the caller of HandleButtonClick.
        /// </summary>
        private void HandleButtonClick(WebViewMessage message)
        {
            // توجيه الرسائل حسب الهدف
            switch (message.Target)
            {
                // The nas.-prefixed targets carry data in JMessage. nas.buttonTheme sends a mode
                // and a colour separated by a comma; nas.buttonColoredLite sends a colour name.
                case "nas.buttonTheme":
                    Console.WriteLine("buttonColoredLite...");
                    this.BeginInvoke(new Action(() =>
                    {
                        ChangeTheme(message.JMessage);
                    }));
                    break;

                case "nas.buttonColoredLite":
                    Console.WriteLine("buttonColoredLite...");
                    this.BeginInvoke(new Action(() =>
                    {
                        ChangeColor(message.JMessage);
                    }));
                    break;

                // Close and minimize are posted as well, so they run after the current message has
                // been handled.
                case "buttonClose":
                    Console.WriteLine("buttonClose...");
                    this.BeginInvoke(new Action(thisClose));
                    break;
                case "buttonMinimize":
                    Console.WriteLine("buttonMinimize...");
                    this.BeginInvoke(new Action(thisMinimized));
                    break;
                case "buttonSettings":
                    Console.WriteLine("buttonSettings...");
                    this.BeginInvoke(new Action(ShowSettings));
                    break;
                case "buttonHelp":
                    Console.WriteLine("buttonHelp...");
                    this.BeginInvoke(new Action(ShowHelpMenuStrip));
                    break;
                // The two export targets act only when the page reports nodatainalllist, and then
                // they only show a notice. Any other JMessage is just logged.
                case "exportalltopdf":
                    Console.WriteLine("Export All to PDF...");
                    if (message.JMessage == "nodatainalllist")
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            ShowMessage("App Message", "No data available in status update log list to export it as PDF", "Question", "none", "OK");
                        }));
                    }
                    break;
                case "exportdetectedtopdf":
                    Console.WriteLine("Export All to PDF...");
                    if (message.JMessage == "nodatainalllist")
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            ShowMessage("App Message", "No data available in detected update log list to export it as PDF", "Question", "none", "OK");
                        }));
                    }
                    break;
                // The icon targets are only logged.
                case "buttonColored-icon":
                    Console.WriteLine("Colored Theme...");
                    break;
                case "buttonLiteDark-light-icon":
                    Console.WriteLine("Light Mode...");
                    break;
                case "buttonLiteDark-dark-icon":
                    Console.WriteLine("Dark Mode...");
                    break;
                default:
                    Console.WriteLine("Clicked unknown button: " + message.Target);
                    break;
            }
        }


        /// <summary>
        /// async void wrapper around newThemeAsync. An exception there, for example from a JMessage
        /// without a comma, is caught and written both to the console and through LogErrorToFile,
        /// so it does not reach the message loop.
        /// </summary>
        private async void ChangeTheme(string jMessage)
        {
            try
            {
                await newThemeAsync(jMessage);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in ChangeTheme: " + ex.Message);
                LogErrorToFile("Error in ChangeTheme: " + ex.Message);
            }
        }

        /// <summary>
        /// Applies a mode change sent as text such as true,colored. It splits the text into nMode
        /// and nTheme, shows the blur, waits 550 ms, runs newTheme(true, 'colored') in the
        /// header-buttons page, and then stores dark or lite in settings.db.
        /// </summary>
        private async Task newThemeAsync(string jMessage)
        {
            Console.WriteLine($"newThemeAsync() jMessage: {jMessage}");

            if (checkLoading)
            {
                // With fewer than two comma-separated parts, dataParts[1] throws
                // IndexOutOfRangeException, which ChangeTheme catches.
                string[] dataParts = jMessage.Split(',');

                // استخراج القيم وتخزينها في المتغيرات
                string nMode = dataParts[0].Trim();  // حالة الوضع (true/false)
                string nTheme = dataParts[1].Trim(); // نوع السمة

                // Posted rather than called, because ShowBlurMessage blocks inside ShowDialog.
                // This method goes on to the delay, and the awaited continuation resumes inside
                // the blur's modal message loop.
                this.BeginInvoke(new Action(() =>
                {
                    ShowBlurMessage("Toggling Mode...");
                }));
                await Task.Delay(550);

                // nMode goes into the script as a bare literal and nTheme inside single quotes, so
                // true,colored becomes newTheme(true, 'colored');.
                string script = $"newTheme({nMode}, '{nTheme}');";
                await webViewTopHeaderButtons.ExecuteScriptAsync(script);

                // تحديث قاعدة البيانات بعد التغيير
                if (nMode == "true")
                {
                    // Only the exact text true stores dark. Any other mode value, including True,
                    // stores lite.
                    UpdateAppThemeInDatabase("dark");
                }
                else
                {
                    UpdateAppThemeInDatabase("lite");
                }
            }
            else
            {
                // When checkLoading is false, no blur, script or database write happens; only this
                // notice is shown.
                ShowMessage("App Message", "Please wait 3 seconds, then try again...", "Information", "none", "OK");
            }
        }


        // تغيير اللون
        private void ChangeColor(string newColor)
        {
            // NewColorAsync is started without await, so ChangeColor returns before the script
            // runs and the task's outcome is not observed here.
            NewColorAsync(newColor);
        }

        /// <summary>
        /// Colour counterpart of newThemeAsync: the same checkLoading gate, blur and 550 ms pause,
        /// followed by newColor with the colour name in single quotes. This method writes nothing
        /// to the database.
        /// </summary>
        private async Task NewColorAsync(string newColor)
        {
            Console.WriteLine($"NewColorAsync() newColor: {newColor}");

            if (checkLoading)
            {
                this.BeginInvoke(new Action(() =>
                {
                    ShowBlurMessage("Toggling Theme...");
                }));
                await Task.Delay(550);

                string script = $"newColor('{newColor}');";
                await webViewTopHeaderButtons.ExecuteScriptAsync(script);
            }
            else
            {
                ShowMessage("App Message", "Please wait 3 seconds, then try again...", "Information", "none", "OK");
            }
        }

        /// <summary>
        /// mousePosition2 is in screen coordinates. The tooltip is pushed left if it would cross
        /// the right edge of the screen that holds the form, placed 15 pixels below the pointer,
        /// converted to client coordinates, and shown for 3000 ms.
        /// </summary>
        private void ShowCustomToolTip(string message, Point mousePosition2)
        {
            if (string.IsNullOrEmpty(message))
                return;

            // التحقق من الفورم إذا لم يكن مدمرًا
            if (this.IsDisposed)
                return;

            // Any exception while creating, measuring or showing the tooltip is discarded, and the
            // tooltip stays unshown.
            try
            {
                // تهيئة الـ tool tip فقط إذا لم يكن مهيئًا بالفعل
                if (tip == null)
                    tip = new CustomToolTip();

                // حساب حجم النص لتحديد موقع الـ tooltip
                Font font = tip.TooltipFont ?? new Font("Tahoma", 9); // تأكد من تحديد الخط
                // Falls back to Tahoma 9 when the tooltip has no font. The measured width plus 10
                // is used only for the right-edge check.
                Size textSize = TextRenderer.MeasureText(message, font);
                int tooltipWidth = textSize.Width + 10; // إضافة بعض الهوامش

                // موقع الـ tooltip بحيث لا يتجاوز حدود الشاشة
                int screenWidth = Screen.FromControl(this).WorkingArea.Right;
                int leftPosition = mousePosition2.X;

                // تعديل الموضع إذا تخطى الـ tooltip عرض الشاشة
                if (leftPosition + tooltipWidth > screenWidth)
                {
                    // Example: right edge 1920, pointer X 1850, tooltipWidth 120. Since 1850 + 120
                    // = 1970 exceeds 1920, leftPosition becomes 1920 - 120 - 10 = 1790.
                    leftPosition = screenWidth - tooltipWidth - 10;
                }

                // تعديل الموقع ليكون أسفل المؤشر
                Point adjustedPosition = new Point(
                    leftPosition,
                    mousePosition2.Y + 15  // إضافة إزاحة للأسفل
                );

                // Stores the pointer position, not the shifted tooltip position, in client
                // coordinates. HandleMouseMoveForTooltip measures movement from this point.
                _lastTooltipPosition = this.PointToClient(mousePosition2);

                // عرض الـ tooltip باستخدام الموقع المحدث
                Point tooltipPosition = this.PointToClient(adjustedPosition);
                tip.Show(message, this, tooltipPosition, 3000);

                // إضافة الحدث للحفاظ على الـ tooltip قيد الظهور أثناء التحرك خلاله
                isTooltipVisible = true;
                // While isTooltipVisible is set, ShowTooltipWithDelay only stores new values. It
                // stays set until the mouse handler or HideCustomToolTip clears it.
                this.MouseMove += HandleMouseMoveForTooltip;
            }
            catch (Exception)
            {
            }
        }

        // دالة للتعامل مع حركة الماوس
        private void HandleMouseMoveForTooltip(object sender, MouseEventArgs e)
        {
            // تحقق من حركة الماوس
            if (isTooltipVisible)
            {
                // تحديد ما إذا كانت الحركة كبيرة بما يكفي لإغلاق الـ tooltip
                if (Math.Sqrt(Math.Pow(e.X - _lastTooltipPosition.X, 2) + Math.Pow(e.Y - _lastTooltipPosition.Y, 2)) > 5)
                {
                    // Hides the tooltip once the pointer is more than 5 pixels from the stored
                    // point. Moving from (100,100) to (104,104) gives about 5.66 and hides it;
                    // (103,103) gives about 4.24 and keeps it. The handler then unsubscribes
                    // itself.
                    tip.Hide(this);
                    isTooltipVisible = false;
                    // إزالة الحدث عندما يغادر الماوس المنطقة بشكل كافٍ
                    this.MouseMove -= HandleMouseMoveForTooltip;
                }
            }
        }

        // دالة لإخفاء الـ tooltip إذا لزم الأمر
        private void HideCustomToolTip()
        {
            // تحقق مما إذا كان التايمر مفعلًا
            if (tooltipTimer != null && tooltipTimer.Enabled)
            {
                // إيقاف التايمر
                tooltipTimer.Stop();
                // Cancels only a pending delay. A tooltip that is already showing is handled by
                // the Hide call below.
                tooltipTimer.Dispose(); // تنظيف الموارد
                tooltipTimer = null;    // إعادة تعيين المتغير
            }

            // إخفاء الـ Tooltip
            if (tip != null && tip.Active)
            {
                tip.Hide(this);
            }
            // Clears the flag and removes the mouse handler even when none was attached. Removing
            // a delegate that is not subscribed has no effect.
            isTooltipVisible = false;
            this.MouseMove -= HandleMouseMoveForTooltip;
        }

        /// <summary>
        /// Posts a fixed JSON sample to webViewHeader. PostWebMessageAsString delivers it as a
        /// string, so the page has to parse it. Nothing is sent when the control or its
        /// CoreWebView2 is missing.
        /// </summary>
        private void SendTestMessageToHeader()
        {
            // رسالة JSON التي سيتم إرسالها إلى الصفحة الداخلية
            string jsonMessage = $"{{\"iHeader\": \"iHeader Test\", \"id\": \"5\", \"updateStatus\": \"Stopped\", \"dateTime\": \"12/14/2024 10:00 AM\", \"startupType\": \"Automatic\"}}";

            if (webViewHeader != null && webViewHeader.CoreWebView2 != null)
            {
                try
                {
                    webViewHeader.CoreWebView2.PostWebMessageAsString(jsonMessage);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error sendig message to webViewHeader: {ex.Message}");
                }
            }
            else
            {
                Console.WriteLine($"webViewHeader غير مُهيأ، لم يتم إرسال الرسالة: {webViewHeader?.Name}");
            }
        }

        /// <summary>
        /// Builds the header status JSON by placing each argument, plus the form's animatedScanPic
        /// field, between double quotes without escaping. isRunning is written through
        /// bool.ToString as True or False, so the page receives every value as a string.
        /// </summary>
        private void SendToHeader(string iHeader, Boolean isRunning, string id, string scanAttempts, string updateStatus, string startupType, string attemptsDetetced, string updateNotWorking, string iMessage)
        {
            string jsonMessage = $"{{\"iHeader\": \"{iHeader}\", \"isRunning\": \"{isRunning}\", \"id\": \"{id}\", \"animatedScanPic\": \"{animatedScanPic}\", \"scanAttempts\": \"{scanAttempts}\", \"updateStatus\": \"{updateStatus}\", \"startupType\": \"{startupType}\", \"attemptsDetetced\": \"{attemptsDetetced}\", \"updateNotWorking\": \"{updateNotWorking}\", \"iMessage\": \"{iMessage}\"}}";

            // CoreWebView2 stays null until the control's core has been initialized. Messages sent
            // before then are only logged.
            if (webViewHeader != null && webViewHeader.CoreWebView2 != null)
            {
                try
                {
                    webViewHeader.CoreWebView2.PostWebMessageAsString(jsonMessage);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error sendig message to webViewHeader: {ex.Message}");
                }
            }
            else
            {
                Console.WriteLine($"webViewHeader غير مُهيأ، لم يتم إرسال الرسالة: {webViewHeader?.Name}");
            }
        }

        // دالة لإرسال الرسالة إلى WebView
        private void SendThemeMessageToWebView(Microsoft.Web.WebView2.WinForms.WebView2 webView, string messageJson)
        {

            // تحقق من أن WebView2 مُهيأ قبل استخدامه
            if (webView != null && webView.CoreWebView2 != null)
            {
                // Posts messageJson unchanged to whichever control is passed in. Failures are only
                // written to the console.
                try
                {
                    webView.CoreWebView2.PostWebMessageAsString(messageJson);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error sendig message to WebView: {ex.Message}");
                }
            }
            else
            {
                Console.WriteLine($"WebView غير مُهيأ، لم يتم إرسال الرسالة: {webView?.Name}");
            }
        }

        /// <summary>
        /// Writes apptheme into every row of Settings, because the statement has no WHERE clause.
        /// With an empty table nothing is stored and no error is raised. settings.db is a relative
        /// path, resolved against the process's current directory.
        /// </summary>
        private void UpdateAppThemeInDatabase(string appTheme)
        {
            // Each call opens and closes its own connection. The using block closes it even when
            // ExecuteNonQuery throws, and the exception then reaches the caller; coming from
            // newThemeAsync, it ends in ChangeTheme's catch.
            using (var connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                var updateCommand = new SQLiteCommand("UPDATE Settings SET apptheme = @AppTheme;", connection);
                updateCommand.Parameters.AddWithValue("@AppTheme", appTheme);
                updateCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Same pattern as UpdateAppThemeInDatabase, for the animatedscanpic column.
        /// </summary>
        private void UpdateAnimatedScanPicInDatabase(string animatedScanPic)
        {
            using (var connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                var updateCommand = new SQLiteCommand("UPDATE Settings SET animatedscanpic = @AnimatedScanPic;", connection);
                updateCommand.Parameters.AddWithValue("@AnimatedScanPic", animatedScanPic);
                updateCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Same pattern as UpdateAppThemeInDatabase, for the scanstatusdivstyle column.
        /// </summary>
        private void UpdateScanStatusDivStyleInDatabase(string scanStatusDivStyle)
        {
            using (var connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                var updateCommand = new SQLiteCommand("UPDATE Settings SET scanstatusdivstyle = @ScanStatusDivStyle;", connection);
                updateCommand.Parameters.AddWithValue("@ScanStatusDivStyle", scanStatusDivStyle);
                updateCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Stores the flag in enablealertsounds through AddWithValue, with the same per-call
        /// connection and all-rows update.
        /// </summary>
        private void UpdateEnableAlertSoundsInDatabase(bool enableAlertSounds)
        {
            using (var connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                var updateCommand = new SQLiteCommand("UPDATE Settings SET enablealertsounds = @EnableAlertSounds;", connection);
                updateCommand.Parameters.AddWithValue("@EnableAlertSounds", enableAlertSounds);
                updateCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Same all-rows update for playcongratsgifwhenupdaterunningstoped, with the bool passed as
        /// the parameter value.
        /// </summary>
        private void UpdatePlayCongratsGifWhenUpdateRunningStopedInDatabase(bool playCongratsGifWhenUpdateRunningStoped)
        {
            using (var connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                var updateCommand = new SQLiteCommand("UPDATE Settings SET playcongratsgifwhenupdaterunningstoped = @PlayCongratsGifWhenUpdateRunningStoped;", connection);
                updateCommand.Parameters.AddWithValue("@PlayCongratsGifWhenUpdateRunningStoped", playCongratsGifWhenUpdateRunningStoped);
                updateCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Same all-rows update for startprogramonstartup. This method only writes the column and
        /// takes no other action.
        /// </summary>
        private void UpdateStartProgramOnStartupInDatabase(bool startProgramOnStartup)
        {
            using (var connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                var updateCommand = new SQLiteCommand("UPDATE Settings SET startprogramonstartup = @StartProgramOnStartup;", connection);
                updateCommand.Parameters.AddWithValue("@StartProgramOnStartup", startProgramOnStartup);
                updateCommand.ExecuteNonQuery();
            }
        }
    }
}
