/*
 * Wraps a MomentumEnum unit as an IUnit whose Fraction the constructor picks per unit, and bases
 * equality and hashing on getUnit() alone.
 */
using nNorlerexGrid;
using System;

namespace Norlerex.FFS.Chart
{
    [Serializable]
    public class MomentumUnit : MomentumEx, IUnit
    {
        /// <summary>
        /// Set only in the constructor and not changed afterwards.
        /// </summary>
        int fraction;

        public int Fraction { get { return fraction; } }

        public MomentumUnit(nNorlerexGrid.MomentumEnum moment) : base(moment)
        {
            // Nm, NCm and any unlisted member get 3; Mgm, CNm and mCNm get 2; mNm gets 4.
            switch (moment)
            {
                case nNorlerexGrid.MomentumEnum.Nm:
                    fraction = 3;
                    break;
                case nNorlerexGrid.MomentumEnum.Mgm:
                    fraction = 2;
                    break;
                case nNorlerexGrid.MomentumEnum.NCm:
                    fraction = 3;
                    break;
                case nNorlerexGrid.MomentumEnum.CNm:
                    fraction = 2;
                    break;
                case nNorlerexGrid.MomentumEnum.mNm:
                    fraction = 4;
                    break;
                case nNorlerexGrid.MomentumEnum.mCNm:
                    fraction = 2;
                    break;

                default:
                    fraction = 3;
                    break;
            }
        }

        #region override
        // Overrides System.Object's Equals.

        public override bool Equals(object obj)
        {
            // If obj refers to a UnitEx,
            // the UnitEx is compared to the current UnitEx.
            UnitEx pExpObj = obj as UnitEx;
            // Null or any object that is not a UnitEx is unequal.
            if (pExpObj == null)
                return false;

            if (object.ReferenceEquals(this, obj))
                return true;

            // The exact type is not checked, so any UnitEx subclass with the same getUnit() result
            // counts as equal.
            return getUnit() == pExpObj.getUnit();
        }

        // Used by Dictionary.
        public override int GetHashCode()
        {
            // Hashes the same value Equals compares, so equal instances share a hash code.
            return getUnit().GetHashCode();
        }
        #endregion override
    }
}
