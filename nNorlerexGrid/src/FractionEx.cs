#region using

using System;
using nNorlerexGrid;

#endregion

namespace nNorlerexGrid
{
    /// <summary>
    /// Tags a grid value with its fraction unit; getUnit returns the stored unit boxed as dynamic.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("FractionEx: Unit={unit}")]
    public class FractionEx : Attribute, UnitEx, iFractionEx
    {
        private Fraction unit;

        public FractionEx(Fraction Base)
        {
            unit = Base;
        }

        public dynamic getUnit()
        {
            return unit;
        }
    }
}
