using System.Windows.Forms;

namespace Norlerex.DCON.Server.Gui
{
    /// <summary>Message box that belongs to the given window.</summary>
    internal static class MessageBoxEx
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) =>
            MessageBox.Show(owner, text, caption, buttons, icon);
    }
}
