/*
 * Stores a torque-sensor parameter as one decimal in the base format from
 * ParameterTorqueSensorUnits. That format's conversions are both identity, so the stored value
 * equals the value given. Construction converts the input through a UnitDescription, and
 * formatting hands the stored value and a description to FormatedUnit. Equality, hashing and
 * arithmetic all act on ValueInBaseUnit alone.
 */
using System;
using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    public class ParameterTorqueSensor : IUnit
    {
        /// <summary>
        /// Leaves ValueInBaseUnit at its default of zero.
        /// </summary>
        public ParameterTorqueSensor()
        {
        }
        public ParameterTorqueSensor(decimal value) : this(value, ParameterTorqueSensorUnits.BaseFormat)
        {
        }
        public ParameterTorqueSensor(decimal value, UnitDescription formatOfValue)
        {
            // The stored value depends only on formatOfValue's ToBaseUnit; with the base format
            // the value is unchanged.
            this.ValueInBaseUnit = formatOfValue.ToBaseUnit(value);
        }
        public decimal ValueInBaseUnit { get; set; }

        public FormatedUnit ConvertToFormat()
        {
            return new FormatedUnit(ParameterTorqueSensorUnits.BaseFormat, this.ValueInBaseUnit);
        }

        public FormatedUnit ConvertToFormat(UnitDescription targetFormat)
        {
            return new FormatedUnit(targetFormat, this.ValueInBaseUnit);
        }

        public UnitDescription BaseFormat
        {
            get
            {
                return ParameterTorqueSensorUnits.BaseFormat;
            }
        }

        public IUnit Clone()
        {
            // Passing the stored base value with the base format gives a copy with the same value,
            // because that format converts by identity.
            return new ParameterTorqueSensor(this.ValueInBaseUnit, this.BaseFormat);
        }

        public static bool operator ==(ParameterTorqueSensor value1, ParameterTorqueSensor value2)
        {
            if (ReferenceEquals(value1, value2)) return true;

            //check if its null
            if ((object)value1 == null) return false;
            // Casting to object compares references instead of calling this operator again, which
            // would recurse. When both operands are null, the ReferenceEquals check above has
            // already returned true.
            if ((object)value2 == null) return false;

            return value1.Equals(value2);
        }

        public static bool operator !=(ParameterTorqueSensor value1, ParameterTorqueSensor value2)
        {
            return !(value1 == value2);
        }

        public override bool Equals(object obj)
        {
            // Requires the exact runtime type, so an instance of a derived type never equals a
            // base instance, even with the same value. Decimal equality ignores trailing zeros, so
            // 1.0 equals 1.00, and decimal hash codes agree for such pairs.
            if (obj == null || GetType() != obj.GetType()) return false;

            var p = (ParameterTorqueSensor)obj;
            return this.ValueInBaseUnit == p.ValueInBaseUnit;
        }

        public override int GetHashCode()
        {
            return this.ValueInBaseUnit.GetHashCode(); ;
        }

        public static ParameterTorqueSensor operator -(ParameterTorqueSensor value1, ParameterTorqueSensor value2)
        {
            return new ParameterTorqueSensor(value1.ValueInBaseUnit - value2.ValueInBaseUnit);
        }

        public static ParameterTorqueSensor operator +(ParameterTorqueSensor value1, ParameterTorqueSensor value2)
        {
            return new ParameterTorqueSensor(value1.ValueInBaseUnit + value2.ValueInBaseUnit);
        }

        public static ParameterTorqueSensor operator *(ParameterTorqueSensor value1, ParameterTorqueSensor value2)
        {
            // Multiplies the raw base values and reads the product back as a base-unit value, e.g.
            // 2 × 3 gives 6.
            return new ParameterTorqueSensor(value1.ValueInBaseUnit * value2.ValueInBaseUnit);
        }

        public static ParameterTorqueSensor operator /(ParameterTorqueSensor value1, ParameterTorqueSensor value2)
        {
            // A zero divisor throws DivideByZeroException.
            return new ParameterTorqueSensor(value1.ValueInBaseUnit / value2.ValueInBaseUnit);
        }

        public override string ToString()
        {
            // Prints only the base value, with no unit symbol.
            return $"{this.ValueInBaseUnit}";
        }
    }
}
