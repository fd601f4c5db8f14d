/*
 * Tags a value with its time unit as an attribute; getUnit returns the stored Times value typed as
 * dynamic.
 */
#region using

using System;
using nNorlerexGrid;

#endregion

namespace nNorlerexGrid
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("TimeEx: Unit={unit}")]
    public class TimeEx : Attribute, UnitEx, iTimeEx
    {
        private Times unit;

        public TimeEx(Times Base)
        {
            unit = Base;
        }

        public dynamic getUnit()
        {
            return unit;
        }
    }
}
