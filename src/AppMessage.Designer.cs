using System;
using System.Drawing;
using Microsoft.Web.WebView2.Core;

namespace Stop_Automatic_Windows_Update
{
    partial class AppMessage
    {
        [System.Runtime.InteropServices.DllImport("user32.DLL", EntryPoint = "ReleaseCapture")]
        private static extern void ReleaseCapture();

        [System.Runtime.InteropServices.DllImport("user32.DLL", EntryPoint = "SendMessage")]
        private static extern void SendMessage(System.IntPtr hWnd, int wMsg, int wParam, int lParam);

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewMsgBack;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewMsgBody;
       
        private void InitializeComponent()
        {
            this.webViewMsgBack = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewMsgBody = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.rjButton1 = new RJCodeAdvance.RJControls.RJButton();
            ((System.ComponentModel.ISupportInitialize)(this.webViewMsgBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewMsgBody)).BeginInit();
            this.SuspendLayout();
            // 
            // webViewMsgBack
            // 
            this.webViewMsgBack.AllowExternalDrop = true;
            this.webViewMsgBack.CreationProperties = null;
            this.webViewMsgBack.DefaultBackgroundColor = System.Drawing.SystemColors.Control;
            this.webViewMsgBack.Enabled = false;
            this.webViewMsgBack.Location = new System.Drawing.Point(0, 0);
            this.webViewMsgBack.Name = "webViewMsgBack";
            this.webViewMsgBack.Size = new System.Drawing.Size(700, 245);
            this.webViewMsgBack.TabIndex = 6;
            this.webViewMsgBack.ZoomFactor = 1D;
            // 
            // webViewMsgBody
            // 
            this.webViewMsgBody.AllowExternalDrop = true;
            this.webViewMsgBody.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.webViewMsgBody.CreationProperties = null;
            this.webViewMsgBody.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webViewMsgBody.Location = new System.Drawing.Point(21, 51);
            this.webViewMsgBody.Name = "webViewMsgBody";
            this.webViewMsgBody.Size = new System.Drawing.Size(657, 170);
            this.webViewMsgBody.TabIndex = 94;
            this.webViewMsgBody.ZoomFactor = 1D;
            // 
            // rjButton1
            // 
            this.rjButton1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(73)))), ((int)(((byte)(130)))));
            this.rjButton1.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(73)))), ((int)(((byte)(130)))));
            this.rjButton1.BorderColor = System.Drawing.Color.PaleVioletRed;
            this.rjButton1.BorderRadius = 1;
            this.rjButton1.BorderSize = 0;
            this.rjButton1.FlatAppearance.BorderSize = 0;
            this.rjButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rjButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rjButton1.ForeColor = System.Drawing.Color.White;
            this.rjButton1.Location = new System.Drawing.Point(623, 0);
            this.rjButton1.Name = "rjButton1";
            this.rjButton1.Size = new System.Drawing.Size(76, 38);
            this.rjButton1.TabIndex = 96;
            this.rjButton1.Text = "X";
            this.rjButton1.TextColor = System.Drawing.Color.White;
            this.rjButton1.UseVisualStyleBackColor = false;
            this.rjButton1.Click += new System.EventHandler(this.rjButton1_Click);
            // 
            // AppMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 245);
            this.Controls.Add(this.rjButton1);
            this.Controls.Add(this.webViewMsgBody);
            this.Controls.Add(this.webViewMsgBack);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AppMessage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UserControl1_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.webViewMsgBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewMsgBody)).EndInit();
            this.ResumeLayout(false);

        }

        private RJCodeAdvance.RJControls.RJButton rjButton1;
    }
}
