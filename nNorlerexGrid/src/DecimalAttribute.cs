using System;
using System.Windows.Forms;

namespace nNorlerexGrid
{
    /// <summary>
    /// attribute to descripe all number formats that are supposed to be in general readals
    /// </summary>
    public class DecimalAttribute : Attribute, iDecimalAttribute
    {
        /// <summary>
        /// Number of decimal places, used directly in the F format specifier; a negative value
        /// makes the format invalid.
        /// </summary>
        public int _nachkomma;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Nachkommastellen">
        /// the amount of decimal places
        /// </param>
        public DecimalAttribute(int Nachkommastellen)
        {
            _nachkomma = Nachkommastellen;
        }

        /// <summary>
        /// method to convert the object to an string (for displayreasons)
        /// </summary>
        /// <param name="value">
        /// the value that should be converted
        /// </param>
        /// <returns>
        /// the converted string of the value
        /// </returns>
        public string getDisplayString(object value)
        {
            // Uses the application culture, e.g. 3 places with 1.5 gives "1.500" or "1,500"
            // depending on it; a non-numeric value is formatted without the F specifier applied.
            return string.Format(Application.CurrentCulture, "{0:F" + this._nachkomma.ToString() + "}", value);
        }

        /// <summary>
        /// method to convert the object to an string (for displayreasons)
        /// in this variat is also an transfered culture
        /// </summary>
        /// <param name="value">
        /// the value that should be converted
        /// </param>
        /// <param name="culture">
        /// the culture for the right decimalpoints
        /// </param>
        /// <returns>
        /// the converted string of the value
        /// </returns>
        public string getDisplayString(object value, System.Globalization.CultureInfo culture)
        {
            // Exact type check: only double and float get fixed decimals; decimal, int and boxed
            // other numbers fall through to ToString without the culture. A null value throws
            // here.
            if (value.GetType() == typeof(double))
                return string.Format(culture, "{0:F" + this._nachkomma.ToString() + "}", value);
            if (value.GetType() == typeof(float))
                return string.Format(culture, "{0:F" + this._nachkomma.ToString() + "}", value);
            return value.ToString();
        }
    }
}
