/*
 * Holds a rotational acceleration as one decimal in the base unit named by
 * AccelerationRotativeUnits.BaseFormat. Construction converts input from its given format to that
 * base through ToBaseUnit. The two ConvertToFormat overloads pass the stored base value with a
 * target format to FormatedUnit, which leaves any conversion out of the base to that pair.
 * Equality, hashing and the arithmetic operators compare or combine base values only.
 */
using Norlerex.Core.Internationalisation.Units.Infrastructure;
using System;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    public class AccelerationRotative : IUnit
    {
        /// <summary>
        /// Leaves ValueInBaseUnit at the decimal default of zero; the public setter lets callers
        /// fill it in afterwards.
        /// </summary>
        public AccelerationRotative()
        { }

        public AccelerationRotative(decimal value)
            : this(value, AccelerationRotativeUnits.BaseFormat) { }

        public AccelerationRotative(decimal value, UnitDescription formatOfValue)
        {
            this.ValueInBaseUnit = formatOfValue.ToBaseUnit(value);
        }

        public decimal ValueInBaseUnit { get; set; }

        public FormatedUnit ConvertToFormat()
        {
            return new FormatedUnit(
                 AccelerationRotativeUnits.BaseFormat, ValueInBaseUnit);
        }

        public FormatedUnit ConvertToFormat(UnitDescription targetFormat)
        {
            return new FormatedUnit(
                targetFormat, ValueInBaseUnit);
        }

        public UnitDescription BaseFormat => AccelerationRotativeUnits.BaseFormat;

        /// <summary>
        /// Passes the base value with BaseFormat, so the copy runs it through that format's
        /// ToBaseUnit a second time. The value carries over unchanged only when that conversion
        /// leaves base values as they are. The copy is a separate object with its own settable
        /// value.
        /// </summary>
        public IUnit Clone()
        {
            return new AccelerationRotative(this.ValueInBaseUnit, BaseFormat);
        }

        public static bool operator ==(AccelerationRotative value1, AccelerationRotative value2)
        {
            if (ReferenceEquals(value1, value2))
            {
                return true;
            }

            if (ReferenceEquals(value1, null))
            {
                return false;
            }

            if (ReferenceEquals(value2, null))
            {
                return false;
            }

            return value1.Equals(value2);
        }

        public static bool operator !=(AccelerationRotative value1, AccelerationRotative value2)
        {
            return !(value1 == value2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            var o = (AccelerationRotative)obj;

            return this.ValueInBaseUnit == o.ValueInBaseUnit;
        }

        /// <summary>
        /// Hashes the same decimal that Equals compares, so equal instances share a hash code.
        /// Changing ValueInBaseUnit after the instance is placed in a hashed collection changes its
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ValueInBaseUnit.GetHashCode();
        }

        public static AccelerationRotative operator -(AccelerationRotative value1, AccelerationRotative value2)
        {
            return new AccelerationRotative(value1.ValueInBaseUnit - value2.ValueInBaseUnit);
        }

        public static AccelerationRotative operator +(AccelerationRotative value1, AccelerationRotative value2)
        {
            return new AccelerationRotative(value1.ValueInBaseUnit + value2.ValueInBaseUnit);
        }

        public static AccelerationRotative operator *(AccelerationRotative value1, AccelerationRotative value2)
        {
            return new AccelerationRotative(value1.ValueInBaseUnit * value2.ValueInBaseUnit);
        }

        /// <summary>
        /// The quotient of the base values is passed through the base format's ToBaseUnit by the
        /// one-argument constructor; for example, 10 and 4 give 2.5 before that step. A zero
        /// divisor throws DivideByZeroException.
        /// </summary>
        public static AccelerationRotative operator /(AccelerationRotative value1, AccelerationRotative value2)
        {
            return new AccelerationRotative(value1.ValueInBaseUnit / value2.ValueInBaseUnit);
        }

        public override string ToString()
        {
            return $"{this.ValueInBaseUnit}";
        }
    }
}
