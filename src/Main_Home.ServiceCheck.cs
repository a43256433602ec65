/*
 * Watches the Windows Update service (wuauserv) for the main form. It keeps the service's start
 * type in line with the autodisableupdate flag in settings.db and, on each timer tick, stops the
 * service or logs its state. Ticks of timer1 call PerformServiceCheck, which reads settings, may
 * change the start mode through the static WMI helpers, refreshes the shared serviceController and
 * hands the result to the list and header methods. Those methods send JSON web messages to three
 * WebView2 pages, and pause or resume restyles the page elements by script. The shared fields
 * checkCount, runningCount, notRunningCount and isRunning are read across these methods; every
 * recorded check adds one to checkCount, which first triggers a restart warning and then a
 * self-restart of the process.
 */
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Data.SQLite;
using NAudio.Wave;
using System.ServiceProcess;
using System.Threading;
using RJCodeAdvance.RJControls;
using Microsoft.Web.WebView2.Core;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Media;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Text.Json;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Management;

namespace Stop_Automatic_Windows_Update
{
    public partial class Main_Home : Form
    {
        #region Method

        /// <summary>
        /// Starts a check session: flips the paused/running state through UpdateUI, clears both
        /// counters, runs one check at once, then restarts both timers and marks the start of an
        /// active span.
        /// </summary>
        private async Task StartCheckAsync()
        {
            // Waits just under a second; the caller regains control at this await, so everything
            // below runs later as a continuation.
            await System.Threading.Tasks.Task.Delay(999);
            UpdateUI(); // تحديث الواجهة الرسومية
            // Counters restart from zero for the new session; addScanAttemptsToHeader and
            // addListViewDetect send them to the pages as attemptsDetetced and updateNotWorking.
            runningCount = 0;
            notRunningCount = 0; 
            // Runs one check now instead of waiting a full timer1 interval for the first result.
            PerformServiceCheck();
            // Stopping before starting restarts the interval count, so the next tick comes a full
            // interval after this immediate check.
            timer1.Stop();
            timer1.Start();

            lastStartTime = DateTime.Now; // سجل وقت بدء التشغيل
            UpdateCheckTimer();
            timer.Start();
        }
        /// <summary>
        /// Toggles between the running and the paused state. Each branch handles the timers, the
        /// active-time bookkeeping, the button on webViewBottomButtons and the status block on
        /// webViewHeader, then inverts isRunning. Each page branch is skipped when its CoreWebView2
        /// is null, so calling this before the pages load changes only timers and fields. The
        /// scripts are fire-and-forget, because no ExecuteScriptAsync call is awaited.
        /// </summary>
        private void UpdateUI()
        {
            // isRunning true means the check is running now, so this branch pauses it.
            if (isRunning)
            {
                timer1.Stop();
                pauseTime = DateTime.Now;
                // Adds the just-ended span to the running total. For example, started at 10:00:00
                // and paused at 10:05:30 adds 5 min 30 s; clearing lastStartTime keeps a second
                // pause from adding the same span again.
                if (lastStartTime != null)
                {
                    totalActiveDuration += pauseTime.Value - lastStartTime.Value;
                    lastStartTime = null; // إعادة تعيين وقت البدء
                }
                UpdateCheckTimer();
                timer.Stop();

                // تحديث النصوص النصفية في webViewBottomButtons
                if (webViewHeader != null)
                {
                    _ = webViewHeader.CoreWebView2; // تأكد من تهيئة CoreWebView2
                }
                // Swaps the button's label and its Tailwind-style classes from the active palette
                // to the paused palette; the resume branch removes exactly these classes and adds
                // the earlier ones back.
                if (webViewBottomButtons != null && webViewBottomButtons.CoreWebView2 != null)
                {
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').textContent = 'Resume Check';");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.remove('bg-primary-400');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.remove('hover:bg-primary-500');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.remove('active:bg-red-600');");

                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.add('dark:bg-purple-800');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.add('dark:hover:bg-purple-700');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.add('bg-primary-300');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.add('hover:bg-primary-000');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.add('dark:active:bg-purple-600');");
                }

                // تحديث النصوص البشرية في webViewHeader
                if (webViewHeader != null && webViewHeader.CoreWebView2 != null)
                {
                    // Recolors the status block on the header page for the paused look; the resume
                    // branch reverses each remove/add pair.
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.remove('text-gray-900');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.remove('bg-primary-1300');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.remove('dark:bg-primary-1300');");

                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.add('text-white');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.add('bg-[#FF4982]');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.add('dark:bg-primary-500');");

                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattemptsnumber').classList.remove('text-[#0D3A5E]');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattempts').classList.remove('text-[#0D3A5E]');");

                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattemptsnumber').classList.add('text-white');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattempts').classList.add('text-white');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattempts').textContent = 'Check Paused';");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanimage').src = 'img/stop-sign-push-hand.png';");
                }

                // The flag is inverted only after the pages are restyled, so messages built later
                // carry the new state.
                isRunning = false;

            }
            else
            {
                // Resume path: restarts the check timer and opens a new active span. pauseTime is
                // cleared so no pause is pending.
                timer1.Start();
                lastStartTime = DateTime.Now;
                pauseTime = null;
                UpdateCheckTimer();
                timer.Start();


                if (webViewBottomButtons != null && webViewBottomButtons.CoreWebView2 != null)
                {
                    string bgresetColor = "";
                    string bgresetColorDark = "";

                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').textContent = 'Pause Check';");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.remove('bg-primary-300');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.remove('hover:bg-primary-000');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.remove('dark:bg-purple-800');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.remove('dark:hover:bg-purple-700');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.remove('dark:active:bg-purple-600');");
                    // تغيير الكلاسات baground للنص الحالي
                          
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.add('bg-primary-400');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.add('hover:bg-primary-500');");
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync("document.getElementById('startresumecheckbutton').classList.add('active:bg-red-600');");


                    // Writes the two local strings into the --active-bg and --active-bg-dark
                    // custom properties on the button's inline style, as one script.
                    string script = $@"
                        var element = document.getElementById('startresumecheckbutton');
                        element.style.setProperty('--active-bg', '{bgresetColor}');
                        element.style.setProperty('--active-bg-dark', '{bgresetColorDark}');
                    ";
                    webViewBottomButtons.CoreWebView2.ExecuteScriptAsync(script);


                }

                if (webViewHeader != null && webViewHeader.CoreWebView2 != null)
                {
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.remove('text-white');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.remove('bg-[#FF4982]');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.remove('dark:bg-primary-500');");

                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.add('text-gray-900');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.add('bg-primary-1300');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanstatus').classList.add('dark:bg-primary-1300');");

                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattemptsnumber').classList.remove('text-white');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattempts').classList.remove('text-white');");

                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattemptsnumber').classList.add('text-[#0D3A5E]');");
                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattempts').classList.add('text-[#0D3A5E]');");
                   

                    // A pending reset of the attempts counter is applied once on resume: the page
                    // number is set to 0 and the flag is cleared, so later resumes leave the
                    // number alone.
                    if (isScanAttemptsZero == true)
                    {
                        isScanAttemptsZero = false;
                        webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattemptsnumber').textContent = '0';");
                    }
   

                    webViewHeader.CoreWebView2.ExecuteScriptAsync("document.getElementById('scanattempts').textContent = 'Checking Status';");
                    // The scan image switches to an animated GIF whose file name comes from the
                    // animatedScanPic field.
                    webViewHeader.CoreWebView2.ExecuteScriptAsync($"document.getElementById('scanimage').src = 'img/{animatedScanPic}.gif';");
                }
                isRunning = true;
            }
        }
        /// <summary>
        /// Handler for timer1: runs one service check per tick and logs anything thrown to the
        /// console and the error file.
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // PerformServiceCheck is async void, so the tick does not wait for it; a tick can
                // return while that check is still inside its 953 ms delay.
                PerformServiceCheck();

            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in Timer1_Tick: " + ex.Message);
                LogErrorToFile("An error occurred during the Timer1_Tick: " + ex.Message);
            }
        }
        /// <summary>
        /// One check cycle. First it handles the restart countdown. Next it brings the service
        /// start type in line with the autodisableupdate value read from the database, then brings
        /// the cached autodisableupdate field in line with that value. Last it refreshes the
        /// service status and records it, stopping the service when autostopupdate is set. Every
        /// outcome that records a check goes through AddServiceCheckToListView, which is what
        /// advances checkCount.
        /// </summary>
        private async void PerformServiceCheck()
        {
            // Works out the check count that lies warningSeconds before the restart, with integer
            // division; checkAfterSec must be nonzero. For example, restartThreshold 1000,
            // warningSeconds 60 and checkAfterSec 1000 gives 1000 - 60000 / 1000 = 940.
            int warningTimerEvenCheck = restartThreshold - ((warningSeconds * 1000) / checkAfterSec);
            // An equality test, so the warning fires only on the one cycle where checkCount equals
            // that value, not on every cycle after it.
            if (checkCount == warningTimerEvenCheck)
            {
                CustomAlert(60 * 1000, "Restart Alert", "To ensure the program runs at its best, it will automatically restart in " + warningSeconds.ToString() + " seconds. This will help improve overall performance ",
                CustomAlertBox.enmType.Warning, "WarningTimer_Tick");
            }

            // Once the threshold is reached the process relaunches itself; RestartApplication ends
            // with Environment.Exit, so nothing below runs in that case.
            if (checkCount >= restartThreshold)
            {
                
                    RestartApplication("The program has been restarted as required.\r\nThank you for your understanding");
                
                
            }

            try
            {
                string autoStopMessage = "";

                // قراءة حالة خيار autodisableupdate من قاعدة البيانات
                bool autodisableupdate2 = GetAutoDisableUpdateFromDatabase();

                // Setting on: a service whose start type is anything other than Disabled is
                // stopped and disabled, and the outcome is shown in an info alert.
                if (autodisableupdate2)
                {
                    // StartType is compared by its enum name, so only the Disabled member matches.
                    if (serviceController.StartType.ToString() != "Disabled")
                    {
                        // Three attempts with 50 ms waits. DisableService also stops a running
                        // service before it changes the start mode.
                        bool disablesrv = DisableService("wuauserv", 3, 50);
                        if (disablesrv)
                        {
                            autoStopMessage = "Automatic Windows Update Startup Type has been permanently disabled";

                        }
                        else
                        {
                            autoStopMessage = "Cannot Update Automatic Windows Update Startup Type ";
                        }

                        // The last argument tags the alert with the method name and the boolean
                        // result, for example DisableService_yes[True].
                        CustomAlert(10000, "Automatic Windows Update Startup Type", autoStopMessage, CustomAlertBox.enmType.Info, "DisableService_yes[" + disablesrv + "]");
                    }
                }

                // Setting off: a Disabled service is moved back to Manual, and any other start
                // type is left as it is.
                if (!autodisableupdate2)
                {
                    if (serviceController.StartType.ToString() == "Disabled")
                    {
                        // The result of the first call is discarded. When that call succeeds, the
                        // second call finds the start type already Manual and returns true at
                        // once, so minSRV reflects the state after both.
                        SetServiceToManual("wuauserv", 3, 50);
                        bool minSRV = SetServiceToManual("wuauserv", 3, 50);
                        await System.Threading.Tasks.Task.Delay(953);
                        if (minSRV)
                        {
                            autoStopMessage = "Automatic Windows Update Startup Type is now set to Manual";

                        }
                        else
                        {
                            autoStopMessage = "Cannot Update Automatic Windows Update Startup Type ";
                        }

                        CustomAlert(10000, "Automatic Windows Update Startup Type", autoStopMessage, CustomAlertBox.enmType.Info, "SetServiceToManual_yes[" + minSRV + "]");
                    }
                }




                // Detects that the stored setting differs from the value cached at startup by
                // GetInitSettings. The start mode is applied again, and the cache is updated only
                // when the service change succeeds, so a failure repeats this block on the next
                // tick.
                if (autodisableupdate2 != autodisableupdate)
                {
                    
                    
                    if (autodisableupdate2)
                    {
                        // If the block above already disabled the service, this call finds it
                        // stopped and just sets Disabled once more.
                        bool disablesrv = DisableService("wuauserv", 3, 50);
                        if (disablesrv)
                        {
                            // Writes the setting back, then updates the field so the two stay
                            // equal for the following ticks.
                            UpdateAutoDisableUpdate(true);
                            autodisableupdate = true;
                        }
                        else
                        {
                            // On failure the cached field keeps its old value, and only an error
                            // alert is shown.
                            CustomAlert(10000, "Disable Automatic Update", "Error\r\nCould not change Disable Automatic Update to [" + disablesrv + "] ", CustomAlertBox.enmType.Error, "DisableService_no[" + disablesrv + "]");

                        }
                    } else
                    {
                        // Mirror of the disable path: the cache becomes false only after the
                        // service is set to Manual.
                        bool minSRV = SetServiceToManual("wuauserv", 3, 50);

                        if (minSRV)
                        {
                            UpdateAutoDisableUpdate(false);
                            autodisableupdate = false;
                        } else
                        {
                            CustomAlert(10000, "Disable Automatic Update", "Error\r\nCould not change Disable Automatic Update to [" + minSRV + "] ", CustomAlertBox.enmType.Error, "SetServiceToManual_no[" + minSRV + "]");

                        }
                    }
                }
                // ServiceController caches Status, so it must be refreshed here or every read
                // below would report the state from an earlier refresh.
                serviceController.Refresh();
                if (serviceController.Status != ServiceControllerStatus.Running)
                {
                    // Any status other than Running is recorded in the all-checks list and counted
                    // as not running.
                    notRunningCount++;
                    AddServiceCheckToListView(serviceController.Status.ToString(), "");

                    // Starting and paused states are also sent to the detection list, where
                    // StartPending raises an alert. The early return marks that no stop attempt
                    // follows, though none would follow anyway.
                    if (serviceController.Status == ServiceControllerStatus.StartPending || serviceController.Status == ServiceControllerStatus.Paused || serviceController.Status == ServiceControllerStatus.PausePending)
                    {
                        AddServiceDetectToListView(serviceController.Status.ToString(), "");

                        return;
                    }

                }
                else
                {


                    // A running service is counted in both cases. With autostopupdate on it is
                    // stopped, and StopServiceIfRunning records the outcome; with it off, the
                    // running state is only recorded in both lists.
                    if (autostopupdate)
                    {
                        runningCount++;
                        StopServiceIfRunning();
                    }
                    else
                    {
                        runningCount++;
                        AddServiceCheckToListView(serviceController.Status.ToString(), "");
                        // The type Running is not Success, so the detection step shows no success
                        // alert or animation.
                        AddServiceDetectToListView("Running", "Running");
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error in PerformServiceCheck: " + ex.Message);
                LogErrorToFile("Error in PerformServiceCheck: " + ex.Message);
            }
        }


        /// <summary>
        /// Relaunches the entry assembly and ends this process. The reason is passed as one quoted
        /// command-line argument.
        /// </summary>
        private void RestartApplication(string restartReason)
        {
            isRestarting = true; // ضع العلامة لتجاهل FormClosing

            // قم بإعادة تشغيل التطبيق
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = System.Reflection.Assembly.GetEntryAssembly().Location,
                Arguments = "\"" + restartReason + "\"" // نمرر سبب إعادة التشغيل كتمرير بسيط
            };
            // The new process is started before this one exits, so at times both run together.
            Process.Start(startInfo);

            // إنهاء العملية الحالية بعد بدء التطبيق الجديد
            Application.Exit();
            // Application.Exit only asks the message loops to close; Environment.Exit ends the
            // process at once with code 0, so control never returns to the caller.
            Environment.Exit(0);
        }

        /// <summary>
        /// Sets a service's start mode to Manual through the WMI method
        /// Win32_Service.ChangeStartMode. It returns true at once if the start type is already
        /// Manual. A nonzero WMI return value gives false with no retry; only exceptions, such as
        /// an unknown service name or missing rights, lead to another attempt. It is static and
        /// uses no form state.
        /// </summary>
        public static bool SetServiceToManual(string serviceName, int maxAttempts = 3, int waitTimeMilliseconds = 5000)
        {
            int attemptCount = 0;

            // Up to maxAttempts tries. For example, with 3 attempts and 50 ms, three exceptions in
            // a row cost about 150 ms of sleep and then return false.
            while (attemptCount < maxAttempts)
            {
                attemptCount++;

                try
                {
                    using (ServiceController service = new ServiceController(serviceName))
                    {
                        // التحقق من حالة الخدمة الحالية
                        if (service.StartType != ServiceStartMode.Manual)
                        {
                            // محاولة تغيير حالة الخدمة إلى يدوية
                            using (ManagementObject managementObject = new ManagementObject($"Win32_Service.Name='{serviceName}'"))
                            {
                                // Builds the ChangeStartMode input with StartMode set to Manual
                                // and calls the method on the WMI object for this service.
                                ManagementBaseObject inParams = managementObject.GetMethodParameters("ChangeStartMode");
                                inParams["StartMode"] = "Manual"; // تعيين وضع البدء إلى يدوي
                                ManagementBaseObject outParams = managementObject.InvokeMethod("ChangeStartMode", inParams, null);
                                // WMI reports success as return value 0; any other code ends the
                                // method with false.
                                if ((uint)outParams["ReturnValue"] != 0)
                                    return false;
                            }
                            return true; // النجاح في تعيين الخدمة إلى يدوي
                        }
                        else
                        {
                            return true; // الخدمة مُعيّنة بالفعل على Manual
                        }
                    }
                }
                catch (Exception)
                {
                    // Blocks the calling thread; callers on the UI thread freeze the window for
                    // this long on each failed attempt.
                    Thread.Sleep(waitTimeMilliseconds); // الانتظار قبل المحاولة مرة أخرى
                }
            }

            return false; // الفشل في تعيين الخدمة إلى يدوي
        }



        /// <summary>
        /// Stops the service if needed, then sets its start mode to Disabled through WMI. It
        /// retries only on exceptions and uses waitTimeMilliseconds both as the stop timeout and as
        /// the pause between attempts. It returns false when WMI reports a nonzero code or when
        /// every attempt throws.
        /// </summary>
        public static bool DisableService(string serviceName, int maxAttempts = 3, int waitTimeMilliseconds = 5000)
        {
            int attemptCount = 0;

            while (attemptCount < maxAttempts)
            {
                attemptCount++;

                try
                {
                    using (ServiceController service = new ServiceController(serviceName))
                    {
                        // إيقاف الخدمة إذا كانت تعمل
                        if (service.Status != ServiceControllerStatus.Stopped && service.Status != ServiceControllerStatus.StopPending)
                        {
                            // Only services that are neither stopped nor already stopping get a
                            // stop request.
                            service.Stop();
                            // WaitForStatus throws a timeout exception if the service is not
                            // Stopped in time. For example, with 50 ms a slow stop goes to the
                            // catch, sleeps 50 ms and tries again; the next attempt sees
                            // StopPending, skips the stop and goes on to disable.
                            service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(waitTimeMilliseconds));
                        }

                        // تعطيل الخدمة
                        using (ManagementObject managementObject = new ManagementObject($"Win32_Service.Name='{serviceName}'"))
                        {
                            // Same WMI call as in SetServiceToManual, with StartMode set to
                            // Disabled.
                            ManagementBaseObject inParams = managementObject.GetMethodParameters("ChangeStartMode");
                            inParams["StartMode"] = "Disabled"; // تعيين وضع البدء إلى معطل
                            ManagementBaseObject outParams = managementObject.InvokeMethod("ChangeStartMode", inParams, null);
                            if ((uint)outParams["ReturnValue"] != 0)
                                return false;
                        }

                        // Reached only when WMI returned 0.
                        return true; // النجاح في تعطيل الخدمة
                    }
                }
                catch (Exception)
                {
                    // Same blocking wait as in SetServiceToManual before the next attempt.
                    Thread.Sleep(waitTimeMilliseconds); // الانتظار قبل المحاولة مرة أخرى
                }
            }

            return false; // الفشل في تعطيل الخدمة بعد جميع المحاولات
        }



        /// <summary>
        /// Stops wuauserv with three 50 ms attempts and records the outcome in both lists. Success
        /// goes to the detection list as Stopped/Success, which also fires the success alert and
        /// animation; failure is recorded as Running/Failed.
        /// </summary>
        private void StopServiceIfRunning()
        {
            try
            {
                // StopService's boolean result alone picks the branch.
                bool stopsrv = StopService("wuauserv", 3, 50);
                if (stopsrv)
                {
                    AddServiceCheckToListView(serviceController.Status.ToString(), "Successfully stopped Update");
                    AddServiceDetectToListView("Stopped", "Success");
                }
                else
                {
                    AddServiceCheckToListView(serviceController.Status.ToString(), "Failed to stop Update");
                    AddServiceDetectToListView("Running", "Failed");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in StopServiceIfRunning: " + ex.Message);
                LogErrorToFile("Error in StopServiceIfRunning: " + ex.Message);
            }
        }

        /// <summary>
        /// Records a detection. The StartPending status raises an error-style alert with a
        /// timestamp, a message goes to the detection page, and then the header animation step
        /// runs. Callers call this after AddServiceCheckToListView for the same cycle.
        /// </summary>
        private void AddServiceDetectToListView(string status, string type)
        {
            // Only StartPending gets this extra alert; Paused and PausePending are just recorded.
            if (status == "StartPending")
            {
                // A 12-hour clock with an AM/PM marker, for example 03:07:09 PM; the marker text
                // depends on the current culture.
                successAlertTime = DateTime.Now.ToString("hh:mm:ss tt");
                string autoStopMessage = "Automatic Windows Update is starting now\r\nStart Pending...\r\n " + successAlertTime;

                CustomAlert(20000, "Automatic Windows Update", autoStopMessage, CustomAlertBox.enmType.Error, "StartPending");
            }

            // The shared item field gets a ListViewItem with the current checkCount as its first
            // column, followed by status, time, start type and type.
            item = new ListViewItem(checkCount.ToString())
            {
                SubItems = { status, DateTime.Now.ToString(), serviceController.StartType.ToString(), type }
            };

            // AddServiceCheckToListView has already increased checkCount, so subtracting one makes
            // the detection id match the check row. For example, check row 5 is sent, checkCount
            // becomes 6, and the detection gets id 5.
            int updateCheckCount = checkCount - 1;
            addListViewDetect(updateCheckCount.ToString(), status, type, DateTime.Now.ToString(), serviceController.StartType.ToString());
            // The animation step acts only on the Success type, so this call does nothing for
            // other detections.
            Add2HeaderAndDetectListAnimation(status, type);

        }

        /// <summary>
        /// For a Success detection, shows the stopped alert and, if the
        /// playcongratsgifwhenupdaterunningstoped setting is on, sends a small status/type JSON to
        /// the header and detection pages. Other types return without effect.
        /// </summary>
        private void Add2HeaderAndDetectListAnimation(string status, string type)
        {
            successAlertTime = DateTime.Now.ToString("hh:mm:ss tt");
            string autoStopMessage = "Automatic Windows Update has been stopped successfully\r\n " + successAlertTime;

            if (type == "Success")
            {
              
                    CustomAlert(20000, "Automatic Windows Update", autoStopMessage, CustomAlertBox.enmType.Success, "Add2HeaderAndDetectListAnimation");
                    // The setting is read from the database on every success, so a change takes
                    // effect on the next stop without a restart.
                    playcongratsgifwhenupdaterunningstoped = GetPlayCongratsGifWhenUpdateRunningStoped();
                    if (playcongratsgifwhenupdaterunningstoped)
                    {
                        // Built by string interpolation without escaping; here status and type are
                        // fixed words such as Stopped and Success.
                        string jsonMessage = $"{{\"status\": \"{status}\", \"type\": \"{type}\"}}";

                        // && binds tighter than ||, so the post goes ahead when either page is
                        // ready; the null-conditional calls below skip the page that is not.
                        if (webViewHeader != null && webViewHeader.CoreWebView2 != null || webViewListViewDetect != null && webViewListViewDetect.CoreWebView2 != null)
                        {
                            try
                            {
                                webViewHeader?.CoreWebView2?.PostWebMessageAsString(jsonMessage);
                                webViewListViewDetect?.CoreWebView2?.PostWebMessageAsString(jsonMessage);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error sendig message to webViewHeader webViewListViewDetect: " + ex.Message);
                                LogErrorToFile("Error sendig message to webViewHeader webViewListViewDetect: " + ex.Message);
                            }
                        }
                    }

                
            }
        }



        /// <summary>
        /// Sends one detection row to the detection page as a change.status message. It includes
        /// the row limit from settings, the running state and the count of running detections.
        /// Every value is sent as a JSON string, so isRunning arrives as "True" or "False". Errors
        /// are logged and not rethrown.
        /// </summary>
        private void addListViewDetect(string id, string status, string stoppedType, string dateTime, string startupType)
        {

            try
            {
                // Settings are read fresh for each row, so the row limit follows database changes
                // at once.
                Settings settings = ReadSettingsFromDatabase();

                string type = "change.status";
                maxRowsStatusLog = settings.MaxRowsStatusLog;
                string attemptsDetetced = runningCount.ToString();

                // Values are inserted unescaped, so they are expected to be plain text with no
                // double quotes or backslashes.
                string jsonMessage = $"{{\"type\": \"{type}\", \"maxRowsStatusLog\": \"{maxRowsStatusLog}\", \"isRunning\": \"{isRunning}\", \"id\": \"{id}\", \"status\": \"{status}\", \"stoppedType\": \"{stoppedType}\", \"dateTime\": \"{dateTime}\", \"startupType\": \"{startupType}\", \"attemptsDetetced\": \"{attemptsDetetced}\"}}";

                // Flag to track if feedback is received
                feedbackReceivedListDetected = false;

                if (webViewListViewDetect != null && webViewListViewDetect.CoreWebView2 != null)
                {
                    try
                    {
                        webViewListViewDetect.CoreWebView2.PostWebMessageAsString(jsonMessage);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error sendig message to webViewListViewDetect: " + ex.Message);
                        LogErrorToFile("Error sendig message to webViewListViewDetect: " + ex.Message);
                    }


                } 
                else
                {
                    Console.WriteLine("webViewListViewDetect غير مُهيأ، لم يتم إرسال الرسالة: " + webViewListViewDetect?.Name);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error while sendig message to webViewListViewDetect: " + ex.Message);
                LogErrorToFile("Error while sendig message to webViewListViewDetect: " + ex.Message);
            }
        }
        private void FeedbackTimeoutDetected(object state)
        {
            // Reads the flag that addListViewDetect clears before each post to the detection page.
            if (!feedbackReceivedListDetected)
            {
                this.Invoke((MethodInvoker)delegate
                {
                });
            }
        }

        /// <summary>
        /// Records one check: sends the row to the all-checks page and the header, then increases
        /// checkCount. That increase is what moves the restart countdown in PerformServiceCheck.
        /// </summary>
        private void AddServiceCheckToListView(string status, string message)
        {
            item = new ListViewItem(checkCount.ToString())
            {
                SubItems = { status, DateTime.Now.ToString(), serviceController.StartType.ToString() }
            };

            // Each row's id is the checkCount before the increase, and the time and start type are
            // read now.
            addListViewAll(checkCount.ToString(), status, DateTime.Now.ToString(), serviceController.StartType.ToString());

            addScanAttemptsToHeader("change.status", checkCount.ToString(), "Checking Status", status, serviceController.StartType.ToString(), DateTime.Now.ToString());
            // The increase comes after both messages so they share one id, and any later detection
            // for the same cycle can use checkCount - 1.
            checkCount++;
        }


        /// <summary>
        /// Sends the header page one change.status message that carries the running state, the
        /// animation name, the check id and status, the start type, both counters and the time.
        /// When the header page is not ready, the message is dropped and a note is written to the
        /// console.
        /// </summary>
        private void addScanAttemptsToHeader(string type, string id, string scanAttempts, string updateStatus, string startupType, string dateTime)
        {
            string attemptsDetetced = runningCount.ToString();
            string updateNotWorking = notRunningCount.ToString();
            // The type argument is replaced, so every message sent here is change.status whatever
            // the caller passes.
            type = "change.status";

            // Built like the other messages: interpolated strings with no escaping, with each
            // value in quotes.
            string jsonMessage = $"{{\"type\": \"{type}\", \"isRunning\": \"{isRunning}\", \"animatedScanPic\": \"{animatedScanPic}\", \"id\": \"{id}\", \"scanAttempts\": \"{scanAttempts}\", \"updateStatus\": \"{updateStatus}\", \"startupType\": \"{startupType}\", \"attemptsDetetced\": \"{attemptsDetetced}\", \"updateNotWorking\": \"{updateNotWorking}\", \"dateTime\": \"{dateTime}\"}}";

            if (webViewHeader != null && webViewHeader.CoreWebView2 != null)
            {
                try
                {
                    webViewHeader.CoreWebView2.PostWebMessageAsString(jsonMessage);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error sendig message to webViewHeader: " + ex.Message);
                    LogErrorToFile("Error sendig message to webViewHeader: " + ex.Message);
                }


            }
            else
            {
                Console.WriteLine("webViewHeader غير مُهيأ، لم يتم إرسال الرسالة: " + webViewHeader?.Name);
            }
        }
        /// <summary>
        /// Saves the autostopupdate setting and reports success or failure in an alert. Only the
        /// stored value changes here; the autostopupdate field that PerformServiceCheck reads is
        /// set from the database in GetInitSettings.
        /// </summary>
        private void UpdateAutoStopUpdate(bool trueFalse)
        {
            // A false result covers both an exception and an update that touched no rows.
            if (UpdateAutoStopUpdateInDatabase(trueFalse))
            {
                string customMessage = "";

                if (trueFalse)
                {
                    customMessage = "Automatically stop windows update when running has been successfully enabled ";

                }
                else
                {
                    customMessage = "Automatically stop windows update when running has been successfully disabled ";
                }

                CustomAlert(10000, "Auto Stop Update", customMessage, CustomAlertBox.enmType.Info, "UpdateAutoStopUpdate_yes[" + trueFalse.ToString() + "]");
            }
            else
            {

                CustomAlert(10000, "Auto Stop Update", "Error\r\nCould not change Auto Stop Update to [" + trueFalse.ToString() + "] ", CustomAlertBox.enmType.Error, "UpdateAutoStopUpdate_no[" + trueFalse.ToString() + "]");

            }


            Console.WriteLine("UpdateAutoStopUpdate True or False: " + trueFalse.ToString());


        }




        /// <summary>
        /// Writes the autostopupdate flag to settings.db. It returns true when at least one row
        /// changed and false on any exception, which is printed to the console and not logged to
        /// file.
        /// </summary>
        private bool UpdateAutoStopUpdateInDatabase(bool autoStopUpdateValue)
        {
            try
            {
                // A relative data source, so the file is resolved against the process's current
                // working directory.
                using (SQLiteConnection connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
                {
                    connection.Open();

                    // With no WHERE clause, every row in Settings gets the value.
                    using (SQLiteCommand updateCommand = new SQLiteCommand("UPDATE Settings SET autostopupdate = @AutoStopUpdateValue;", connection))
                    {
                        updateCommand.Parameters.AddWithValue("@AutoStopUpdateValue", autoStopUpdateValue);

                        int rowsAffected = updateCommand.ExecuteNonQuery();

                        // On an empty Settings table no row changes, so the result is false even
                        // though the statement ran.
                        return rowsAffected > 0;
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
        /// Takes down the splash WebView. If its CoreWebView2 exists, the method stops its loading
        /// and disposes and clears the control. If the core does not exist, it hides the control
        /// and removes it from the form. Any exception is logged and swallowed.
        /// </summary>
        private void HideSplashScreen()
        {
            if (splashWebView == null)
            {
                return; // نخرج من الدالة إذا كان splashWebView غير موجود
            }

            // Stop the WebView2's CoreWebView2 instance
            try
            {
                _ = splashWebView.CoreWebView2;
                // Stop halts any pending navigation or load before the control is disposed.
                if (splashWebView.CoreWebView2 != null)
                {
                    try
                    {
                        splashWebView.CoreWebView2.Stop();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error stopping WebView2: " + ex.Message);
                        LogErrorToFile("Error stopping WebView2: " + ex.Message);
                    }
                }

                // Dispose the splashWebView if CoreWebView2 is available

                if (splashWebView.CoreWebView2 != null)
                {

                    // Only the initialized case disposes here, and the field is set to null so
                    // later calls return at the top check.
                    splashWebView.Dispose();
                    splashWebView = null; // إعادة تعيين splashWebView بعد التحرير
                }

                // Check if splashWebView is not null before hiding and removing it
                if (splashWebView != null)
                {
                    // Reached only when the core was never created, since the branch above nulls
                    // the field otherwise.
                    splashWebView.Visible = false;
                    this.Controls.Remove(splashWebView);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error disposing splashWebView: " + ex.Message);
                LogErrorToFile("Error disposing splashWebView: " + ex.Message);
            }
        }




        /// <summary>
        /// Loads the three behavior flags from settings.db into fields. Database errors are not
        /// caught here and go to the caller.
        /// </summary>
        private void GetInitSettings()
        {
            startcheckwhenopen = GetAutoStartFromDatabase();
            autostopupdate = GetAutoStopFromDatabase();
            autodisableupdate = GetAutoDisableUpdateFromDatabase();
        }


        /// <summary>
        /// Reads the playcongratsgifwhenupdaterunningstoped setting from the first row of Settings.
        /// A bool result is returned as is, and anything else counts as true only when its text
        /// parses to 1. A missing row or an unparsable value gives false. A missing file or column
        /// throws to the caller.
        /// </summary>
        private bool GetPlayCongratsGifWhenUpdateRunningStoped()
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=settings.db;Version=3;")) { 
            connection.Open();

            // الاستعلام لقراءة قيمة الخيار playcongratsgifwhenupdaterunningstoped من قاعدة البيانات
            using (SQLiteCommand command = new SQLiteCommand("SELECT playcongratsgifwhenupdaterunningstoped FROM Settings LIMIT 1;", connection))
            {
                // ExecuteScalar returns null when the table has no rows. A NULL column comes back
                // as DBNull, whose text is empty, so it fails the parse and gives false.
                object result = command.ExecuteScalar();
                Console.WriteLine($"Result from database playcongratsgifwhenupdaterunningstoped: {result}");

                if (result != null)
                {
                    // The provider returns bool or a number depending on the declared column type,
                    // so both forms are accepted.
                    if (result is bool)
                    {
                        bool boolValue = (bool)result;
                        Console.WriteLine($"Boolean Value: {boolValue}");
                        return boolValue;                    }
                    else
                    {
                        // For example, a stored 1 gives true, while 0 or 2 gives false, and so
                        // does the text true, which does not parse as an integer.
                        if (int.TryParse(result.ToString(), out int parsedValue))
                        {
                            Console.WriteLine($"Parsed Integer Value: {parsedValue}");
                            return parsedValue == 1; // تحديد true إذا كانت القيمة المُحلّلة تساوي 1
                        }
                        else
                        {
                            Console.WriteLine("Failed to parse the value.");
                        }
                    }
                }
                else
                {
                    Console.WriteLine("No result returned from database.");
                }
            }
            }

            // في حالة عدم وجود قيمة صحيحة
            return false;
        }
        /// <summary>
        /// Reads autodisableupdate in the same way as the other flag getters: it returns a bool as
        /// is, treats parsed 1 as true, and gives false for no row or an unparsable value.
        /// PerformServiceCheck calls it on every tick, so it opens the database once per tick; an
        /// exception here is caught by that method's try.
        /// </summary>
        private bool GetAutoDisableUpdateFromDatabase()
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=settings.db;Version=3;")) {
                connection.Open();

                // الاستعلام لقراءة قيمة الخيار autodisableupdate من قاعدة البيانات
                using (SQLiteCommand command = new SQLiteCommand("SELECT autodisableupdate FROM Settings LIMIT 1;", connection))
                {
                    // No rows give null and the method ends with false, so an empty table reads as
                    // off.
                    object result = command.ExecuteScalar();
                    Console.WriteLine($"Result from database autodisableupdate: {result}");

                    if (result != null)
                    {
                        if (result is bool)
                        {
                            bool boolValue = (bool)result;
                            Console.WriteLine($"Boolean Value: {boolValue}");
                            return boolValue;
                        }
                        else
                        {
                            if (int.TryParse(result.ToString(), out int parsedValue))
                            {
                                Console.WriteLine($"Parsed Integer Value: {parsedValue}");
                                return parsedValue == 1; // تحديد true إذا كانت القيمة المُحلّلة تساوي 1
                            }
                            else
                            {
                                Console.WriteLine("Failed to parse the value.");
                            }
                        }
                    }
                    else
                    {
                        Console.WriteLine("No result returned from database.");
                    }
                }
            }

            // في حالة عدم وجود قيمة صحيحة
            return false;
        }
        /// <summary>
        /// Reads the apptheme value as a string. Text is returned as stored and a number becomes
        /// "true" or "false" by equality with 1. Other values come back as their ToString text. A
        /// missing row gives the word "null", and any exception, including a failed open, gives
        /// "error", so callers must test for these words instead of null.
        /// </summary>
        private string GetAppThemeFromDatabase()
        {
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
                            if (result is string)
                            {
                                string stringValue = (string)result;
                                Console.WriteLine($"String Value: {stringValue}");
                                return stringValue;
                            }
                            else
                            {
                                if (int.TryParse(result.ToString(), out int parsedValue))
                                {
                                    Console.WriteLine($"Parsed Integer Value: {parsedValue}");
                                    // For example, a stored 1 returns "true" and 3 returns
                                    // "false".
                                    return parsedValue == 1 ? "true" : "false";
                                }
                                else
                                {
                                    Console.WriteLine("Failed to parse the value.");
                                    // Reached for non-string values whose text is not an integer.
                                    return result.ToString(); // يمكنك استخدام هذه الطريقة لإعادة القيمة الأصلية
                                }
                            }
                        }
                        else
                        {
                            Console.WriteLine("No result returned from database.");
                            // A sentinel word, not a null reference.
                            return "null";
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("An error occurred: " + ex.Message);
                    // The try sits inside the using block, so exceptions from opening the
                    // connection are caught too.
                    return "error";
                }
            }
        }

        /// <summary>
        /// Reads startwhenopen from the first row of Settings using the same bool, parsed-1 and
        /// default-false rules as the other flag getters. It has no try, so database errors reach
        /// the caller.
        /// </summary>
        private bool GetAutoStartFromDatabase()
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();

                // الاستعلام لقراءة قيمة الخيار startwhenopen من قاعدة البيانات
                using (SQLiteCommand command = new SQLiteCommand("SELECT startwhenopen FROM Settings LIMIT 1;", connection))
                {
                    object result = command.ExecuteScalar();
                    Console.WriteLine($"Result from database startwhenopen: {result}");

                    if (result != null)
                    {
                        if (result is bool)
                        {
                            bool boolValue = (bool)result;
                            Console.WriteLine($"Boolean Value: {boolValue}");
                            return boolValue;                        }
                        else
                        {
                            if (int.TryParse(result.ToString(), out int parsedValue))
                            {
                                Console.WriteLine($"Parsed Integer Value: {parsedValue}");
                                return parsedValue == 1; // تحديد true إذا كانت القيمة المُحلّلة تساوي 1
                            }
                            else
                            {
                                Console.WriteLine("Failed to parse the value.");
                            }
                        }
                    }
                    else
                    {
                        Console.WriteLine("No result returned from database.");
                    }
                }
            }

            // في حالة عدم وجود قيمة صحيحة
            return false;
        }
        /// <summary>
        /// Reads autostopupdate from the first row of Settings with the same rules. The result sets
        /// whether PerformServiceCheck stops a running service or only records it.
        /// </summary>
        private bool GetAutoStopFromDatabase()
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();

                // الاستعلام لقراءة قيمة الخيار autostopupdate من قاعدة البيانات
                using (SQLiteCommand command = new SQLiteCommand("SELECT autostopupdate FROM Settings LIMIT 1;", connection))
                {
                    object result = command.ExecuteScalar();
                    Console.WriteLine($"Result from database autostopupdate: {result}");

                    if (result != null)
                    {
                        if (result is bool)
                        {
                            bool boolValue = (bool)result;
                            Console.WriteLine($"Boolean Value: {boolValue}");
                            return boolValue;
                        }
                        else
                        {
                            if (int.TryParse(result.ToString(), out int parsedValue))
                            {
                                Console.WriteLine($"Parsed Integer Value: {parsedValue}");
                                return parsedValue == 1; // تحديد true إذا كانت القيمة المُحلّلة تساوي 1
                            }
                            else
                            {
                                Console.WriteLine("Failed to parse the value.");
                            }
                        }
                    }
                    else
                    {
                        Console.WriteLine("No result returned from database.");
                    }
                }
            }

            // في حالة عدم وجود قيمة صحيحة
            return false;
        }
        private void DrawTopMovable(object sender, PaintEventArgs e)
        {

        }


        #endregion
    }
}
