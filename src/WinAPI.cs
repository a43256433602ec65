/*
 * Win32 interop declarations: AnimateWindow for animated showing and hiding, and the accent policy
 * types passed to SetWindowCompositionAttribute for a blur behind windows. DropShadow turns on
 * non-client rendering for a form, then extends the window frame into the client area by the same
 * margin on all four sides, so the desktop window manager draws a shadow around a borderless form.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Stop_Automatic_Windows_Update
{
    public static class WinAPI
    {
        // AnimateWindow flags: 0x4 = slide down, 0x10 = from the centre, 0x80000 = blend
        [DllImport("user32.dll")]
        public static extern bool AnimateWindow(IntPtr hWnd, int time, int flags);
    }

    // SetWindowCompositionAttribute: the blur behind the menu strip and the alerts
    internal enum AccentState
    {
        ACCENT_DISABLED = 0,
        ACCENT_ENABLE_GRADIENT = 1,
        ACCENT_ENABLE_TRANSPARENTGRADIENT = 2,
        ACCENT_ENABLE_BLURBEHIND = 3,
        ACCENT_ENABLE_ACRYLICBLURBEHIND = 4,
        ACCENT_INVALID_STATE = 5
    }

    /// <summary>
    /// Sequential layout keeps the field order the native structure expects; the four 4-byte fields
    /// make it 16 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct AccentPolicy
    {
        public AccentState AccentState;
        public int AccentFlags;
        public uint GradientColor;
        public int AnimationId;
    }

    internal enum WindowCompositionAttribute
    {
        WCA_ACCENT_POLICY = 19
    }

    /// <summary>
    /// Sequential layout keeps the field order for the native call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WindowCompositionAttributeData
    {
        public WindowCompositionAttribute Attribute;
        public IntPtr Data;
        public int SizeOfData;
    }
}

namespace Stop_Automatic_Windows_Update.Core
{
    // Shadow of the borderless forms, drawn by the desktop window manager
    public class DropShadow
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct MARGINS
        {
            public int leftWidth, rightWidth, topHeight, bottomHeight;
        }

        [DllImport("dwmapi.dll")]
        private static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS pMarInset);

        [DllImport("dwmapi.dll")]
        private static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

        /// <summary>
        /// Reading form.Handle creates the window handle if it does not exist yet. A size of 0
        /// extends no frame into the client area.
        /// </summary>
        public void ApplyShadows(Form form, int size)
        {
            int policy = 2; // DWMWA_NCRENDERING_POLICY = DWMNCRP_ENABLED
            DwmSetWindowAttribute(form.Handle, 2, ref policy, 4);
            MARGINS margins = new MARGINS { leftWidth = size, rightWidth = size, topHeight = size, bottomHeight = size };
            DwmExtendFrameIntoClientArea(form.Handle, ref margins);
        }
    }
}
