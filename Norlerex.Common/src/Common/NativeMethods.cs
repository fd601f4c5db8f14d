using System;
using System.Runtime.InteropServices;

namespace Norlerex.Common
{
    public static class NativeMethods
    {
        public enum OBJID : uint
        {
            HSCROLL = 0xFFFFFFFA,
            VSCROLL = 0xFFFFFFFB,
            CLIENT = 0xFFFFFFFC
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SCROLLBARINFO
        {
            public int cbSize;
            public int rcLeft, rcTop, rcRight, rcBottom;
            public int dxyLineButton;
            public int xyThumbTop;
            public int xyThumbBottom;
            public int reserved;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public int[] rgstate;
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool GetScrollBarInfo(IntPtr hwnd, OBJID idObject, ref SCROLLBARINFO psbi);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
