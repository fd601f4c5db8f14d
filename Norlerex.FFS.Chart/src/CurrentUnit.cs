/*
 * Wraps an nNorlerexGrid.Current value as an IUnit with a fixed Fraction of 2 and equality by
 * wrapped unit.
 */
using System;

namespace Norlerex.FFS.Chart
{
    [Serializable]
    // Strom
    public class CurrentUnit : nNorlerexGrid.CurrentEx, IUnit
    {
        /// <summary>
        /// This is only set here, so Fraction always returns 2.
        /// </summary>
        private int fraction = 2;

        public CurrentUnit(nNorlerexGrid.Current cur) : base(cur) { }

        public int Fraction { get { return this.fraction; } }

        /// <summary>
        /// Any nNorlerexGrid.UnitEx counts, not just CurrentUnit, when getUnit() values compare
        /// equal with ==. GetHashCode hashes that same value to stay consistent.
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

        public override int GetHashCode()
        {
            return this.getUnit().GetHashCode();
        }
    }
}
