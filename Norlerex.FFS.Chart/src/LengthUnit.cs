/*
 * Length unit that adds a Fraction value and value-based equality to LengthUnitEx. The constructor
 * fixes Fraction from the unit. Equals and GetHashCode both rest on getUnit(), so two instances
 * for the same unit compare equal and hash alike.
 */
using nNorlerexGrid;
using System;

namespace Norlerex.FFS.Chart
{
    [Serializable()]
    public class LengthUnit : LengthUnitEx, IUnit
    {
        /// <summary>
        /// Holds 4 for micro_m and 3 for mm; any other unit leaves it at the int default 0.
        /// </summary>
        private readonly int fraction;

        public LengthUnit(Lengthes len) : base(len)
        {
            switch (len)
            {
                case Lengthes.micro_m:
                    this.fraction = 4;
                    break;
                case Lengthes.mm:
                    this.fraction = 3;
                    break;
                default:
                    break;
            }
        }

        public int Fraction
        {
            get
            {
                return this.fraction;
            }
        }

        public override bool Equals(object obj)
        {
            // Any UnitEx, not only a LengthUnit, compares equal when getUnit() matches.
            UnitEx unit = obj as UnitEx;

            if (unit == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            return ((this.getUnit() == unit.getUnit()));
        }

        public override int GetHashCode()
        {
            return (this.getUnit().GetHashCode());
        }
    }
}
