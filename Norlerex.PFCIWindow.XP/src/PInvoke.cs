/*
 * Declares window-style functions imported from coredll.dll. HideFromTaskbar ignores a zero
 * handle; otherwise it reads the window's extended style, ORs in 0x04000000 and writes it back.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.ADS.PFCI
{
    internal sealed class PInvoke
    {
        private const int EXSTYLE = -20;
        private const int WS_EX_NOANIMATION = 0x04000000;

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern void SetWindowLong(IntPtr hWnd, int GetWindowLongParam, UInt32 nValue);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern UInt32 GetWindowLong(IntPtr hWnd, int nItem);

        [DllImport("coredll.dll")]
        private static extern IntPtr GetCapture();

        public static void HideFromTaskbar(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero)
                return;
            // A read-modify-write keeps the window's existing extended style bits and only adds
            // this one.
            UInt32 ws = GetWindowLong(hwnd, EXSTYLE);
            ws |= WS_EX_NOANIMATION;
            SetWindowLong(hwnd, EXSTYLE, ws);
        }
    }
}
