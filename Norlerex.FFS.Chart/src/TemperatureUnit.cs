/*
 * Wraps an nNorlerexGrid.Temperature value as an IUnit that reports a fixed Fraction of 2 and
 * compares by wrapped unit.
 */
using System;

namespace Norlerex.FFS.Chart
{
    [Serializable]
    // Temperatur
    public class TemperatureUnit : nNorlerexGrid.TemperatureEx, IUnit
    {
        /// <summary>
        /// This is never changed after initialization, so Fraction is always 2.
        /// </summary>
        private int fraction = 2;

        public TemperatureUnit(nNorlerexGrid.Temperature temp) : base(temp) { }

        public int Fraction { get { return this.fraction; } }


        /// <summary>
        /// The cast accepts every nNorlerexGrid.UnitEx subtype, so a unit of another class with an
        /// equal getUnit() value also counts as equal. Any non-UnitEx object, including null, gives
        /// false.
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
        /// This uses getUnit() as Equals does, which keeps hashing consistent with equality.
        /// </summary>
        public override int GetHashCode()
        {
            return this.getUnit().GetHashCode();
        }
    }
}
