/*
 * Reads form or route values whose keys are built as "{prefix}.{key}" and converts the first value
 * found to a string, double, int or bool using invariant culture. Before parsing, the double
 * reader normalises the text so that both comma and dot work as the decimal separator.
 */
using System;
using System.Globalization;

using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Norlerex.Mvc.Core.Extensions.ModelBinding
{
    public static class ValueProviderExtensions
    {
        public static string GetPrefixedStringValue(this IValueProvider bindingContextValueProvider, string? guid,
            string key)
        {
            // With a null prefix, string.Format renders the null as empty, so the key becomes
            // ".key".
            return bindingContextValueProvider.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", guid, key)).FirstValue;
        }

        public static double GetPrefixedDoubleValue(this IValueProvider bindingContextValueProvider,
            string? guid, string key)
        {
            string value = bindingContextValueProvider.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", guid, key))
                .FirstValue!;
            string formattedValue = FormatStringToNumberString(value);

            return Convert.ToDouble(formattedValue, CultureInfo.InvariantCulture);
        }

        public static int GetPrefixedIntValue(this IValueProvider bindingContextValueProvider,
            string? guid, string key)
        {
            // Convert.ToInt32 returns 0 for a null string and throws FormatException for
            // non-numeric text.
            return Convert.ToInt32(bindingContextValueProvider.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", guid, key))
                .FirstValue, CultureInfo.InvariantCulture);
        }

        public static bool GetPrefixedBoolValue(this IValueProvider bindingContextValueProvider,
            string? guid, string key)
        {
            // Convert.ToBoolean returns false for a null string and accepts only "True" or
            // "False", ignoring case.
            return Convert.ToBoolean(bindingContextValueProvider.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", guid, key))
                .FirstValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Turns every comma into a dot, then keeps only the last dot as the decimal point and
        /// strips the others as group separators. For example, "1.234,56" becomes "1.234.56" and
        /// then "1234.56". A dot at index 0 or no dot at all leaves the text as it is.
        /// </summary>
        private static string FormatStringToNumberString(string source)
        {
            string formattedValue = source.Replace(",", ".");
            int index = formattedValue.LastIndexOf(".", StringComparison.InvariantCulture);

            if (index > 0)
            {
                formattedValue = formattedValue.Substring(0, index).Replace(".", "") + formattedValue.Substring(index);
            }

            return formattedValue;
        }
    }
}
