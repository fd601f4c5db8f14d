/*
 * Converts between integers 0 to 31 and the key alphabet '1'–'9' then 'A'–'W' by shifting each
 * value up one and reusing radix-33 digit routines, so 0 is '1', 9 is 'A' and 31 is 'W'.
 * Char32ToInt and IntToChar32 are inverses over that range.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Norlerex.License.Model.EzmAlgorithm.Services
{
    public static class Base32Num
    {
        private const int KeyDigitBase = 32;
        private const int KeyDigitShift = 1;

        public static int Char32ToInt(char num)
        {
            // '0' is read as 'O' (23), and lower case is read as upper case. Characters outside
            // the alphabet give -2 because Digit's -1 is shifted too, so 'X' gives -2.
            return Digit(((num == '0')
                        ? 'O'
                        : num).ToString(CultureInfo.InvariantCulture)
                    .ToUpper(CultureInfo.InvariantCulture)
                    .ElementAt(0),
                KeyDigitBase + KeyDigitShift) - KeyDigitShift;
        }

        public static int Digit(char value, int radix)
        {
            if (radix <= 0 || radix > 36)
            {
                return -1;
            }

            if (radix <= 10)
            {
                if (value >= '0' && value < '0' + radix)
                {
                    return value - '0';
                }

                return -1;
            }

            if (value >= '0' && value <= '9')
            {
                return value - '0';
            }

            if (value >= 'a' && value < 'a' + radix - 10)
            {
                return value - 'a' + 10;
            }

            if (value >= 'A' && value < 'A' + radix - 10)
            {
                return value - 'A' + 10;
            }

            return -1;
        }


        public static char IntToChar32(int num)
        {
            if (0 > num || KeyDigitBase <= num)
            {
                throw new ArgumentException("num");
            }

            // ForDigit yields lower-case letters, hence the uppercasing.
            return Character.ForDigit(num + KeyDigitShift, KeyDigitBase + KeyDigitShift)
                .ToString(CultureInfo.InvariantCulture)
                .ToUpper(CultureInfo.InvariantCulture)
                .ElementAt(0);
        }

        public static bool IsDigit(char dig)
        {
            // True for '1'–'9' and for the letters A–W in either case; '0' is excluded, although
            // Char32ToInt still reads it.
            return '1' <= dig && '9' >= dig || 'A' <= dig.ToString(CultureInfo.InvariantCulture)
                       .ToUpper(CultureInfo.InvariantCulture)
                       .ElementAt(0) &&
                   !('W' < dig.ToString(CultureInfo.InvariantCulture)
                       .ToUpper(CultureInfo.InvariantCulture)
                       .ElementAt(0));
        }
    }
}
