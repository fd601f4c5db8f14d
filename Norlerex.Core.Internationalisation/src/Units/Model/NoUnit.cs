using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    /// <summary>
    /// A value without a physical dimension; the base format comes from NoUnits.
    /// </summary>
    public class NoUnit : IUnit
    {
        public NoUnit()
        { }

        public NoUnit(decimal value)
            : this(value, NoUnits.BaseFormat) { }

        public NoUnit(decimal value, UnitDescription formatOfValue)
        {
            this.ValueInBaseUnit = formatOfValue.ToBaseUnit(value);
        }

        public decimal ValueInBaseUnit { get; set; }

        public FormatedUnit ConvertToFormat() => new FormatedUnit(NoUnits.BaseFormat, ValueInBaseUnit);

        public FormatedUnit ConvertToFormat(UnitDescription targetFormat) => new FormatedUnit(targetFormat, ValueInBaseUnit);

        public UnitDescription BaseFormat => NoUnits.BaseFormat;

        public IUnit Clone() => new NoUnit(this.ValueInBaseUnit, BaseFormat);
    }
}
