using nNorlerexGrid;
using System;


namespace Norlerex.FFS.Chart
{
    [Serializable]
    public class SpeedUnit : SpeedEx, IUnit
    {
        public SpeedUnit(nNorlerexGrid.Speed sp):base(sp)
        {
            // Only MsProSec gets 2 decimal places; every other speed unit gets 1.
            if (sp == nNorlerexGrid.Speed.MsProSec)
                fraction = 2;
            else
                fraction = 1;
        }
        int fraction;

        public int Fraction { get { return fraction; } }

        #region override
        // Overrides System.Object's Equals.

        public override bool Equals(object obj)
        {
            // If obj refers to a UnitEx,
            // the UnitEx is compared to the current UnitEx.
            UnitEx pExpObj = obj as UnitEx;
            // Null and any object that is not a UnitEx never compare equal.
            if (pExpObj == null)
                return false;

            if (object.ReferenceEquals(this, obj))
                return true;

            // Equality follows getUnit() alone, not the concrete class of obj.
            return getUnit() == pExpObj.getUnit();
        }

        // Used by Dictionary.
        public override int GetHashCode()
        {
            // Must stay in step with Equals: both use only getUnit().
            return getUnit().GetHashCode();
        }
        #endregion override
    }
}
