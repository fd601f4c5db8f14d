/*
 * Reads window titles through user32: the caption of the foreground window and of the window that
 * currently has the clipboard open. Both methods follow the same steps: get a handle, size a
 * buffer from the title length, copy the title, and return an empty string when nothing is copied
 * or when the user32 calls are not available.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Norlerex.DCON.Server.Infrastructure
{
    public static class WindowHelper
    {
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern bool SetWindowText(IntPtr hWnd, string text);
        
        /// <summary>
        /// Public so that callers can release the clipboard directly.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr CloseClipboard();

        [DllImport("user32.dll")]
        static extern IntPtr GetOpenClipboardWindow();


        public static string GetCaptionOfActiveWindow()
        {
            var strTitle = string.Empty;
            try
            {
                var handle = GetForegroundWindow();
                // Obtain the length of the text   
                var intLength = GetWindowTextLength(handle) + 1;
                // One extra character leaves room for the terminating null that GetWindowText
                // counts in its size; a 6-character title needs a buffer of 7.
                var stringBuilder = new StringBuilder(intLength);
                // GetWindowText returns the number of characters copied, which is 0 when the
                // window has no title or the handle is invalid, so the result stays empty.
                if (GetWindowText(handle, stringBuilder, intLength) > 0)
                {
                    strTitle = stringBuilder.ToString();
                }
            }
            catch (Exception e) when (e is EntryPointNotFoundException || e is DllNotFoundException)
            {
                // Mono has no user32 window calls: no caption.
            }
            return strTitle;
        }

        public static string GetOpenClipboardWindowText()
        {
            var strTitle = string.Empty;
            try
            {
                // The handle is zero when no window has the clipboard open, and the title then
                // comes back empty.
                var handle = GetOpenClipboardWindow();
                // Obtain the length of the text   
                var intLength = GetWindowTextLength(handle) + 1;
                var stringBuilder = new StringBuilder(intLength);
                if (GetWindowText(handle, stringBuilder, intLength) > 0)
                {
                    strTitle = stringBuilder.ToString();
                }
            }
            catch (Exception e) when (e is EntryPointNotFoundException || e is DllNotFoundException)
            {
                // Mono has no user32 window calls: no caption.
            }
            return strTitle;
        }
    }
}
