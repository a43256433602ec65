using System;
using System.Drawing;
using System.Windows.Forms;

namespace Stop_Automatic_Windows_Update
{
    // About dialog: program name, version and the developer's page
    public class AboutForm : Form
    {
        /// <summary>
        /// developerPage is both the link text and the target passed to Process.Start on click.
        /// </summary>
        public AboutForm(string developerPage)
        {
            Text = "About";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(380, 170);

            Label labelName = new Label { Text = "Stop Automatic Windows Update", Font = new Font(FontFamily.GenericSansSerif, 13f, FontStyle.Bold), AutoSize = true, Location = new Point(20, 20) };
            Label labelVersion = new Label { Name = "labelVersion", Text = "Version " + Application.ProductVersion, AutoSize = true, Location = new Point(20, 55) };
            LinkLabel linkDeveloper = new LinkLabel { Name = "linkDeveloper", Text = developerPage, AutoSize = true, Location = new Point(20, 85) };
            linkDeveloper.LinkClicked += (s, e) =>
            {
                try
                {
                    // Any failure to open the page is only written to the console, so the dialog
                    // stays open.
                    System.Diagnostics.Process.Start(developerPage);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Could not open " + developerPage + ": " + ex.Message);
                }
            };
            // DialogResult OK closes the dialog when it is shown modally, and AcceptButton also
            // maps Enter to this button.
            Button buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(280, 125) };
            AcceptButton = buttonOk;
            Controls.Add(labelName);
            Controls.Add(labelVersion);
            Controls.Add(linkDeveloper);
            Controls.Add(buttonOk);
        }
    }
}
