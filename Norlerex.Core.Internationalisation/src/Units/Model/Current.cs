using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    /// <summary>
    /// Electric current stored as a base-unit number; the base format comes from CurrentUnits.
    /// </summary>
    public class Current : IUnit
    {
        public Current()
        { }

        public Current(decimal value)
            : this(value, CurrentUnits.BaseFormat) { }

        public Current(decimal value, UnitDescription formatOfValue)
        {
            this.ValueInBaseUnit = formatOfValue.ToBaseUnit(value);
        }

        public decimal ValueInBaseUnit { get; set; }

        public FormatedUnit ConvertToFormat() => new FormatedUnit(CurrentUnits.BaseFormat, ValueInBaseUnit);

        public FormatedUnit ConvertToFormat(UnitDescription targetFormat) => new FormatedUnit(targetFormat, ValueInBaseUnit);

        public UnitDescription BaseFormat => CurrentUnits.BaseFormat;

        public IUnit Clone() => new Current(this.ValueInBaseUnit, BaseFormat);
    }
}
