#region using

using System;
using nNorlerexGrid;

#endregion

namespace nNorlerexGrid
{
    /// <summary>
    /// Tags a grid value with its length unit; getUnit returns the stored unit boxed as dynamic.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("LengthUnitEx: Unit={unit}")]
    public class LengthUnitEx : Attribute, UnitEx, iLengthUnitEx
    {
        private Lengthes unit;

        public LengthUnitEx(Lengthes Base)
        {
            unit = Base;
        }

        public dynamic getUnit()
        {
            return unit;
        }
    }
}
