/*
 * Tags a value with its force unit as an attribute; getUnit returns the stored Forces value typed
 * as dynamic.
 */
#region using

using System;
using nNorlerexGrid;

#endregion

namespace nNorlerexGrid
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("ForceEx: Unit={unit}")]
    public class ForceEx : Attribute, UnitEx, iForceEx
    {
        private Forces unit;

        public ForceEx(Forces Base)
        {
            unit = Base;
        }

        public dynamic getUnit()
        {
            return unit;
        }
    }
}
