namespace Stop_Automatic_Windows_Update
{
    partial class Main_Home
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
            this.components = new System.ComponentModel.Container();
            this.webViewBackBack = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewTopHeader = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewTopHeaderButtons = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewHeader = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewBackFirst = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewListViewAll = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewListViewDetect = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.webViewBottomButtons = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.splashWebView = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.loadingWait = new System.Windows.Forms.Label();
            this.buttonFalse = new System.Windows.Forms.Button();
            this.buttonHelpMask = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewTopHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewTopHeaderButtons)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackFirst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewListViewAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewListViewDetect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBottomButtons)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splashWebView)).BeginInit();
            this.SuspendLayout();
            // 
            // webViewBackBack
            // 
            this.webViewBackBack.AllowExternalDrop = false;
            this.webViewBackBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.webViewBackBack.CreationProperties = null;
            this.webViewBackBack.DefaultBackgroundColor = System.Drawing.Color.Transparent;
            this.webViewBackBack.Location = new System.Drawing.Point(0, 0);
            this.webViewBackBack.Name = "webViewBackBack";
            this.webViewBackBack.Size = new System.Drawing.Size(1000, 650);
            this.webViewBackBack.TabIndex = 0;
            this.webViewBackBack.ZoomFactor = 1D;
            // 
            // webViewTopHeader
            // 
            this.webViewTopHeader.AllowExternalDrop = false;
            this.webViewTopHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.webViewTopHeader.CreationProperties = null;
            this.webViewTopHeader.DefaultBackgroundColor = System.Drawing.Color.Transparent;
            this.webViewTopHeader.Location = new System.Drawing.Point(0, 0);
            this.webViewTopHeader.Name = "webViewTopHeader";
            this.webViewTopHeader.Size = new System.Drawing.Size(1000, 45);
            this.webViewTopHeader.TabIndex = 1;
            this.webViewTopHeader.ZoomFactor = 1D;
            this.webViewTopHeader.Click += new System.EventHandler(this.webViewTopHeader_Click);
            // 
            // webViewTopHeaderButtons
            // 
            this.webViewTopHeaderButtons.AllowExternalDrop = false;
            this.webViewTopHeaderButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.webViewTopHeaderButtons.CreationProperties = null;
            this.webViewTopHeaderButtons.DefaultBackgroundColor = System.Drawing.Color.Transparent;
            this.webViewTopHeaderButtons.Location = new System.Drawing.Point(640, 0);
            this.webViewTopHeaderButtons.Name = "webViewTopHeaderButtons";
            this.webViewTopHeaderButtons.Size = new System.Drawing.Size(360, 45);
            this.webViewTopHeaderButtons.TabIndex = 2;
            this.webViewTopHeaderButtons.ZoomFactor = 1D;
            // 
            // webViewHeader
            // 
            this.webViewHeader.AllowExternalDrop = false;
            this.webViewHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.webViewHeader.CreationProperties = null;
            this.webViewHeader.DefaultBackgroundColor = System.Drawing.Color.Transparent;
            this.webViewHeader.Location = new System.Drawing.Point(0, 45);
            this.webViewHeader.Name = "webViewHeader";
            this.webViewHeader.Size = new System.Drawing.Size(1000, 130);
            this.webViewHeader.TabIndex = 3;
            this.webViewHeader.ZoomFactor = 1D;
            this.webViewHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.webViewHeader_MouseDown);
            // 
            // webViewBackFirst
            // 
            this.webViewBackFirst.AllowExternalDrop = false;
            this.webViewBackFirst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.webViewBackFirst.CreationProperties = null;
            this.webViewBackFirst.DefaultBackgroundColor = System.Drawing.Color.Transparent;
            this.webViewBackFirst.Location = new System.Drawing.Point(0, 175);
            this.webViewBackFirst.Name = "webViewBackFirst";
            this.webViewBackFirst.Size = new System.Drawing.Size(1000, 405);
            this.webViewBackFirst.TabIndex = 4;
            this.webViewBackFirst.ZoomFactor = 1D;
            // 
            // webViewListViewAll
            // 
            this.webViewListViewAll.AllowExternalDrop = false;
            this.webViewListViewAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.webViewListViewAll.CreationProperties = null;
            this.webViewListViewAll.DefaultBackgroundColor = System.Drawing.Color.Transparent;
            this.webViewListViewAll.Location = new System.Drawing.Point(10, 185);
            this.webViewListViewAll.Name = "webViewListViewAll";
            this.webViewListViewAll.Size = new System.Drawing.Size(485, 385);
            this.webViewListViewAll.TabIndex = 5;
            this.webViewListViewAll.ZoomFactor = 1D;
            // 
            // webViewListViewDetect
            // 
            this.webViewListViewDetect.AllowExternalDrop = false;
            this.webViewListViewDetect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.webViewListViewDetect.CreationProperties = null;
            this.webViewListViewDetect.DefaultBackgroundColor = System.Drawing.Color.Transparent;
            this.webViewListViewDetect.Location = new System.Drawing.Point(505, 185);
            this.webViewListViewDetect.Name = "webViewListViewDetect";
            this.webViewListViewDetect.Size = new System.Drawing.Size(485, 385);
            this.webViewListViewDetect.TabIndex = 6;
            this.webViewListViewDetect.ZoomFactor = 1D;
            // 
            // webViewBottomButtons
            // 
            this.webViewBottomButtons.AllowExternalDrop = false;
            this.webViewBottomButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.webViewBottomButtons.CreationProperties = null;
            this.webViewBottomButtons.DefaultBackgroundColor = System.Drawing.Color.Transparent;
            this.webViewBottomButtons.Location = new System.Drawing.Point(0, 580);
            this.webViewBottomButtons.Name = "webViewBottomButtons";
            this.webViewBottomButtons.Size = new System.Drawing.Size(1000, 70);
            this.webViewBottomButtons.TabIndex = 7;
            this.webViewBottomButtons.ZoomFactor = 1D;
            // 
            // splashWebView
            // 
            this.splashWebView.AllowExternalDrop = false;
            this.splashWebView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.splashWebView.CreationProperties = null;
            this.splashWebView.DefaultBackgroundColor = System.Drawing.Color.Transparent;
            this.splashWebView.Location = new System.Drawing.Point(0, 0);
            this.splashWebView.Name = "splashWebView";
            this.splashWebView.Size = new System.Drawing.Size(1000, 650);
            this.splashWebView.TabIndex = 8;
            this.splashWebView.ZoomFactor = 1D;
            // 
            // loadingWait
            // 
            this.loadingWait.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(246)))));
            this.loadingWait.Dock = System.Windows.Forms.DockStyle.Fill;
            this.loadingWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.loadingWait.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(156)))), ((int)(((byte)(163)))), ((int)(((byte)(175)))));
            this.loadingWait.Name = "loadingWait";
            this.loadingWait.Text = "Loading...";
            this.loadingWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonFalse
            // 
            this.buttonFalse.Location = new System.Drawing.Point(-20, -20);
            this.buttonFalse.Name = "buttonFalse";
            this.buttonFalse.Size = new System.Drawing.Size(1, 1);
            this.buttonFalse.TabIndex = 20;
            this.buttonFalse.TabStop = false;
            // 
            // buttonHelpMask
            // 
            this.buttonHelpMask.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHelpMask.Location = new System.Drawing.Point(640, 0);
            this.buttonHelpMask.Name = "buttonHelpMask";
            this.buttonHelpMask.Size = new System.Drawing.Size(45, 45);
            this.buttonHelpMask.TabIndex = 21;
            this.buttonHelpMask.TabStop = false;
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            // 
            // timer2
            // 
            this.timer2.Interval = 1000;
            // 
            // Main_Home
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(1000, 650);
            this.Controls.Add(this.loadingWait);
            this.Controls.Add(this.splashWebView);
            this.Controls.Add(this.webViewTopHeaderButtons);
            this.Controls.Add(this.webViewTopHeader);
            this.Controls.Add(this.webViewHeader);
            this.Controls.Add(this.webViewListViewAll);
            this.Controls.Add(this.webViewListViewDetect);
            this.Controls.Add(this.webViewBottomButtons);
            this.Controls.Add(this.webViewBackFirst);
            this.Controls.Add(this.buttonFalse);
            this.Controls.Add(this.buttonHelpMask);
            this.Controls.Add(this.webViewBackBack);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(900, 600);
            this.Name = "Main_Home";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Stop Automatic Windows Update";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_Home_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Main_Home_FormClosed);
            this.Load += new System.EventHandler(this.Main_Home_Load);
            this.MaximizedBoundsChanged += new System.EventHandler(this.Main_Home_MaximizedBoundsChanged);
            this.MaximumSizeChanged += new System.EventHandler(this.Main_Home_MaximumSizeChanged);
            this.MinimumSizeChanged += new System.EventHandler(this.Main_Home_MinimumSizeChanged);
            this.ResizeEnd += new System.EventHandler(this.Home_ResizeEnd);
            this.Click += new System.EventHandler(this.Main_Home_Click);
            this.DoubleClick += new System.EventHandler(this.Main_Home_DoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Main_Home_MouseDown);
            this.Resize += new System.EventHandler(this.Home_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewTopHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewTopHeaderButtons)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBackFirst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewListViewAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewListViewDetect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webViewBottomButtons)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splashWebView)).EndInit();
            this.ResumeLayout(false);

        }

        private Microsoft.Web.WebView2.WinForms.WebView2 webViewBackBack;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewTopHeader;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewTopHeaderButtons;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewHeader;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewBackFirst;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewListViewAll;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewListViewDetect;
        private Microsoft.Web.WebView2.WinForms.WebView2 webViewBottomButtons;
        private Microsoft.Web.WebView2.WinForms.WebView2 splashWebView;
        private System.Windows.Forms.Label loadingWait;
        private System.Windows.Forms.Button buttonFalse;
        private System.Windows.Forms.Button buttonHelpMask;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
    }
}
