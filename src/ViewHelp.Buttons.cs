/*
 * Turns button messages from the web pages into form actions. Close and minimize are queued with
 * BeginInvoke, so they run after the WebView2 message handler that called in has returned.
 * canProceed either closes the dialog with an OK result or hides the tooltip.
 */
using System;
using System.Text.Json;
using System.Threading;
using System.Windows.Forms;
using NAudio.Wave;

namespace Stop_Automatic_Windows_Update
{
    public partial class ViewHelp : Form
    {
        private void HandleButtonClick(WebViewMessage message)
        {
            switch (message.Target)
            {
                case "buttonClose":
                    Console.WriteLine($"buttonClose...");
                    // Before closing, focus moves to the 1×1 buttonFalse control.
                    this.BeginInvoke(new Action(thisClose));
                    break;
                case "buttonMinimize":
                    Console.WriteLine($"buttonMinimize...");
                    this.BeginInvoke(new Action(thisMinimized));
                    break;

                // The same case is reached through "button.click" and through "reply.gwu"
                // messages. JMessage "yes" closes with OK, "no" hides the tooltip, and any other
                // value only logs.
                case "canProceed": //canProceed
                    string jMessage = message.JMessage ?? "Unknown";
                    Console.WriteLine($"canProceed - Value: {jMessage}");
                    if (jMessage == "yes")
                    {
                        this.DialogResult = DialogResult.OK; Close(); DialogResult = DialogResult.OK;
                    }
                    else if (jMessage == "no")
                    {
                        this.HideCustomToolTip();
                    }
                    break;
                default:
                    Console.WriteLine("Clicked unknown button: " + message.Target);
                    break;
            }
        }

        private void thisClose()
        {
            buttonFalse.Focus();
            this.Close();
        }
        private void thisMinimized()
        {
            if (this.WindowState != FormWindowState.Minimized)
            {
                // The UI thread blocks for 33 ms before the state change.
                Thread.Sleep(33);
                this.WindowState = FormWindowState.Minimized;
            }
        }
    }
}
