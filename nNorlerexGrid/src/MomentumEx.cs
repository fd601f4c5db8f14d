#region using

using System;
using nNorlerexGrid;

#endregion

namespace nNorlerexGrid
{
    /// <summary>
    /// Tags a grid value with its torque unit; getUnit returns the stored unit boxed as dynamic.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("MomentumEx: Unit={unit}")]
    public class MomentumEx : Attribute, UnitEx, iMomentumEx
    {
        private MomentumEnum unit;

        public MomentumEx(MomentumEnum Base)
        {
            unit = Base;
        }

        public dynamic getUnit()
        {
            return unit;
        }
    }
}
