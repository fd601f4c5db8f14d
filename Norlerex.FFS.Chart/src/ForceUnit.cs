using nNorlerexGrid;
using System;

namespace Norlerex.FFS.Chart
{
    /// <summary>
    /// Every force unit is shown with one decimal place, whatever force unit it is.
    /// </summary>
    [Serializable]
    public class ForceUnit : ForceEx, IUnit
    {
        public ForceUnit(nNorlerexGrid.Forces force):base(force)
        {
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
