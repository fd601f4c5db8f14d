/*
 * Orders strings so that those which parse as integers once square brackets are removed come
 * first, in numeric order. All other strings follow in case-insensitive, culture-invariant order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Norlerex.Domain.OpcUa.Client.OpcUaClientService.Model
{
    public class NumericStringComparer : IComparer<string>
    {
        const int LeftGreaterThanRight = 1;

        const int RightGreaterThanLeft = -1;

        public static bool IsNumeric(string value,
            out int number)
        {
            // Brackets are removed anywhere in the string, so both "[10]" and "10" parse as 10.
            string withoutSquareBracket =
                value.Replace("[", string.Empty)
                    .Replace("]", string.Empty);

            return int.TryParse(withoutSquareBracket,
                out number);
        }

        public int Compare(string x, string y)
        {
            int xValue;
            bool xIsNumeric = IsNumeric(x, out xValue);

            int yValue;
            bool yIsNumeric = IsNumeric(y, out yValue);

            // For example, "[2]" against "[10]" compares 2 with 10 and gives -1, whereas a text
            // comparison would put "[10]" first.
            if (xIsNumeric && yIsNumeric)
            {
                return xValue.CompareTo(yValue);
            }
            else if (xIsNumeric)
            {
                return RightGreaterThanLeft;
            }
            else if (yIsNumeric)
            {
                return LeftGreaterThanRight;
            }

            return string.Compare(x, y, true,
                CultureInfo.InvariantCulture);
        }
    }
}
