/*
 * Puts the system shield icon on a Button through a native button message, or on a CheckBox as a
 * bitmap image placed before the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norlerex.Common
{
    public static class Extensions
    {
        #region BCM
        internal const int BCM_FIRST = 0x1600;  // Button control messages
        internal const int BCM_SETSHIELD = BCM_FIRST + 0xC;
        #endregion
        public static void SetShieldIcon(this Button but)
        {
            // The native button draws the shield only when WinForms leaves drawing to the system,
            // which is why FlatStyle.System is set before the message is sent.
            but.FlatStyle = FlatStyle.System;
            NativeMethods.SendMessage(but.Handle, BCM_SETSHIELD, IntPtr.Zero, new IntPtr(1));
        }

        public static void SetShieldIcon(this CheckBox cb,
            Boolean defaultSize = true, System.Drawing.Size size = new System.Drawing.Size())
        {
            cb.TextImageRelation = TextImageRelation.ImageBeforeText;
            if (defaultSize)
            {
                cb.Image = SystemIcons.Shield.ToBitmap();
            }
            else
            {
                System.Drawing.Image bitmap = SystemIcons.Shield.ToBitmap();
                // With defaultSize false the icon bitmap is rescaled to size. size must then be
                // given, since its default of 0 by 0 is not a valid bitmap size.
                cb.Image = new System.Drawing.Bitmap(bitmap, size);
            }
        }
    }
}
