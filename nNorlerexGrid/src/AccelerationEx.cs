#region using

using System;
using nNorlerexGrid;

#endregion

namespace nNorlerexGrid
{
    /// <summary>
    /// Tags a grid value with a rotational acceleration unit; the debugger display text reads
    /// AccelerationLinEx, not this class name.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("AccelerationLinEx: Unit={unit}")]
    public class AccelerationRotEx : Attribute, UnitEx, iAccelerationRotEx
    {
        private AccelerationRot unit;

        public AccelerationRotEx(AccelerationRot Base)
        {
            unit = Base;
        }

        public dynamic getUnit()
        {
            return unit;
        }
    }


    /// <summary>
    /// Tags a grid value with a linear acceleration unit; getUnit returns the stored unit boxed as
    /// dynamic, so callers compare and pass it as the enum.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("AccelerationLinEx: Unit={unit}")]
    public class AccelerationLinEx : Attribute, UnitEx, iAccelerationLinEx
    {
        private AccelerationLin unit;

        public AccelerationLinEx(AccelerationLin Base)
        {
            unit = Base;
        }

        public dynamic getUnit()
        {
            return unit;
        }
    }
}
