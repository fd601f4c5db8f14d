using System;
using System.Windows.Media;

namespace nNorlerexGrid
{
    /// <summary>
    /// attribute for a norlerex specific property to pass the required and
    /// the default color to the proper DisplayWidget
    /// </summary>
    public class ParameterColorAttribute : Attribute
    {
        public Color _color;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Typ">
        /// the ParameterTyp to determine the required color
        /// </param>
        public ParameterColorAttribute(ParameterTyp Typ)
        {
            // Each parameter kind gets a fixed background colour; any unlisted kind, including new
            // enum members, falls to the default.
            switch (Typ)
            {
                case ParameterTyp.VorgabeParameter:
                    this._color = Color.FromArgb(255, 255, 245, 170);
                    break;
                case ParameterTyp.Ueberwachungsparameter:
                    // Alpha 79 makes this colour partly transparent, unlike the opaque Vorgabe and
                    // Ziel colours.
                    this._color = Color.FromArgb(79, 148, 118, 171);
                    break;
                case ParameterTyp.Zielparameter:
                    this._color = Color.FromArgb(255, 190, 229, 153);
                    break;
                default:
                    // Alpha 90, also translucent over the cell background.
                    this._color = Color.FromArgb(90, 171, 213, 255);
                    break;
            }
        }
    }
}
