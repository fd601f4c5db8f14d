#region using

using System;
using nNorlerexGrid;

#endregion

namespace nNorlerexGrid
{
    /// <summary>
    /// Tags a grid value with its temperature unit; getUnit returns the stored unit boxed as
    /// dynamic.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("TemperatureEx: Unit={unit}")]
    public class TemperatureEx : Attribute, UnitEx, iTemperatureEx
    {
        private Temperature unit;

        public TemperatureEx(Temperature Base)
        {
            unit = Base;
        }

        public dynamic getUnit()
        {
            return unit;
        }
    }
}
