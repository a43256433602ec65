/*
 * Builds and runs the startup sequence for a form whose interface is made of several WebView2
 * panes plus a splash pane. StartLoadingPages sets up every pane, then loads each page entry
 * through LoadPageAsync and reports progress to the splash page through SendMessageToSplash. When
 * the splash page answers with a "success" status, SplashWebView_WebMessageReceived hides the
 * splash and StartAPP reads the saved settings and starts the checks they ask for. The webViews
 * map (filled by InitializeWebViews), the pages list and loadedFilesCount are shared by these
 * steps, so InitializeWebViews must run before any page load. The remaining methods route pane
 * messages and write two on/off settings to the SQLite settings file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;
using System.Text.Json;
using System.IO;
using System.Management;
using System.Data.SQLite;
using System.ServiceProcess;
using System.Data;
using Newtonsoft.Json;
using System.Drawing;
using Microsoft.Win32;
using System.Threading;
using System.Media;
using JsonSerializer = System.Text.Json.JsonSerializer;

namespace Stop_Automatic_Windows_Update
{
    public partial class Main_Home
    {

        /// <summary>
        /// Declared async void, so callers cannot await it and an exception escaping it is not
        /// returned to them. Each pane is awaited into existence one after another before any page
        /// is loaded, because LoadPageAsync and the handlers below all dereference CoreWebView2.
        /// </summary>
        private async void StartLoadingPages()
        {
            await webViewBackBack.EnsureCoreWebView2Async();
            // Turning off browser accelerator keys and the default context menu are settings on
            // the pane, so they stay in force across later navigations of this pane.
            webViewBackBack.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            webViewBackBack.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            await webViewBackBack.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
            // A "*" filter over every resource context means a WebResourceRequested handler on
            // this pane would receive every request the page makes.
            webViewBackBack.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            webViewBackBack.CoreWebView2.NavigationCompleted += WebViewBackBack_NavigationCompleted;
            webViewBackBack.CoreWebView2.WebMessageReceived += WebViewBackBack_WebMessageReceived;
            
            
            await webViewBackFirst.EnsureCoreWebView2Async();
            webViewBackFirst.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            webViewBackFirst.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            await webViewBackFirst.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
            webViewBackFirst.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            webViewBackFirst.CoreWebView2.NavigationCompleted += WebViewBackFirst_NavigationCompleted;
            webViewBackFirst.CoreWebView2.WebMessageReceived += WebViewBackFirst_WebMessageReceived;

            await webViewListViewAll.EnsureCoreWebView2Async();
            webViewListViewAll.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            webViewListViewAll.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            await webViewListViewAll.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
            webViewListViewAll.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            webViewListViewAll.CoreWebView2.NavigationCompleted += WebViewListViewAll_NavigationCompleted;
            webViewListViewAll.CoreWebView2.WebMessageReceived += WebViewListViewAll_WebMessageReceived;

            await webViewListViewDetect.EnsureCoreWebView2Async();
            webViewListViewDetect.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            webViewListViewDetect.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            await webViewListViewDetect.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
            webViewListViewDetect.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            webViewListViewDetect.CoreWebView2.NavigationCompleted += WebViewListViewDetect_NavigationCompleted;
            webViewListViewDetect.CoreWebView2.WebMessageReceived += WebViewListViewDetect_WebMessageReceived;

            await webViewHeader.EnsureCoreWebView2Async();
            webViewHeader.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            webViewHeader.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            await webViewHeader.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
            webViewHeader.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            webViewHeader.CoreWebView2.NavigationCompleted += WebViewHeader_NavigationCompleted;
            webViewHeader.CoreWebView2.WebMessageReceived += WebViewHeader_WebMessageReceived;
            // This pane has two WebMessageReceived handlers, and both run for each message it
            // posts, in the order they were added.
            webViewHeader.CoreWebView2.WebMessageReceived += headerMessageReceived;

            await webViewTopHeader.EnsureCoreWebView2Async();
            webViewTopHeader.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            webViewTopHeader.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            await webViewTopHeader.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
            webViewTopHeader.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            webViewTopHeader.CoreWebView2.NavigationCompleted += WebViewTopHeader_NavigationCompleted;
            webViewTopHeader.CoreWebView2.WebMessageReceived += WebViewTopHeader_WebMessageReceived;

            await webViewBottomButtons.EnsureCoreWebView2Async();
            webViewBottomButtons.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            webViewBottomButtons.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            await webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
            webViewBottomButtons.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            webViewBottomButtons.CoreWebView2.NavigationCompleted += WebViewBottomButtons_NavigationCompleted;
            webViewBottomButtons.CoreWebView2.WebMessageReceived += WebViewBottomButtons_WebMessageReceived;

            await webViewTopHeaderButtons.EnsureCoreWebView2Async();
            webViewTopHeaderButtons.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            webViewTopHeaderButtons.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            await webViewTopHeaderButtons.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
            webViewTopHeaderButtons.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            webViewTopHeaderButtons.CoreWebView2.NavigationCompleted += WebViewTopHeaderButtons_NavigationCompleted;
            webViewTopHeaderButtons.CoreWebView2.WebMessageReceived += WebViewTopHeaderButtons_WebMessageReceived;



            // Every load is started before any is awaited, so the pages load concurrently. The
            // random 150–332 ms pause before each start (Next excludes its upper bound) staggers
            // them rather than starting them all at once.
            List<Task> tasks = new List<Task>();
            foreach (var page in pages)
            {
                await Task.Delay(rnd.Next(150, 333));
                tasks.Add(LoadPageAsync(page));
            }
            // WhenAll finishes only when every LoadPageAsync has returned, which takes at most its
            // 10-second poll each, so IsLoaded is final for all pages when the check below runs.
            await Task.WhenAll(tasks);

            // Check if any page failed to load
            var failedPages = pages.Where(p => !p.IsLoaded).ToList();
            // A page whose pane or file was missing never gets IsLoaded set, so it lands in this
            // list alongside pages that timed out or failed to navigate.
            if (failedPages.Any())
            {
                // Two forms of the same list are built. With failed pages X and Y, failed becomes
                // "X, Y, " for the splash page and failureMessage becomes "Failed to load:\n- X\n-
                // Y\n" for the console, log and dialog.
                string failed = "";
                string failureMessage = "Failed to load:\n";
                foreach (var page in failedPages)
                {
                    failed += $"{page.FakeName}, ";
                    failureMessage += $"- {page.FakeName}\n";
                }
                HideAllControls();
                Console.WriteLine(failureMessage);
                SendMessageToSplash("failed", failed, loadedFilesCount, pages.Count);
                LogErrorToFile(failureMessage);
                ShowMessage("Error", failureMessage, "Error", "exit");
            }
            else
            {
                // Not awaited, so the theme script can still be running while the delay below
                // counts down.
                ReloadThemeAsync();
                await Task.Delay(750);
                // The "success" status here is what the splash page is given before it can report
                // back and trigger StartAPP.
                SendMessageToSplash("success", "opening...", loadedFilesCount, pages.Count);
            }
            // Not awaited. It only writes the load results to the console and runs on both the
            // success and the failure branch.
            CheckAllPagesLoadedAsync();
        }
        
        /// <summary>
        /// Runs after every navigation of this pane. Only successful ones get the script that hides
        /// both scroll overflow and scrollbars on the loaded document.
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
            }
        }
        /// <summary>
        /// Handles messages from the pane mapped as "webViewPage8". A message is expected to be a
        /// JSON string with a "type" property, and only "hide.menu" leads to an action.
        /// </summary>
        private void WebViewBackFirst_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            // Returns early if the pane has no CoreWebView2, so no parsing is attempted.
            if (this.webViewBackFirst.CoreWebView2 == null)
            {
                return;
            }

            try
            {
                // TryGetWebMessageAsString throws when the page posted a JSON object instead of a
                // string. That exception, like a parse error from JsonDocument.Parse, ends in the
                // catch below.
                string message = e.TryGetWebMessageAsString();
                if (string.IsNullOrEmpty(message))
                {
                    return;
                }
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

                using (JsonDocument document = JsonDocument.Parse(message))
                {
                    // A message with no "type" property is logged as unknown, while a message with
                    // a "type" other than "hide.menu" is ignored without any log.
                    if (document.RootElement.TryGetProperty("type", out JsonElement typeElement))
                    {
                        string messageType = typeElement.GetString();
                        if (messageType == "hide.menu")
                        {
                            var clickEvent = JsonSerializer.Deserialize<ClickEvent>(message, options);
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
                LogErrorToFile("General error: " + ex.Message);
            }
        }
        /// <summary>
        /// Reads the saved theme from the localStorage of the top header buttons pane and hands it
        /// back to that page's newTheme function. The pane must already have a CoreWebView2, which
        /// StartLoadingPages ensures.
        /// </summary>
        private async Task ReloadThemeAsync()
        {
            // A missing 'dark' entry parses as null and falls back to false, and a missing 'color'
            // entry falls back to 'colored'. The function returns both as one object.
            string jsCode = @"
            (function() {
                const currentTheme = JSON.parse(window.localStorage.getItem('dark')) || false;
                const currentColor = window.localStorage.getItem('color') || 'colored';
                return { currentTheme, currentColor };
            })();";

            // ExecuteScriptAsync returns the script's result as JSON text, which is why it is
            // parsed again with Newtonsoft into a dynamic object.
            string result = await webViewTopHeaderButtons.ExecuteScriptAsync(jsCode);
            dynamic themeValues = JsonConvert.DeserializeObject(result);
            bool currentTheme = themeValues.currentTheme;
            string currentColor = themeValues.currentColor;
            // With no stored values, this builds newTheme(false, 'colored');. With dark set to
            // true and color "blue", it builds newTheme(true, 'blue');.
            string script = $"newTheme({(currentTheme ? "true" : "false")}, '{currentColor}');";

            await webViewTopHeaderButtons.ExecuteScriptAsync(script);
        }
        /// <summary>
        /// Loads one page entry into the pane its WebViewName names and waits up to 10 seconds for
        /// the navigation handler below to mark it loaded. It returns without setting IsLoaded when
        /// the pane key or the file is missing, which the caller treats as a failure.
        /// </summary>
        private async Task LoadPageAsync(PageStatus page)
        {
            if (!webViews.TryGetValue(page.WebViewName, out var webView))
            {
                Console.WriteLine($"WebView {page.WebViewName} not found.");
                return;
            }
            // File.Exists checks this combined path as given. The Uri built from it later needs an
            // absolute path, and a relative one throws UriFormatException, which is caught below.
            string pagePath = Path.Combine(pagesPath, page.PageName);
            if (!File.Exists(pagePath))
            {
                Console.WriteLine($"File {pagePath} does not exist.");
                return;
            }
            try
            {
                await webView.EnsureCoreWebView2Async(null);

                // This handler stays subscribed after the first load, so every later successful
                // navigation of the same pane runs it again and raises loadedFilesCount again.
                webView.CoreWebView2.NavigationCompleted += (sender, e) =>
                {
                    if (e.IsSuccess)
                    {
                        page.IsLoaded = true;
                        // loadedFilesCount is shared by all concurrent loads. The handlers run on
                        // the UI thread, so its value is the number of successful navigations so
                        // far, which the splash page receives together with pages.Count.
                        loadedFilesCount++;
                        Console.WriteLine($"Page {page.PageName} loaded successfully.");
                        SendMessageToSplash("Loading...", $"{page.FakeName}...", loadedFilesCount, pages.Count);
                    }
                    else
                    {
                        // A failed navigation hides the controls and tells the splash page at
                        // once, but IsLoaded stays false. The poll below therefore still waits the
                        // full 10 seconds before this method returns.
                        HideAllControls();
                        Console.WriteLine($"Failed to load {page.PageName}");
                        SendMessageToSplash("failed", page.FakeName, loadedFilesCount, pages.Count);
                        LogErrorToFile("Failed to load " + page.FakeName);
                    }
                };
                
                webView.CoreWebView2.WebMessageReceived += (sender, e) =>
                {
                    try
                    {
                        string message = e.TryGetWebMessageAsString();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error processing message: " + ex.Message);
                        LogErrorToFile("Error processing message: " + ex.Message);
                    }
                };
                // Both handlers are attached before Source is set, so the first
                // NavigationCompleted of this load is not missed.
                webView.Source = new Uri(pagePath);
                webView.Visible = true;

                Console.WriteLine($"Loading {page.PageName}...");

                // 500 ms steps up to 10000 ms give at most 20 checks. A page that loads after a
                // check waits up to another 500 ms before the loop sees it.
                int elapsedTime = 0;
                int checkInterval = 500;

                while (!page.IsLoaded && elapsedTime < 10000)
                {
                    await Task.Delay(checkInterval);
                    elapsedTime += checkInterval;
                }

                // On timeout the failure is only logged here. The splash page learns of it from
                // the "failed" message StartLoadingPages sends after all loads end.
                if (!page.IsLoaded)
                {
                    HideAllControls();
                    Console.WriteLine($"Page {page.PageName} failed to load within the timeout.");
                    LogErrorToFile("File " + page.FakeName + " failed to load within the timeout.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error loading page {page.PageName}: {ex.Message}");
                LogErrorToFile("Error loading " + page.FakeName + ": " + ex.Message);
            }
        }
        /// <summary>
        /// Progress reporting to the splash page. Without a ready splash CoreWebView2, the update
        /// is dropped and only a console line is written.
        /// </summary>
        private void SendMessageToSplash(string status, string lastLoadedPageName, int loadedCount, int totalCount)
        {
            if (splashWebView != null && splashWebView.CoreWebView2 != null)
            {
                // System.Text.Json keeps the anonymous type's property names as written, so the
                // page receives Status, FileName, Loaded and Total. An example is
                // {"Status":"Loading...","FileName":"X...","Loaded":3,"Total":8}.
                var message = JsonSerializer.Serialize(new
                {
                    Status = status,
                    FileName = lastLoadedPageName,
                    Loaded = loadedCount,
                    Total = totalCount
                });

                // The JSON text is placed inside a single-quoted JavaScript string and passed to
                // the page's window.receiveMessage. The call is not awaited.
                splashWebView.CoreWebView2.ExecuteScriptAsync($"window.receiveMessage('{message}')");
            }
            else
            {
                Console.WriteLine("splashWebView or CoreWebView2 is null.");
            }
        }
        /// <summary>
        /// Routes a JSON message by its Type. Deserialization is case-insensitive on property
        /// names, and a body of null returns without action.
        /// </summary>
        private void HandleWebMessage(string jsonMessage)
        {
            try
            {
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                WebViewMessage message = JsonSerializer.Deserialize<WebViewMessage>(jsonMessage, options);

                if (message == null) return;

                // A missing JMessage becomes "Unknown" before it is used to look up tooltip text.
                string jMessage = message.JMessage ?? "Unknown";

                switch (message.Type)
                {
                    case "theme.Changed":
                        Console.WriteLine($"Theme changed to 2: {message.JMessage}");
                        break;
                    case "mouse.over":
                        string tooltipText = GetTooltipTextForControl(message.Target, jMessage);
                        // The tooltip is positioned at the current mouse position on screen rather
                        // than at any coordinates in the message.
                        Point screenPosition = Cursor.Position;
                        ShowTooltipWithDelay(tooltipText, screenPosition);
                        break;
                    case "mouse.out":
                        HideCustomToolTip();
                        break;
                    case "button.click":
                        // isHandlingClick drops a click that arrives while a previous click is
                        // still being handled, for example one delivered while HandleButtonClick
                        // is running.
                        if (isHandlingClick)
                            break;
                        isHandlingClick = true;
                        try
                        {
                            Console.WriteLine($"Clicked 00000 on button: {message.Target}");
                            HideCustomToolTip();
                            HandleButtonClick(message);
                            // The break inside try still runs the finally block, so the flag is
                            // cleared even when HandleButtonClick throws. That exception then
                            // reaches the outer catch.
                            break;
                        }
                        finally
                        {
                            isHandlingClick = false;
                        }
                    default:
                        Console.WriteLine($"Unknown message type: {message.Type}");
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error handling message: " + ex.Message);
                LogErrorToFile("Error handling message: " + ex.Message);
            }
        }
        /// <summary>
        /// Loads pages one at a time by currentPageIndex, one page per call. The index advances
        /// even when the pane key or file is missing, so a bad entry is skipped rather than
        /// retried. The call made after the last page runs the final check instead.
        /// </summary>
        private void LoadNextPage()
        {
            if (currentPageIndex < pages.Count)
            {
                var pageToLoad = pages[currentPageIndex];
                if (webViews.ContainsKey(pageToLoad.WebViewName))
                {
                    string pagePath = Path.Combine(pagesPath, pageToLoad.PageName);
                    if (File.Exists(pagePath))
                    {
                        var webView = webViews[pageToLoad.WebViewName];
                        webView.Visible = true;
                        webView.Source = new Uri(pagePath);
                        Console.WriteLine($"Loading {pageToLoad.PageName} in {pageToLoad.WebViewName}");
                    }
                    else
                    {
                        Console.WriteLine($"File not found: {pageToLoad.PageName}");
                    }
                }
                currentPageIndex++;
            }
            else
            {
                CheckAllPagesLoadedAsync();
            }
        }
        private async Task CheckAllPagesLoadedAsync()
        {
            // All on an empty pages list is true, so an empty list is reported as fully loaded.
            if (pages.All(p => p.IsLoaded))
            {
                Console.WriteLine("All pages loaded successfully!");
                // The random 350–749 ms pause happens only on success and delays nothing after it
                // within this method.
                await Task.Delay(rnd.Next(350, 750));
            }
            else
            {
                var notLoadedPages = pages.Where(p => !p.IsLoaded).Select(p => p.PageName).ToList();
                Console.WriteLine("Some pages failed to load:");
                notLoadedPages.ForEach(page => Console.WriteLine(page));
            }
        }
        /// <summary>
        /// Runs on every splash navigation, successful or not. It hides loadingWait and raises the
        /// splash pane above the other controls.
        /// </summary>
        private void splashWebView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            loadingWait.Visible = false;
            splashWebView.BringToFront();
        }
        
        /// <summary>
        /// A message whose Status is "success" hands control from the splash to the running
        /// application. Any other status, an empty message or malformed JSON starts nothing.
        /// </summary>
        private void SplashWebView_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            try
            {
                string message = e.TryGetWebMessageAsString();
                if (!string.IsNullOrEmpty(message))
                {
                    var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                    WebViewMessage parsedMessage = JsonSerializer.Deserialize<WebViewMessage>(message, options);

                    if (parsedMessage != null && parsedMessage.Status == "success")
                    {
                        HideSplashScreen();
                        StartAPP();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error handling message: " + ex.Message);
                LogErrorToFile("Error handling message: " + ex.Message);
            }
        }
        /// <summary>
        /// Not awaited, so checkLoading turns true about 3 seconds after this call while the rest
        /// of this method runs straight away.
        /// </summary>
        private void StartAPP()
        {
            IsLoadingVoidAsync();

            // The timer is created with its interval and Tick handler here but is not started in
            // this method.
            timer1 = new System.Windows.Forms.Timer();
            timer1.Interval = checkAfterSec;
            timer1.Tick += new EventHandler(Timer1_Tick);

            // Each saved flag only switches a feature on. A setting of false leaves
            // startcheckwhenopen and autostopupdate at whatever value they already had.
            Settings settings = ReadSettingsFromDatabase();
            if (settings.StartWhenOpen == true)//true means need to be enabled when open program
            {
                startcheckwhenopen = true;
                StartCheckAsync();//no need to use await or Task v.10224
            }
            if (settings.AutoStopUpdate == true)//true means need to be enabled when open program
            {
                autostopupdate = true;
            }
            ShowRestartReason();
        }
        /// <summary>
        /// Fire-and-forget delay that sets checkLoading after 3 seconds.
        /// </summary>
        private async Task IsLoadingVoidAsync()
        {
            await Task.Delay(3000);
            checkLoading = true;
        }
        /// <summary>
        /// The page entries name panes by these keys through WebViewName. A key missing here makes
        /// LoadPageAsync and LoadNextPage skip that page. The indexer overwrites, so calling this
        /// more than once is harmless.
        /// </summary>
        private void InitializeWebViews()
        {
            webViews["webViewPage1"] = webViewBackBack;
            webViews["webViewPage2"] = webViewListViewAll;
            webViews["webViewPage3"] = webViewHeader;
            webViews["webViewPage4"] = webViewTopHeader;
            webViews["webViewPage5"] = webViewBottomButtons;
            webViews["webViewPage6"] = webViewTopHeaderButtons;
            webViews["webViewPage7"] = webViewListViewDetect;
            webViews["webViewPage8"] = webViewBackFirst;
        }
        /// <summary>
        /// Both files are checked before the splash pane is created. On a missing file the method
        /// shows an error with the "exit" option and returns without loading the splash.
        /// </summary>
        private async Task InitializeSplashWebViewAsync()
        {
            // File.Exists resolves a relative path against the current directory, while the Source
            // below combines splashScreenUrl with the application base directory. The two agree
            // when these directories are the same or the path is absolute.
            if (!File.Exists(splashScreenUrl))
            {
                Console.WriteLine("Error: Splash screen file not found at: " + splashScreenUrl);
                // Thread.Sleep blocks the calling thread for 99 ms before the message is shown.
                Thread.Sleep(99);
                ShowMessage("Initializing Error", "An error occurred while:\r\n initializing - file 1 \r\n\r\nPlease try to open program again, if not work please re-install a fresh version\n", "Error", "exit");
                return;
            }
            if (!File.Exists(webViewSplashScreenUrl))
            {
                //not found reinstall
                Console.WriteLine("Error: Splash screen file not found at: " + webViewSplashScreenUrl);
                Thread.Sleep(99);
                ShowMessage("Initializing Error", "An error occurred while:\r\n initializing - file 2 \r\n\r\nPlease try to open program again, if not work please re-install a fresh version\n", "Error", "exit");
                return;
            }

            await splashWebView.EnsureCoreWebView2Async(null);
            // Both handlers are attached before Source is set, so the first navigation and any
            // early message from the splash page are caught.
            splashWebView.CoreWebView2.NavigationCompleted += splashWebView_NavigationCompleted;
            splashWebView.CoreWebView2.WebMessageReceived += SplashWebView_WebMessageReceived;
            splashWebView.BackColor = this.BackColor;
            try
            {
                // Path.Combine returns splashScreenUrl unchanged when it is already absolute. A
                // path that cannot form a Uri is caught and logged, leaving the splash unloaded.
                splashWebView.Source = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, splashScreenUrl));
            }
            catch (UriFormatException ex)
            {
                Console.WriteLine("UriFormatException: " + ex.Message);
                LogErrorToFile("UriFormatException: " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in InitializeSplashWebView: " + ex.Message);
                LogErrorToFile("Exception in InitializeSplashWebView: " + ex.Message);
            }
        }
        /// <summary>
        /// Writes the start-check-on-open flag to settings.db, which is opened relative to the
        /// current directory. The UPDATE has no WHERE, so every row of Settings gets the value.
        /// </summary>
        private bool UpdateStartWhenOpenInDatabase(bool startWhenOpenValue)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand("UPDATE Settings SET startwhenopen = @StartWhenOpenValue;", conn))
                    {
                        cmd.Parameters.AddWithValue("@StartWhenOpenValue", startWhenOpenValue);

                        int result = cmd.ExecuteNonQuery();
                        // True only if at least one row changed. An empty Settings table returns
                        // false, just like any exception caught below.
                        return result > 0;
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
        /// Saves the flag and reports the result in an alert. The alert's last argument carries the
        /// outcome and value, for example "UpdateStartWhenOpen_yes[True]" or
        /// "UpdateStartWhenOpen_no[False]", because bool formats as True or False.
        /// </summary>
        private void UpdateStartWhenOpen(bool trueFalse)
        {
            if (UpdateStartWhenOpenInDatabase(trueFalse))
            {
                string alertMessage = "";
                if (trueFalse)
                {
                    alertMessage = "Start check proccess when program opened has been successfully enabled ";
                }
                else
                {
                    alertMessage = "Start check proccess when program opened has been successfully disabled ";
                }
                CustomAlert(10000, "Auto Start Check When Open", alertMessage, CustomAlertBox.enmType.Info, $"UpdateStartWhenOpen_yes[{trueFalse}]");
            }
            else
            {
                CustomAlert(10000, "Auto Start Check When Open", $"Error\r\nCould not change Auto Start Check When Open to [{trueFalse}] ", CustomAlertBox.enmType.Error, $"UpdateStartWhenOpen_no[{trueFalse}]");
            }
            Console.WriteLine("UpdateStartWhenOpen True or False: " + trueFalse);
        }
        /// <summary>
        /// Same pattern as UpdateStartWhenOpenInDatabase, applied to the autodisableupdate column
        /// of every Settings row.
        /// </summary>
        private bool UpdateAutoDisableUpdateInDatabase(bool autoDisableUpdateValue)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand("UPDATE Settings SET autodisableupdate = @AutoDisableUpdateValue;", conn))
                    {
                        cmd.Parameters.AddWithValue("@AutoDisableUpdateValue", autoDisableUpdateValue);

                        int result = cmd.ExecuteNonQuery();
                        return result > 0;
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
        /// The Windows Update service ("wuauserv") is changed only after the setting is saved. True
        /// disables the service and false sets it to manual start. A failed save leaves the service
        /// untouched and shows an error alert, and a successful save shows no alert here.
        /// </summary>
        private void UpdateAutoDisableUpdate(bool trueFalse)
        {
            if (UpdateAutoDisableUpdateInDatabase(trueFalse))
            {
                if (trueFalse)
                {
                    //true
                    DisableService("wuauserv");
                }
                else
                {
                    //false
                    SetServiceToManual("wuauserv");
                }
            }
            else
            {
                CustomAlert(10000, "Automatic Windows Update Startup Type", $"Error\r\nCould not change Automatic Windows Update Startup Type to [{trueFalse}] ", CustomAlertBox.enmType.Error, $"UpdateAutoDisableUpdate_no[{trueFalse}]");
            }
            Console.WriteLine("UpdateAutoDisableUpdate True or False: " + trueFalse);
        }
    }
}
