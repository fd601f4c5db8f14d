#region using

using System;
using nNorlerexGrid;

#endregion

namespace nNorlerexGrid
{
    /// <summary>
    /// Tags a grid value with its angle unit; getUnit returns the stored unit boxed as dynamic.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("AngleUnitEx: Unit={unit}")]
    public class AngleUnitEx : Attribute, UnitEx, iAngleUnitEx
    {
        private AngleStuff unit;

        public AngleUnitEx(AngleStuff Base)
        {
            unit = Base;
        }

        public dynamic getUnit()
        {
            return unit;
        }
    }
}
