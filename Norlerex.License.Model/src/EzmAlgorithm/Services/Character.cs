/*
 * Maps a digit to its character for radices 2 to 36, throwing ArgumentOutOfRangeException for a
 * radix or digit out of range. Digits 0–9 give '0'–'9' and 10 upward give lower-case letters, so
 * 15 in radix 16 is 'f'.
 */
using System;

namespace Norlerex.License.Model.EzmAlgorithm.Services
{
    public static class Character
    {
        private const int MinRadix = 2;

        private const int MaxRadix = 36;

        public static char ForDigit(int digit, int radix)
        {
            if (radix < MinRadix || radix > MaxRadix)
            {
                throw new ArgumentOutOfRangeException(nameof(radix));
            }

            if (digit < 0 || digit >= radix)
            {
                throw new ArgumentOutOfRangeException(nameof(digit));
            }

            if (digit < 10)
            {
                return (char)(digit + '0');
            }

            return (char)(digit - 10 + 'a');
        }
    }
}
