/*
 * Tests whether two doubles or two floats differ by less than a tolerance, with nested classes of
 * constant tolerances from 0.1 down to 0.0000001.
 */
using System;
namespace Norlerex.Common
{
    public static class PrecicionExtensions
    {
        /// <summary>
        /// The number in each constant's name is its count of decimal places, so _3 is 0.001.
        /// </summary>
        public class DoublePrecisions
        {
            public const Double _1 = 0.1;
            public const Double _2 = 0.01;
            public const Double _3 = 0.001;
            public const Double _4 = 0.0001;
            public const Double _5 = 0.00001;
            public const Double _6 = 0.000001;
            public const Double _7 = 0.0000001;
        }

        public class FloatPrecisions
        {
            public const float _1 = 0.1f;
            public const float _2 = 0.01f;
            public const float _3 = 0.001f;
            public const float _4 = 0.0001f;
            public const float _5 = 0.00001f;
            public const float _6 = 0.000001f;
            public const float _7 = 0.0000001f;
        }

        public static bool NearlyEquals(this double left, double right, double precision = DoublePrecisions._3)
        {
            // The comparison is strict. With the default 0.001, 1.0 and 1.0005 count as nearly
            // equal, while a difference equal to the precision does not. NaN on either side always
            // gives false.
            return Math.Abs(left - right) < precision;
        }
        public static bool NearlyEquals(this float left, float right, float precision = FloatPrecisions._3)
        {
            return Math.Abs(left - right) < precision;
        }
    }
}
