#region using

using System;
using nNorlerexGrid;

#endregion

namespace nNorlerexGrid
{
    /// <summary>
    /// Tags a grid value with its current unit; getUnit returns the stored unit boxed as dynamic.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("CurrentEx: Unit={unit}")]
    public class CurrentEx : Attribute, UnitEx, iCurrentEx
    {
        private Current unit;

        public CurrentEx(Current Base)
        {
            unit = Base;
        }

        public dynamic getUnit()
        {
            return unit;
        }
    }
}
