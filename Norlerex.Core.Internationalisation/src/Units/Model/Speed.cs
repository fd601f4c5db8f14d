/*
 * Holds a speed as one decimal in millimetres per second, the base format from SpeedUnits. A value
 * given in another format passes through that format's ToBaseUnit on construction. ConvertToFormat
 * pairs the stored value with a target description in a FormatedUnit. Comparison and arithmetic
 * therefore work in millimetres per second, whatever format the value was entered in.
 */
using System;
using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    public class Speed : IUnit
    {
        public Speed()
        {
        }
        /// <summary>
        /// A bare number is taken as millimetres per second.
        /// </summary>
        public Speed(decimal value) : this(value, SpeedUnits.BaseFormat)
        {
        }
        public Speed(decimal value, UnitDescription formatOfValue)
        {
            this.ValueInBaseUnit = formatOfValue.ToBaseUnit(value);
        }

        public decimal ValueInBaseUnit { get; set; }

        public FormatedUnit ConvertToFormat()
        {
            return new FormatedUnit(SpeedUnits.BaseFormat, this.ValueInBaseUnit);
        }

        public FormatedUnit ConvertToFormat(UnitDescription targetFormat)
        {
            // Only the description passed to FormatedUnit changes; the stored value itself stays
            // in millimetres per second.
            return new FormatedUnit(targetFormat, this.ValueInBaseUnit);
        }

        public UnitDescription BaseFormat
        {
            get
            {
                return SpeedUnits.BaseFormat;
            }
        }

        public IUnit Clone()
        {
            // Because the base format converts by identity, the copy keeps the same stored value.
            return new Speed(this.ValueInBaseUnit, this.BaseFormat);
        }

        public static bool operator ==(Speed value1, Speed value2)
        {
            if (ReferenceEquals(value1, value2)) return true;

            //check if its null
            if ((object)value1 == null) return false;
            if ((object)value2 == null) return false;

            return value1.Equals(value2);
        }

        public static bool operator !=(Speed value1, Speed value2)
        {
            return !(value1 == value2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType()) return false;

            var p = (Speed)obj;
            // Two speeds entered in different formats are equal when their millimetre values match
            // exactly as decimals.
            return this.ValueInBaseUnit == p.ValueInBaseUnit;
        }

        public override int GetHashCode()
        {
            return this.ValueInBaseUnit.GetHashCode(); ;
        }

        public static Speed operator -(Speed value1, Speed value2)
        {
            // The result is built through the one-argument constructor, so the difference is
            // treated as millimetres per second, e.g. 30 − 12.5 gives 17.5.
            return new Speed(value1.ValueInBaseUnit - value2.ValueInBaseUnit);
        }

        public static Speed operator +(Speed value1, Speed value2)
        {
            return new Speed(value1.ValueInBaseUnit + value2.ValueInBaseUnit);
        }

        public static Speed operator *(Speed value1, Speed value2)
        {
            return new Speed(value1.ValueInBaseUnit * value2.ValueInBaseUnit);
        }

        public static Speed operator /(Speed value1, Speed value2)
        {
            return new Speed(value1.ValueInBaseUnit / value2.ValueInBaseUnit);
        }

        public override string ToString()
        {
            return $"{this.ValueInBaseUnit}";
        }
    }
}
