/*
 * Wraps an nNorlerexGrid.Fraction value as an IUnit whose Fraction is fixed at 2 and whose
 * equality follows the wrapped unit.
 */
using System;

namespace Norlerex.FFS.Chart
{
    [Serializable]
    // Fraction
    public class FractionUnit : nNorlerexGrid.FractionEx, IUnit
    {
        /// <summary>
        /// No member reassigns this, so every instance reports 2.
        /// </summary>
        private int fraction = 2;

        public FractionUnit(nNorlerexGrid.Fraction Base) : base(Base) { }

        public int Fraction { get { return this.fraction; } }

        /// <summary>
        /// Another object is equal when it is any nNorlerexGrid.UnitEx whose getUnit() equals this
        /// one's by ==. The reference check only shortcuts that case.
        /// </summary>
        public override bool Equals(object obj)
        {
            nNorlerexGrid.UnitEx other = obj as nNorlerexGrid.UnitEx;
            if (other == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            return this.getUnit() == other.getUnit();
        }

        /// <summary>
        /// This hashes the same getUnit() value that Equals compares, so equal objects hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.getUnit().GetHashCode();
        }
    }
}
