/*
 * Gives a WinForms button a flat, borderless look built from one accent color. When the handle is
 * created, it sets the flat style, a background 10% darker than the accent for hover and press,
 * and the colors for the enabled or disabled state. Later changes to Enabled reapply only the fore
 * and back colors. Subclasses set the accent in their constructors, which run before any handle
 * exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norlerex.DCON.Server.Controls
{
    public class StyledButtonNeutral : Button
    {
        /// <summary>
        /// Hover and press colors are derived from this value only in CreateHandle, so changing it
        /// after the handle exists does not update them.
        /// </summary>
        protected Color AccentColor = Color.FromArgb(255, 91, 91, 91);

        protected override void CreateHandle()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            FlatAppearance.BorderColor = AccentColor;
            FlatAppearance.MouseDownBackColor = DarkenColor(AccentColor, 10);
            FlatAppearance.MouseOverBackColor = DarkenColor(AccentColor, 10);
            // Runs before base.CreateHandle, so the colors are already set when the native window
            // is created.
            SetEnabledAppearance();
            base.CreateHandle();
        }

        protected void SetEnabledAppearance()
        {
            // A disabled button gets fixed black-on-light-gray colors, whatever the accent is.
            if (!Enabled)
            {
                ForeColor = Color.Black;
                BackColor = Color.LightGray;
            }
            else
            {
                ForeColor = Color.White;
                BackColor = AccentColor;
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            SetEnabledAppearance();
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Each channel is reduced by the given percent of itself, truncated toward zero, and alpha
        /// is kept. For example, at 10 percent the neutral accent's channel value of 91 becomes 91
        /// - (int)9.1 = 82.
        /// </summary>
        private static Color DarkenColor(Color colorIn, int percent)
        {
            if (percent < 0 || percent > 100)
            {
                throw new ArgumentOutOfRangeException("percent");
            }

            var a = colorIn.A;
            var r = colorIn.R - (int)((colorIn.R / 100f) * percent);
            var g = colorIn.G - (int)((colorIn.G / 100f) * percent);
            var b = colorIn.B - (int)((colorIn.B / 100f) * percent);

            return Color.FromArgb(a, r, g, b);
        }

        private Color LightenColor(Color colorIn, int percent)
        {
            if (percent < 0 || percent > 100)
            {
                throw new ArgumentOutOfRangeException("percent");
            }

            var a = colorIn.A;
            var r = colorIn.R + (int)(((255 - colorIn.R) / 100f) * percent);
            var g = colorIn.G + (int)(((255 - colorIn.G) / 100f) * percent);
            var b = colorIn.B + (int)(((255 - colorIn.B) / 100f) * percent);

            return Color.FromArgb(a, r, g, b);
        }
    }
}
