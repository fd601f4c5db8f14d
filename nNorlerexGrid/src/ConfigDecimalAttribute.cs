/*
 * Formats values for display as an attribute, taking the number of decimal places from a named
 * configuration entry. Doubles and floats get fixed-point output in the application's culture or a
 * given culture; other values use their own ToString.
 */
using nConfigManager;
using System;
using System.Globalization;
using System.Windows.Forms;

namespace nNorlerexGrid
{
    public class ConfigDecimalAttribute : Attribute, iDecimalAttribute
    {
        ConfigData<DecimalConfiguration> DecimalKonfig;

        public ConfigDecimalAttribute(string ConfigName)
        {
            DecimalKonfig = new ConfigData<DecimalConfiguration>(ConfigName);
        }
        public string getDisplayString(object value) {
            if (value is double || value is float) {
                // The format string is built per call, so with nachkomma 2 it becomes "{0:F2}" and
                // 3.14159 shows as "3.14", or "3,14" under a German culture.
                return string.Format(Application.CurrentCulture, "{0:F" + DecimalKonfig.Instance.nachkomma.ToString() + "}", value);
            }
            // Decimal and integer values pass through unrounded.
            return value.ToString();
        }
        public string getDisplayString(object value, CultureInfo culture) {
            if (value is double || value is float) {
                return string.Format(culture, "{0:F" + DecimalKonfig.Instance.nachkomma.ToString() + "}", value);
            }
            return value.ToString();          
        }
    }
    public class DecimalConfiguration {
        public int nachkomma;
        public DecimalConfiguration() { }
    }
}
