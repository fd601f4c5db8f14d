using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    /// <summary>
    /// Time stored as a base-unit number; the base format comes from TimeUnits.
    /// </summary>
    public class Time : IUnit
    {
        public Time()
        { }

        public Time(decimal value)
            : this(value, TimeUnits.BaseFormat) { }

        public Time(decimal value, UnitDescription formatOfValue)
        {
            this.ValueInBaseUnit = formatOfValue.ToBaseUnit(value);
        }

        public decimal ValueInBaseUnit { get; set; }

        public FormatedUnit ConvertToFormat() => new FormatedUnit(TimeUnits.BaseFormat, ValueInBaseUnit);

        public FormatedUnit ConvertToFormat(UnitDescription targetFormat) => new FormatedUnit(targetFormat, ValueInBaseUnit);

        public UnitDescription BaseFormat => TimeUnits.BaseFormat;

        public IUnit Clone() => new Time(this.ValueInBaseUnit, BaseFormat);
    }
}
