using System.Drawing;
using System.Windows.Forms;

namespace Norlerex.DCON.Server.Gui
{
    /// <summary>
    /// Dims the owner window with a half-transparent black form while a dialog of it is open.
    /// </summary>
    internal static class MaskedDialog
    {
        public static DialogResult Show(Form owner, Form dialog, bool modal)
        {
            var mask = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                BackColor = Color.Black,
                Opacity = 0.5,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.Manual,
                Bounds = owner.Bounds,
            };
            mask.Show(owner);
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.FormClosed += (s, e) => mask.Close();
            dialog.VisibleChanged += (s, e) =>
            {
                if (!dialog.Visible) mask.Close();
            };
            if (modal)
            {
                return dialog.ShowDialog(mask);
            }

            dialog.Show(mask);
            return DialogResult.None;
        }
    }
}
