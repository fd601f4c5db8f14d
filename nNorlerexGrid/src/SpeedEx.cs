/*
 * Tags a value with its speed unit as an attribute; getUnit returns the stored Speed value typed
 * as dynamic.
 */
#region using

using System;
using nNorlerexGrid;

#endregion

namespace nNorlerexGrid
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("SpeedEx: Unit={unit}")]
    public class SpeedEx : Attribute, UnitEx, iSpeedEx
    {
        private Speed unit;

        public SpeedEx(Speed Base)
        {
            unit = Base;
        }

        public dynamic getUnit()
        {
            return unit;
        }
    }
}
