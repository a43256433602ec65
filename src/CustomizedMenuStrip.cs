/*
 * Shows a borderless WinForms menu as a vertical stack of rounded buttons, built from a list of
 * CustomMainMenuStrip items and colored by a Mode/Theme pair. Setting Theme runs UpdateModeTheme,
 * which picks colors, disposes the current controls and builds one 44-pixel button per item.
 * Setting Mode only stores the value, so Mode has to be assigned before Theme for a rebuild to
 * happen. An item with sub-items opens another instance of this same form beside its button on
 * hover, tracked in subMenuForms by parent button. A shared 750 ms timer closes submenus once the
 * cursor has left both the submenu and its button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Stop_Automatic_Windows_Update
{
    public class CustomizedMenuStrip : Form
    {
        #region
        internal void EnableBlur()
        {
            var accent = new AccentPolicy();
            accent.AccentState = AccentState.ACCENT_ENABLE_ACRYLICBLURBEHIND;
            // The opacity goes into the top byte and the low 24 bits come from
            // _blurBackgroundColor, so opacity 0x80 with 0x990000 gives 0x80990000; only the low 8
            // bits of _blurOpacity survive the shift.
            accent.GradientColor = (_blurOpacity << 24) | (_blurBackgroundColor & 0xFFFFFF);
            var accentSize = Marshal.SizeOf(accent);
            // The struct is copied into unmanaged memory because the native call takes a pointer;
            // data.Data refers to this buffer, so it is freed only after
            // SetWindowCompositionAttribute returns.
            var accentPtr = Marshal.AllocHGlobal(accentSize);
            Marshal.StructureToPtr(accent, accentPtr, false);

            var data = new WindowCompositionAttributeData();
            data.Attribute = WindowCompositionAttribute.WCA_ACCENT_POLICY;
            data.SizeOfData = accentSize;
            data.Data = accentPtr;

            SetWindowCompositionAttribute(Handle, ref data);

            Marshal.FreeHGlobal(accentPtr);
        }
        #endregion

        /// <summary>
        /// The setter only stores the value and does not rebuild; the new mode takes effect on the
        /// next Theme assignment.
        /// </summary>
        public string Mode
        {
            get { return _mode; }
            internal set
            {
                _mode = value;
            }
        }


        /// <summary>
        /// Each assignment rebuilds every button, using whatever _mode holds at that moment.
        /// </summary>
        public string Theme
        {
            get { return _theme; }
            internal set
            {
                _theme = value;
                UpdateModeTheme();
            }
        }


        private void UpdateModeTheme()
        {
            // With no items there is nothing to build, and any existing controls and colors are
            // left as they are.
            if (buttons == null || buttons.Count == 0)
            {                // Handle the case where the list is null or empty
                return;

            }

            // Both values are needed; if either is null or empty, the form keeps its current look
            // and controls.
            if (!String.IsNullOrEmpty(_theme) && !String.IsNullOrEmpty(_mode))
            {
                // Both fields are lowercased in place, so matching ignores case and the Mode and
                // Theme getters return lowercase from now on.
                _mode = _mode.ToLower();
                _theme = _theme.ToLower();

                // A pair that matches none of the four branches keeps the colors from the previous
                // call, or default colors on the first call.
                if (_mode == "light" && _theme == "colored")
                {
                    windowBackColor = Color.FromArgb(204, 255, 102);
                    foreColor = Color.FromArgb(0, 0, 0);
                    buttonHoveBackColor = Color.FromArgb(205, 235, 0);
                }
                else if (_mode == "dark" && _theme == "colored")
                {
                    windowBackColor = Color.FromArgb(166, 185, 2);
                    foreColor = Color.FromArgb(243, 247, 251);
                    buttonHoveBackColor = Color.FromArgb(127, 141, 2);

                }
                else if (_mode == "light" && _theme == "lite")
                {
                    windowBackColor = Color.FromArgb(243, 244, 246);
                    foreColor = Color.FromArgb(77, 77, 77);
                    buttonHoveBackColor = Color.FromArgb(229, 231, 235);

                }
                else if (_mode == "dark" && _theme == "lite")
                {
                    windowBackColor = Color.FromArgb(55, 65, 81);
                    foreColor = Color.FromArgb(237, 239, 232);
                    buttonHoveBackColor = Color.FromArgb(107, 114, 128);

                }

                this.BackColor = windowBackColor;
                // ToList takes a snapshot because disposing a child control removes it from
                // Controls, which would change the collection during enumeration; a font shared
                // with the form is skipped so the form's own font stays usable.
                foreach (Button oldButton in this.Controls.OfType<Button>().ToList())
                {
                    oldButton.Image?.Dispose();
                    if (oldButton.Font != this.Font) oldButton.Font.Dispose();
                    oldButton.Dispose();
                }
                // This also removes non-button children, so after the first rebuild the form holds
                // only the generated buttons.
                this.Controls.Clear();

                // The font file is added again on every rebuild; every button uses Families[0] of
                // the collection.
                pfa.AddFontFile(Path.Combine(appPath, "fonts", "Cairo-SemiBold.ttf"));
                // Buttons are stacked 44 pixels apart starting at 5, so the third button sits at y
                // = 5 + 88 = 93.
                int yPos = 5;
                foreach (var button in buttons)
                {
                    // The leading spaces in Text leave room for the left-aligned icon.
                    Button newButton = new RJCodeAdvance.RJControls.RJButton()

                    {
                        Text = "        "+button.MenuText,
                        Font = new Font(pfa.Families[0], 11, FontStyle.Regular),
                        ForeColor = foreColor,
                        BackColor = Color.Transparent,
                        FlatStyle = FlatStyle.Flat,
                        TabStop = false,
                        FlatAppearance = {
                            MouseOverBackColor = buttonHoveBackColor,
                          MouseDownBackColor = buttonHoveBackColor,
                            BorderSize = 0 },

                        BorderRadius = 7,
                        BorderSize = 0,
                        Location = new Point(5, yPos),
                        Size = new Size(295, 44),
                        Tag = button.MenuId,
                        Padding = new Padding(10, 0, 0, 0), // Add padding to shift the text to the right
                        Margin = new Padding(3, 3, 3, 3), // Add margin
                        TextAlign = ContentAlignment.MiddleLeft, // Align text to middle-left
                        ImageAlign = ContentAlignment.MiddleLeft, // Align image to middle-left



                    };
                    // Path.Combine never yields an empty string here, so the check below always
                    // passes; a missing or unreadable icon file is absorbed by the catch, and the
                    // button simply has no image.
                    string imagePath = Path.Combine(appPath, "Resources", button.MenuIcon);
                    if (!String.IsNullOrEmpty(imagePath))
                    {
                        try
                        {
                            newButton.Image = Image.FromFile(imagePath);
                            newButton.ImageAlign = ContentAlignment.MiddleLeft;

                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (button.MenuAction != null)
                    {
                        // Each lambda captures that iteration's item, so each button runs its own
                        // item's action.
                        newButton.Click += (sender, e) => button.MenuAction();
                    }




                    // Hovering a top-level item without children closes any open submenu, so
                    // moving from a parent item to a plain item tidies the menu.
                    if (button.SubMenuItems == null || button.SubMenuItems.Count == 0)
                    {
                        if (button.IsSubMenuItem == false)
                        {
                            newButton.MouseHover += (sender, e) =>
                            {
                                CloseAllSubMenus();
                            };
                        }

                    }
                    // A parent item opens its submenu on hover and closes it on leave, unless the
                    // cursor has moved into that submenu's screen bounds.
                    if (button.SubMenuItems != null && button.SubMenuItems.Count > 0)
                    {
                        newButton.MouseHover += (sender, e) =>
                        {
                            ShowSubMenu2(newButton, button.SubMenuItems);

                        };

                        newButton.MouseLeave += (sender, e) =>
                        {
                            if (!subMenuForms.ContainsKey(newButton) || !subMenuForms[newButton].Bounds.Contains(Cursor.Position))
                            {
                                HideSubMenu2(newButton);

                            }
                        };
                        // In light or dark mode the item icon is swapped for an arrow on the
                        // right. The old icon is disposed only after the new image has been
                        // assigned. For any other mode the icon stays as it is.
                        string imagePath2 = "";
                        if (_mode == "light")
                            imagePath2 = "arrow_light.png";
                        else if (_mode == "dark")
                            imagePath2 = "arrow_dark.png";

                        if (!String.IsNullOrEmpty(imagePath2))
                        {
                            try
                            {
                                Image iconImage = newButton.Image;
                                newButton.Image = Image.FromFile(Path.Combine(appPath, "Resources", imagePath2));
                                iconImage?.Dispose();
                                newButton.ImageAlign = ContentAlignment.MiddleRight;
                                newButton.TextImageRelation = TextImageRelation.TextBeforeImage;
                                newButton.Padding = new Padding(10, 0, 20, 0);
                            }
                            catch (Exception)
                            {
                            }
                        }




                    }
                    Controls.Add(newButton);
                    yPos += 44;
                }
                // currentSubMenu is set only by ShowSubMenu; hovering it cancels the pending close
                // and leaving it restarts the countdown.
                if (currentSubMenu != null)
                {
                    currentSubMenu.MouseHover += (sender, e) =>
                    {
                        submenuTimer.Stop();
                    };

                    currentSubMenu.MouseLeave += (sender, e) =>
                    {
                        submenuTimer.Start();
                    };
                }
            }
        }
        #region esub new menu

        /// <summary>
        /// CloseAllSubMenus runs first, so each form has at most one submenu open. Because Mode
        /// comes before Theme in the initializer, the child form is fully built before Show, and it
        /// opens at the parent button's top-right corner in screen coordinates.
        /// </summary>
        private void ShowSubMenu2(Button parentButton, List<CustomMainMenuStrip> subMenus)
        {
            CloseAllSubMenus();

            CustomizedMenuStrip subMenuForm = new CustomizedMenuStrip(subMenus)
            {
                Mode = Mode,
                Theme = Theme,
                TopMost = false,
                Location = parentButton.PointToScreen(new Point(parentButton.Width, 0))



            };

            subMenuForm.Show();
            subMenuForms.Add(parentButton, subMenuForm);

            // Entering the submenu cancels a close that was started when the cursor left the
            // parent button.
            subMenuForm.MouseEnter += (sender, e) =>
            {
                submenuTimer.Stop();
            };

            // Leaving the submenu starts the close countdown, unless the cursor went back onto its
            // parent button.
            subMenuForm.MouseLeave += (sender, e) =>
            {
                if (!parentButton.ClientRectangle.Contains(parentButton.PointToClient(Cursor.Position)))
                {
                    submenuTimer.Start();
                }
            };

            // These handlers are kept in variables so the FormClosed handler below can unsubscribe
            // them; otherwise each hover would add another handler to the button and the form.
            EventHandler parentButtonLeave = (sender, e) =>
            {
                if (!subMenuForm.Bounds.Contains(Cursor.Position))
                {
                    submenuTimer.Start();
                }
            };
            parentButton.MouseLeave += parentButtonLeave;

            EventHandler menuLeave = (sender, e) =>
            {
                if (!subMenuForm.Bounds.Contains(Cursor.Position))
                {
                    if (!parentButton.ClientRectangle.Contains(parentButton.PointToClient(Cursor.Position)))
                    {
                        submenuTimer.Start();
                    }
                }
            };
            this.MouseLeave += menuLeave;

            // The child's buttons already exist at this point because its Theme assignment built
            // them, so a click on any submenu entry also closes this parent form.
            foreach (Control control in subMenuForm.Controls)
            {
                if (control is Button)
                {
                    (control as Button).Click += SubMenuItem_Click;
                }
            }

            // Closing the submenu by any route removes its dictionary entry and detaches the leave
            // handlers, which keeps subMenuForms in step with the forms that are actually open.
            subMenuForm.FormClosed += (sender, e) =>
            {
                subMenuForms.Remove(parentButton);
                parentButton.MouseLeave -= parentButtonLeave;
                this.MouseLeave -= menuLeave;
            };
        }

        private void CloseAllSubMenus()
        {
            // A snapshot is needed because Close raises FormClosed, which removes entries from
            // subMenuForms during the loop.
            foreach (var kvp in subMenuForms.ToList())
            {
                if (kvp.Value != null && !kvp.Value.IsDisposed)
                {
                    kvp.Value.Close();
                }
                subMenuForms.Remove(kvp.Key);
            }
        }

        private void SubMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Close raises FormClosed, which already removes the entry, so the Remove that follows
        /// finds nothing and does nothing.
        /// </summary>
        private void HideSubMenu2(Button parentButton)
        {
            if (subMenuForms.ContainsKey(parentButton))
            {

                subMenuForms[parentButton].Close();
                subMenuForms.Remove(parentButton);


            }
        }
        #endregion
        /// <summary>
        /// A single timer serves both submenu paths; its Tick closes whatever the cursor is no
        /// longer over.
        /// </summary>
        private Timer submenuTimer;

        /// <summary>
        /// The position is clamped to the screen's working area, assuming a width of 200 and 44
        /// pixels per item. For example, with Right = 1920 and X = 1800 the submenu moves to X =
        /// 1720.
        /// </summary>
        private void ShowSubMenu(Button parentButton, List<CustomMainMenuStrip> subMenus)
        {
            Point buttonLocation = parentButton.PointToScreen(new Point(parentButton.Width, 0));
            Rectangle screenBounds = Screen.FromControl(this).WorkingArea;

            int subMenuX = buttonLocation.X;
            int subMenuY = buttonLocation.Y;

            if (subMenuX + 200 > screenBounds.Right)
            {
                subMenuX = screenBounds.Right - 200;
            }

            if (subMenuY + (subMenus.Count * 44) > screenBounds.Bottom)
            {
                subMenuY = screenBounds.Bottom - (subMenus.Count * 44);
            }

            // Create the submenu
            CustomizedMenuStrip subMenuForm = new CustomizedMenuStrip(subMenus)
            {
                Mode = Mode,
                Theme = Theme,
                TopMost = true,
                Location = new Point(subMenuX, subMenuY),
                FormBorderStyle = FormBorderStyle.None,
                ShowInTaskbar = false,
                BackColor = windowBackColor
            };

            // Event handlers
            currentSubMenu = subMenuForm;
            // Hovering or moving over the submenu resets the interval to 750 ms and leaves the
            // timer stopped.
            subMenuForm.MouseHover += (sender, e) =>
            {
                submenuTimer.Interval = 750; // 750 milliseconds = 0.75 seconds
                submenuTimer.Start();
                submenuTimer.Stop();
            };
            subMenuForm.MouseMove += (sender, e) =>
            {
                submenuTimer.Interval = 750;
                submenuTimer.Start();
                submenuTimer.Stop();
            };
            subMenuForm.MouseLeave += (sender, e) =>
            {
                submenuTimer.Start();
            };

            // Create and add the submenu buttons
            int subMenuYPos = 0;
            foreach (var subMenuItem in subMenus)
            {
                Button subMenuButton = new RJCodeAdvance.RJControls.RJButton()
                {
                    Text = "        " + subMenuItem.MenuText,
                    Font = new Font(pfa.Families[0], 11, FontStyle.Regular),
                    ForeColor = foreColor,
                    BackColor = Color.Transparent,
                    FlatStyle = FlatStyle.Flat,
                    TabStop = false,
                    FlatAppearance = {
                MouseOverBackColor = buttonHoveBackColor,
                MouseDownBackColor = buttonHoveBackColor,
                BorderSize = 0
            },
                    BorderRadius = 7,
                    Location = new Point(5, subMenuYPos),
                    Size = new Size(190, 44),
                    Padding = new Padding(10, 0, 0, 0),
                    Margin = new Padding(3, 3, 3, 3),
                    TextAlign = ContentAlignment.MiddleLeft,
                    ImageAlign = ContentAlignment.MiddleLeft
                };

                if (!String.IsNullOrEmpty(subMenuItem.MenuIcon))
                {
                    try
                    {
                        subMenuButton.Image = Image.FromFile(Path.Combine(appPath, "Resources", subMenuItem.MenuIcon));
                        subMenuButton.ImageAlign = ContentAlignment.MiddleLeft;

                    }
                    catch
                    {

                    }
                }

                // Running an entry's action also closes the submenu through HideSubMenu.
                if (subMenuItem.MenuAction != null)
                {
                    subMenuButton.Click += (sender, e) =>
                    {
                        subMenuItem.MenuAction();
                        HideSubMenu();
                    };
                }


                subMenuForm.Controls.Add(subMenuButton);
                subMenuYPos += 44;
            }

            // Show the submenu
            subMenuForm.Show();


        }

        /// <summary>
        /// The timer is stopped before the close so a pending tick cannot act on the form. Nulling
        /// currentSubMenu makes later calls and the timer tick skip it.
        /// </summary>
        private void HideSubMenu()
        {
            if (currentSubMenu != null && !currentSubMenu.IsDisposed)
            {
                submenuTimer.Stop();
                currentSubMenu.Close();
                currentSubMenu.Dispose();
                currentSubMenu = null;

            }
        }


        /// <summary>
        /// Base directory of the app; the fonts and Resources subfolders are resolved from here.
        /// </summary>
        private String appPath = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, @""));

        /// <summary>
        /// Native call used by EnableBlur to apply the accent policy to this window's handle.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int SetWindowCompositionAttribute(IntPtr hwnd,
          ref WindowCompositionAttributeData data);
        private Timer fadeTimer;
        private String _mode;
        private String _theme;
        /// <summary>
        /// Stored as uint; BlurOpacity truncates the assigned double, so 2.9 becomes 2.
        /// </summary>
        private uint _blurOpacity;
        private Color windowBackColor;
        private Color foreColor;
        private Color buttonHoveBackColor;
        private Form currentSubMenu = null;
        uint _blurBackgroundColor = 0x990000;
        private readonly PrivateFontCollection pfa = new PrivateFontCollection();
        /// <summary>
        /// Maps each parent button to the submenu form it currently has open; entries are removed
        /// when that form closes.
        /// </summary>
        private Dictionary<Button, Form> subMenuForms = new Dictionary<Button, Form>();
        List<CustomMainMenuStrip> buttons;
        /// <summary>
        /// The constructor stores the items but does not build their buttons; that happens only
        /// when Theme is assigned, so until then the form shows the layout from
        /// InitializeComponent.
        /// </summary>
        public CustomizedMenuStrip(List<CustomMainMenuStrip> buttons)
        {
            InitializeComponent();
            this.buttons = buttons;


            FormBorderStyle = FormBorderStyle.None;
            Opacity = 1;


            submenuTimer = new Timer()
            {
                Interval = 750 // 750 milliseconds = 0.75 seconds
            };
            // On each tick, currentSubMenu is closed, then every tracked submenu is closed if the
            // cursor is over neither that form nor its parent button. The timer then stops, so it
            // acts once per Start.
            submenuTimer.Tick += (sender, e) =>
            {
                HideSubMenu();
                foreach (var kvp in subMenuForms.ToList())
                {
                    if (!kvp.Value.Bounds.Contains(Cursor.Position) && !kvp.Key.ClientRectangle.Contains(kvp.Key.PointToClient(Cursor.Position)))
                    {
                        HideSubMenu2(kvp.Key);
                    }
                }
                submenuTimer.Stop();

            };
        }
        public void closeMenu()
        {
            Close();
        }
        #region methods
        /// <summary>
        /// Fills the whole client area with a two-color linear gradient at 75 degrees.
        /// </summary>
        private void set_background(Object sender, PaintEventArgs e)
        {
            Graphics graph = e.Graphics;
            Rectangle ImageSize = new Rectangle(0, 0, Width, Height);
            Brush gradient = new System.Drawing.Drawing2D.LinearGradientBrush(ImageSize, Color.FromArgb(255, 73, 130), Color.FromArgb(255, 155, 155), 75f);
            graph.FillRectangle(gradient, ImageSize);
        }
        /// <summary>
        /// Turns the fade timer off once Opacity reaches 0.99; a disposed form returns early.
        /// </summary>
        private void fadeTimer_Tick(Object sender, EventArgs e)
        {
            if (this.IsDisposed)
            {
                return;
            }
            if (this.Opacity >= 0.99)
            {
                fadeTimer.Enabled = false;

            }
        }
        /// <summary>
        /// Adds the regular-weight font and then runs the window animation through the WinAPI
        /// helper when the form first loads.
        /// </summary>
        private void frmCustomToolTipDlg_Load(Object sender, EventArgs e)
        {
            pfa.AddFontFile(Path.Combine(appPath, "fonts", "Cairo-Regular.ttf"));

            Stop_Automatic_Windows_Update.WinAPI.AnimateWindow(this.Handle, 93, 0x00000004);//For animation

        }

        /// <summary>
        /// The setter applies the blur at once, which uses the window Handle; the getter returns
        /// the truncated stored value.
        /// </summary>
        public double BlurOpacity
        {
            get { return _blurOpacity; }
            set { _blurOpacity = (uint)value; EnableBlur(); }
        }


        #endregion
        /// <summary>
        /// Each of these caption and button handlers closes the form.
        /// </summary>
        private void labelCaption_Click(object sender, EventArgs e)
        {

            this.Close();
        }
        private void labelCaption_MouseHover(object sender, EventArgs e)
        {

            this.Close();

        }
        private void labelCaption_MouseLeave(object sender, EventArgs e)
        {
            this.Close();

        }
        private void rjButton_How_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void CustomToolTipDialog_Resize(object sender, EventArgs e)
        {

        }

        private void rjButton_About_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void rjButton_Link_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void CustomToolTipDialog_Paint(object sender, PaintEventArgs e)
        {

        }
        /// <summary>
        /// base.OnPaint is not called, so Paint handlers such as CustomToolTipDialog_Paint are not
        /// raised and no custom painting happens.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer container if there is one, then lets the base Form release the
        /// window and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the form is borderless, kept off the taskbar and placed manually, so a
        /// Location set by the caller is used. AutoSize lets it grow to fit the buttons built
        /// later.
        /// </summary>
        private void InitializeComponent()
        {
            rjButton_Link = new RJCodeAdvance.RJControls.RJButton();
            rjButton_About = new RJCodeAdvance.RJControls.RJButton();
            rjButton_How = new RJCodeAdvance.RJControls.RJButton();
            RJCodeAdvance.RJControls.RJButton rjButtonLimitedAccess = new RJCodeAdvance.RJControls.RJButton();
            RJCodeAdvance.RJControls.RJButton rjButtonDriverOutDate = new RJCodeAdvance.RJControls.RJButton();
            this.SuspendLayout();
            // 
            // CustomizedMenuStrip
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(306, 90);
            this.ControlBox = false;
            this.Controls.Add(this.rjButton_Link);
            this.Controls.Add(this.rjButton_About);
            this.Controls.Add(this.rjButton_How);
            this.Controls.Add(rjButtonLimitedAccess);
            this.Controls.Add(rjButtonDriverOutDate);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomizedMenuStrip";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "CustomizedMenuStrip";
            this.Load += new System.EventHandler(this.frmCustomToolTipDlg_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CustomToolTipDialog_Paint);
            this.Resize += new System.EventHandler(this.CustomToolTipDialog_Resize);
            this.ResumeLayout(false);

        }

        private RJCodeAdvance.RJControls.RJButton rjButton_Link;
        private RJCodeAdvance.RJControls.RJButton rjButton_About;
        private RJCodeAdvance.RJControls.RJButton rjButton_How;
        private System.ComponentModel.IContainer components;
    }
}
