/*
 * Holds an angle as a decimal in the base unit given by AngleUnits.BaseFormat, and converts any
 * input format to that unit once, in the constructor. Output never changes the stored value:
 * ConvertToFormat only pairs it with a format in a FormatedUnit. The operators, Equals and
 * GetHashCode all act on the base value, and ToString prints it bare, without a unit.
 */
using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    public class Angle : IUnit
    {
        public Angle()
        { }

        /// <summary>
        /// Treats value as already in the base format and passes it through that format's
        /// ToBaseUnit.
        /// </summary>
        public Angle(decimal value)
            : this(value, AngleUnits.BaseFormat) { }

        public Angle(decimal value, UnitDescription formatOfValue)
        {
            this.ValueInBaseUnit = formatOfValue.ToBaseUnit(value);
        }

        public decimal ValueInBaseUnit { get; set; }

        public FormatedUnit ConvertToFormat()
        {
            return new FormatedUnit(
                 AngleUnits.BaseFormat, ValueInBaseUnit);
        }

        public FormatedUnit ConvertToFormat(UnitDescription targetFormat)
        {
            return new FormatedUnit(
                targetFormat, ValueInBaseUnit);
        }

        public UnitDescription BaseFormat => AngleUnits.BaseFormat;

        public IUnit Clone()
        {
            return new Angle(this.ValueInBaseUnit, BaseFormat);
        }

        /// <summary>
        /// Both null gives true and exactly one null gives false; otherwise the result comes from
        /// Equals.
        /// </summary>
        public static bool operator ==(Angle value1, Angle value2)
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

        public static bool operator !=(Angle value1, Angle value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Requires identical runtime types, so an Angle never equals a subclass instance or
        /// another unit type that holds the same number.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            var o = (Angle)obj;

            return this.ValueInBaseUnit == o.ValueInBaseUnit;
        }

        public override int GetHashCode()
        {
            return this.ValueInBaseUnit.GetHashCode();
        }

        public static Angle operator -(Angle value1, Angle value2)
        {
            return new Angle(value1.ValueInBaseUnit - value2.ValueInBaseUnit);
        }

        public static Angle operator +(Angle value1, Angle value2)
        {
            return new Angle(value1.ValueInBaseUnit + value2.ValueInBaseUnit);
        }

        /// <summary>
        /// Multiplication and division treat both operands as plain base-unit numbers and return an
        /// Angle. For example, 2 times 3 yields an Angle whose base value is 6 after passing
        /// through ToBaseUnit.
        /// </summary>
        public static Angle operator *(Angle value1, Angle value2)
        {
            return new Angle(value1.ValueInBaseUnit * value2.ValueInBaseUnit);
        }

        public static Angle operator /(Angle value1, Angle value2)
        {
            return new Angle(value1.ValueInBaseUnit / value2.ValueInBaseUnit);
        }

        public override string ToString()
        {
            return $"{this.ValueInBaseUnit}";
        }
    }
}
