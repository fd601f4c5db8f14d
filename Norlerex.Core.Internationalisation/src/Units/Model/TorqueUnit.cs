/*
 * Holds a torque amount as one decimal in newton meters and converts it to and from the display
 * formats described by UnitDescription. Values given in a format pass through that format's
 * ToBaseUnit before they are stored. Outgoing values are wrapped in a FormatedUnit with the chosen
 * format and the stored base value. TorqueUnits supplies the known formats; each has a name, a
 * text key, a number and two lambdas that divide and multiply by a factor relative to newton
 * meters. Equality, hashing and arithmetic use the base value alone.
 */
using Norlerex.Core.Internationalisation.Language.SingleLanguage;
using Norlerex.Core.Internationalisation.Units.Infrastructure;
using System;
using System.Collections.Generic;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    /// <summary>
    /// Torque value, stored in the base unit (newton meter).
    /// </summary>
    public class Torque : IUnit
    {
        /// <summary>
        /// Leaves ValueInBaseUnit at its default of zero.
        /// </summary>
        public Torque()
        {
        }
        /// <summary>
        /// Routes through BaseFormat, whose two lambdas are both identity, so the value is stored
        /// unchanged.
        /// </summary>
        public Torque(decimal value) : this(value, TorqueUnits.BaseFormat)
        {
            //Has been passed in the newton meter.
        }
        /// <summary>
        /// formatOfValue must not be null. For example, NewtonCentimeter's lambdas divide or
        /// multiply by 100, so 250 Ncm corresponds to 2.5 Nm.
        /// </summary>
        public Torque(decimal value, UnitDescription formatOfValue)
        {
            ValueInBaseUnit = formatOfValue.ToBaseUnit(value);
        }

        /// <summary>
        /// Value in default format
        /// </summary>
        public decimal ValueInBaseUnit { get; set; }

        /// <summary>
        /// Uses the newton meter format, so the FormatedUnit receives the stored value with no
        /// change of unit.
        /// </summary>
        public FormatedUnit ConvertToFormat()
        {
            return new FormatedUnit(BaseFormat, ValueInBaseUnit);
        }

        /// <summary>
        /// Passes the stored newton meter value along with the target format; any conversion into
        /// that format happens inside FormatedUnit.
        /// </summary>
        public FormatedUnit ConvertToFormat(UnitDescription targetFormat)
        {
            return new FormatedUnit(targetFormat, ValueInBaseUnit);
        }

        /// <summary>
        /// Each read yields a fresh NewtonMeter description.
        /// </summary>
        public UnitDescription BaseFormat => TorqueUnits.BaseFormat;

        /// <summary>
        /// Going through BaseFormat's identity lambdas means the clone holds exactly the same
        /// value.
        /// </summary>
        public IUnit Clone() => new Torque(ValueInBaseUnit, BaseFormat);

        /// <summary>
        /// The same reference, including both null, counts as equal, and a single null as unequal;
        /// otherwise the result comes from Equals.
        /// </summary>
        public static bool operator ==(Torque value1, Torque value2)
        {
            if (ReferenceEquals(value1, value2))
            {
                return true;
            }

            if (value1 is null)
            {
                return false;
            }

            if (value2 is null)
            {
                return false;
            }

            return value1.Equals(value2);
        }
        public static bool operator !=(Torque value1, Torque value2) => !(value1 == value2);
        /// <summary>
        /// Requires the exact runtime type, so a subclass instance never equals a plain Torque even
        /// with the same value. Values compare as decimals, so 1.0m and 1.00m match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null || GetType() != obj.GetType())
            {
                return false;
            }

            Torque valueToCompareWith = (Torque)obj;

            return ValueInBaseUnit == valueToCompareWith.ValueInBaseUnit;
        }

        /// <summary>
        /// Hashes only the base value, in line with Equals; decimal gives equal hashes for
        /// numerically equal values such as 1.0m and 1.00m.
        /// </summary>
        public override int GetHashCode()
        {
            return ValueInBaseUnit.GetHashCode();
        }

        /// <summary>
        /// Each operator combines the raw newton meter values and builds the result through the
        /// one-argument constructor. A null operand throws NullReferenceException, decimal overflow
        /// throws OverflowException, and / with a zero divisor throws DivideByZeroException.
        /// </summary>
        public static Torque operator -(Torque value1, Torque value2) => new Torque(value1.ValueInBaseUnit - value2.ValueInBaseUnit);
        public static Torque operator +(Torque value1, Torque value2) => new Torque(value1.ValueInBaseUnit + value2.ValueInBaseUnit);
        public static Torque operator *(Torque value1, Torque value2) => new Torque(value1.ValueInBaseUnit * value2.ValueInBaseUnit);
        public static Torque operator /(Torque value1, Torque value2) => new Torque(value1.ValueInBaseUnit / value2.ValueInBaseUnit);

        /// <summary>
        /// Writes only the newton meter number, formatted with the current culture and without unit
        /// text.
        /// </summary>
        public override string ToString()
        {
            return $"{ValueInBaseUnit}";
        }
    }
    /// <summary>
    /// Every property here builds a new UnitDescription on each access, and DisplayFormats a new
    /// list, so changes made to a returned object are not kept. The factors are relative to one
    /// newton meter: 1 Nm is about 0.7376 ft·lb, 8.8507 in·lb, 0.10197 kg·m, 10.197 kg·cm and 100
    /// Ncm.
    /// </summary>
    public static class TorqueUnits
    {
        /// <summary>
        /// List of all torque round formats
        /// Is used to adjust the Value and Unit according the choose set of units (DisplayFormat)
        /// </summary>
        public static List<UnitDescription> DisplayFormats => new List<UnitDescription>()
        {
            new UnitDescription("torque" + nameof(FootPound), "Text_FootPound", 3, (y=>y/0.737562149277m),(x=>x*0.737562149277m), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("ft·lb", "en")
                                                                                                }),


            new UnitDescription("torque" + nameof(InchPound), "Text_InchPound", 2, (y=>y/8.85074576738m),(x=>x*8.85074576738m), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("in·lb", "en")
                                                                                                }),


            new UnitDescription("torque" + nameof(KilogrammMeter), "Text_KilogrammMeter", 4, (y=>y/0.101971621298m), (x=>x*0.101971621298m), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("kg·m", "en")
                                                                                                }),



            new UnitDescription("torque" + nameof(KilogrammZentimeter), "Text_KilogrammZentimeter", 2, (y=>y/10.1971621298m), (x=>x*10.1971621298m), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("kg·cm", "en")
                                                                                                }),


            new UnitDescription("torque" + nameof(NewtonCentimeter), "Text_NewtonCentimeter", 2, (y=>y/100), (x=>x*100), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("Ncm", "en")
                                                                                                }),

            new UnitDescription("torque" + nameof(NewtonMeter), "Text_NewtonMeter", 3, (y=>y), (x=>x), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("Nm", "en")
                                                                                                }),

        };

        /// <summary>
        /// Example: 10 ft·lb divided by 0.737562149277 gives about 13.558 Nm, and 13.558 Nm times
        /// the same factor gives back about 10 ft·lb.
        /// </summary>
        public static UnitDescription FootPound => new UnitDescription("torque" + nameof(FootPound), "Text_FootPound", 3, (y => y / 0.737562149277m), (x => x * 0.737562149277m), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("ft·lb", "en")
                                                                                                });
        public static UnitDescription InchPound => new UnitDescription("torque" + nameof(InchPound), "Text_InchPound", 2, (y => y / 8.85074576738m), (x => x * 8.85074576738m), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("in·lb", "en")
                                                                                                });
        public static UnitDescription KilogrammMeter => new UnitDescription("torque" + nameof(KilogrammMeter), "Text_KilogrammMeter", 4, (y => y / 0.101971621298m), (x => x * 0.101971621298m), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("kg·m", "en")
                                                                                                });
        /// <summary>
        /// Its factor is exactly 100 times the KilogrammMeter factor, since one meter is 100
        /// centimeters.
        /// </summary>
        public static UnitDescription KilogrammZentimeter => new UnitDescription("torque" + nameof(KilogrammZentimeter), "Text_KilogrammZentimeter", 2, (y => y / 10.1971621298m), (x => x * 10.1971621298m), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("kg·cm", "en")
                                                                                                });
        /// <summary>
        /// The int literal 100 is converted to decimal, so 250 Ncm and 2.5 Nm correspond without
        /// rounding.
        /// </summary>
        public static UnitDescription NewtonCentimeter => new UnitDescription("torque" + nameof(NewtonCentimeter), "Text_NewtonCentimeter", 2, (y => y / 100), (x => x * 100), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("Ncm", "en")
                                                                                                });
        /// <summary>
        /// Both lambdas are identity, which makes this the format in which values are stored.
        /// </summary>
        public static UnitDescription NewtonMeter => new UnitDescription("torque" + nameof(NewtonMeter), "Text_NewtonMeter", 3, (y => y), (x => x), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("Nm", "en")
                                                                                                });

        /// <summary>
        /// Torque(decimal), Torque.BaseFormat and Clone all rely on this being the identity format.
        /// </summary>
        public static UnitDescription BaseFormat => NewtonMeter;
    }
}
