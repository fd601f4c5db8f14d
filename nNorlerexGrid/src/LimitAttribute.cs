/*
 * Attribute holding a numeric range given at construction; validate reports whether a value lies
 * above, below or inside it.
 */
using System;

namespace nNorlerexGrid
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event)]
    public class LimitAttribute : Attribute
    {
        private readonly double _min;
        private readonly double _max;

        public double Max
        {
            get { return _max; }
        }

        public double Min
        {
            get { return _min; }
        }

        public LimitAttribute(double min, double max)
        {
            _min = min;
            _max = max;
        }

        /// <summary>
        /// Compares through dynamic dispatch, checking Max before Min: range 0..10 gives 1 for 12,
        /// -1 for -3, and 0 for 10 or 0.
        /// </summary>
        public int validate(dynamic value)
        {
            if (value > _max)
                return 1;

            if (value < _min)
                return -1;

            return 0;
        }

    }
}
