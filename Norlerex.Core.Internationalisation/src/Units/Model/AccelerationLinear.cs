/*
 * Holds a linear acceleration as one decimal in the base unit, millimetre per second squared,
 * which is the identity format in AccelerationLinearUnits. A value given in any UnitDescription is
 * turned into the base unit once, at construction, through that format's ToBaseUnit. Output hands
 * the stored base value together with a chosen format to FormatedUnit. Equality, hashing and the
 * arithmetic operators all work on the base value alone, so two instances built from different
 * input formats compare equal whenever their base values match.
 */
using Norlerex.Core.Internationalisation.Units.Infrastructure;
using System;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    public class AccelerationLinear : IUnit
    {
        public AccelerationLinear()
        { }

        public AccelerationLinear(decimal value)
            : this(value, AccelerationLinearUnits.BaseFormat) { }

        /// <summary>
        /// formatOfValue is dereferenced, so it must not be null. With the millimetre format, new
        /// AccelerationLinear(5, MillimeterPerSquareSecond) stores 5 unchanged.
        /// </summary>
        public AccelerationLinear(decimal value, UnitDescription formatOfValue)
        {
            this.ValueInBaseUnit = formatOfValue.ToBaseUnit(value);
        }

        public decimal ValueInBaseUnit { get; set; }

        public FormatedUnit ConvertToFormat()
        {
            return new FormatedUnit(
                 AccelerationLinearUnits.BaseFormat, ValueInBaseUnit);
        }

        public FormatedUnit ConvertToFormat(UnitDescription targetFormat)
        {
            return new FormatedUnit(
                targetFormat, ValueInBaseUnit);
        }

        public UnitDescription BaseFormat => AccelerationLinearUnits.BaseFormat;

        public IUnit Clone()
        {
            return new AccelerationLinear(this.ValueInBaseUnit, BaseFormat);
        }

        /// <summary>
        /// Two nulls are equal through the first ReferenceEquals check, and exactly one null gives
        /// false without calling Equals.
        /// </summary>
        public static bool operator ==(AccelerationLinear value1, AccelerationLinear value2)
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

        public static bool operator !=(AccelerationLinear value1, AccelerationLinear value2)
        {
            return !(value1 == value2);
        }

        public override bool Equals(object obj)
        {
            // The exact runtime type must match, so a derived type never equals this one. Decimal
            // comparison ignores trailing zeros, so 1.0 equals 1.00.
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            var o = (AccelerationLinear)obj;

            return this.ValueInBaseUnit == o.ValueInBaseUnit;
        }

        public override int GetHashCode()
        {
            return this.ValueInBaseUnit.GetHashCode();
        }

        /// <summary>
        /// The operators take the raw base values and rebuild through the one-argument constructor,
        /// whose identity conversion keeps the result unchanged. For example, 3 minus 5 gives -2. A
        /// null operand throws NullReferenceException.
        /// </summary>
        public static AccelerationLinear operator -(AccelerationLinear value1, AccelerationLinear value2)
        {
            return new AccelerationLinear(value1.ValueInBaseUnit - value2.ValueInBaseUnit);
        }

        public static AccelerationLinear operator +(AccelerationLinear value1, AccelerationLinear value2)
        {
            return new AccelerationLinear(value1.ValueInBaseUnit + value2.ValueInBaseUnit);
        }

        public static AccelerationLinear operator *(AccelerationLinear value1, AccelerationLinear value2)
        {
            return new AccelerationLinear(value1.ValueInBaseUnit * value2.ValueInBaseUnit);
        }

        public static AccelerationLinear operator /(AccelerationLinear value1, AccelerationLinear value2)
        {
            return new AccelerationLinear(value1.ValueInBaseUnit / value2.ValueInBaseUnit);
        }

        public override string ToString()
        {
            return $"{this.ValueInBaseUnit}";
        }
    }
}
