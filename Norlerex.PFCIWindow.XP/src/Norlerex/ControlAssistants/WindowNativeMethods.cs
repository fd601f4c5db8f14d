using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Norlerex.ControlAssistants
{
    /// <summary>Window placement of the PFCi dialogs.</summary>
    public static class WindowNativeMethods
    {
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        private const uint SWP_NOACTIVATE = 0x0010;
        private const uint SWP_SHOWWINDOW = 0x0040;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);

        /// <summary>Places the window at location with size above all others, without activating it.</summary>
        public static void MakeFormTopMostInactive(IntPtr handle, Point location, Size size)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SetWindowPos(handle, HWND_TOPMOST, location.X, location.Y, size.Width, size.Height, SWP_NOACTIVATE | SWP_SHOWWINDOW);
            }
            else if (Control.FromHandle(handle) is Form form)
            {
                // Elsewhere (Mono) user32 calls do nothing: the form is placed through WinForms,
                // and TopMost does not activate it.
                form.Bounds = new Rectangle(location, size);
                form.TopMost = true;
            }
        }
    }
}
