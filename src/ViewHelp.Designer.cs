namespace Stop_Automatic_Windows_Update
{
    partial class ViewHelp
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewHelp));
            this.buttonFalse = new System.Windows.Forms.Button();
            this.loadingWait = new System.Windows.Forms.Panel();
            this.labelLoading = new System.Windows.Forms.Label();
            this.webViewBackBack = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewHeader = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewBackFirst = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewTopHeaderButtons = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.loadingWait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackFirst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewTopHeaderButtons)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonFalse
            // 
            this.buttonFalse.BackColor = System.Drawing.Color.FromArgb(255, 192, 192);
            this.buttonFalse.Location = new System.Drawing.Point(735, 400);
            this.buttonFalse.Name = "buttonFalse";
            this.buttonFalse.Size = new System.Drawing.Size(1, 1);
            this.buttonFalse.TabIndex = 94;
            this.buttonFalse.UseVisualStyleBackColor = false;
            // 
            // loadingWait
            // 
            this.loadingWait.BackColor = System.Drawing.Color.LavenderBlush;
            this.loadingWait.Controls.Add(this.labelLoading);
            this.loadingWait.Location = new System.Drawing.Point(8, 8);
            this.loadingWait.Name = "loadingWait";
            this.loadingWait.Size = new System.Drawing.Size(1470, 800);
            this.loadingWait.TabIndex = 97;
            // 
            // labelLoading
            // 
            this.labelLoading.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLoading.AutoSize = true;
            this.labelLoading.Font = new System.Drawing.Font("Microsoft Sans Serif", 19.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLoading.ForeColor = System.Drawing.Color.DarkGray;
            this.labelLoading.Location = new System.Drawing.Point(637, 381);
            this.labelLoading.Name = "labelLoading";
            this.labelLoading.Size = new System.Drawing.Size(185, 38);
            this.labelLoading.TabIndex = 2;
            this.labelLoading.Text = "Initializing...";
            // 
            // webViewBackBack
            // 
            this.webViewBackBack.AllowExternalDrop = true;
            this.webViewBackBack.CreationProperties = null;
            this.webViewBackBack.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webViewBackBack.Enabled = false;
            this.webViewBackBack.Location = new System.Drawing.Point(0, 0);
            this.webViewBackBack.Name = "webViewBackBack";
            this.webViewBackBack.Size = new System.Drawing.Size(1470, 760);
            this.webViewBackBack.TabIndex = 98;
            this.webViewBackBack.ZoomFactor = 1D;
            // 
            // webViewHeader
            // 
            this.webViewHeader.AllowExternalDrop = true;
            this.webViewHeader.CreationProperties = null;
            this.webViewHeader.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webViewHeader.Enabled = false;
            this.webViewHeader.Location = new System.Drawing.Point(0, 0);
            this.webViewHeader.Name = "webViewHeader";
            this.webViewHeader.Size = new System.Drawing.Size(1385, 40);
            this.webViewHeader.TabIndex = 99;
            this.webViewHeader.ZoomFactor = 1D;
            // 
            // webViewBackFirst
            // 
            this.webViewBackFirst.AllowExternalDrop = true;
            this.webViewBackFirst.CreationProperties = null;
            this.webViewBackFirst.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webViewBackFirst.Location = new System.Drawing.Point(20, 45);
            this.webViewBackFirst.Name = "webViewBackFirst";
            this.webViewBackFirst.Size = new System.Drawing.Size(1430, 736);
            this.webViewBackFirst.TabIndex = 100;
            this.webViewBackFirst.ZoomFactor = 1D;
            // 
            // webViewTopHeaderButtons
            // 
            this.webViewTopHeaderButtons.AllowExternalDrop = true;
            this.webViewTopHeaderButtons.CreationProperties = null;
            this.webViewTopHeaderButtons.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webViewTopHeaderButtons.Location = new System.Drawing.Point(1280, 0);
            this.webViewTopHeaderButtons.Name = "webViewTopHeaderButtons";
            this.webViewTopHeaderButtons.Size = new System.Drawing.Size(155, 41);
            this.webViewTopHeaderButtons.TabIndex = 101;
            this.webViewTopHeaderButtons.ZoomFactor = 1D;
            // 
            // ViewHelp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1470, 800);
            this.ControlBox = false;
            this.Controls.Add(this.webViewTopHeaderButtons);
            this.Controls.Add(this.webViewBackFirst);
            this.Controls.Add(this.webViewHeader);
            this.Controls.Add(this.webViewBackBack);
            this.Controls.Add(this.loadingWait);
            this.Controls.Add(this.buttonFalse);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ViewHelp";
            this.Opacity = 0.97D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "View Help";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ViewHelp_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ViewHelp_FormClosed);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ViewHelp_MouseDown);
            this.loadingWait.ResumeLayout(false);
            this.loadingWait.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackFirst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewTopHeaderButtons)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button buttonFalse;
        private System.Windows.Forms.Panel loadingWait;
        private System.Windows.Forms.Label labelLoading;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewBackBack;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewHeader;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewBackFirst;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewTopHeaderButtons;
    }
}
