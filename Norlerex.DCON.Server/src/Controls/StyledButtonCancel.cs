/*
 * Sets a different accent color, which the base class applies when the button's handle is created.
 */
namespace Norlerex.DCON.Server.Controls
{
    public class StyledButtonCancel : StyledButtonNeutral
    {
        public StyledButtonCancel()
        {
            AccentColor = System.Drawing.Color.FromArgb(255, 240, 62, 62);
        }
    }
}
