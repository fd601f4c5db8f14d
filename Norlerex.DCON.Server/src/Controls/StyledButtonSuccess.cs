/*
 * Sets a different accent color, which the base class applies when the button's handle is created.
 */
namespace Norlerex.DCON.Server.Controls
{
    public class StyledButtonSuccess : StyledButtonNeutral
    {
        public StyledButtonSuccess()
        {
            AccentColor = System.Drawing.Color.FromArgb(255, 50, 153, 44);
        }
    }
}
