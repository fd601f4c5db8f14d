#region using

using System;
using nNorlerexGrid;

#endregion

namespace nNorlerexGrid
{
    /// <summary>
    /// Tags a grid value with its rotation speed unit; getUnit returns the stored unit boxed as
    /// dynamic.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("RotationSpeedEx: Unit={unit}")]
    public class RotationSpeedEx : Attribute, UnitEx, iRotationSpeedEx
    {
        private RotationSpeed unit;

        public RotationSpeedEx(RotationSpeed Base)
        {
            unit = Base;
        }

        public dynamic getUnit()
        {
            return unit;
        }
    }
}
