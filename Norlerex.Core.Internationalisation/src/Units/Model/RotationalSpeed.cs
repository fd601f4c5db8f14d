using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    /// <summary>
    /// Rotational speed stored as a base-unit number; the base format comes from RotationalSpeedUnits.
    /// </summary>
    public class RotationalSpeed : IUnit
    {
        public RotationalSpeed()
        { }

        public RotationalSpeed(decimal value)
            : this(value, RotationalSpeedUnits.BaseFormat) { }

        public RotationalSpeed(decimal value, UnitDescription formatOfValue)
        {
            this.ValueInBaseUnit = formatOfValue.ToBaseUnit(value);
        }

        public decimal ValueInBaseUnit { get; set; }

        public FormatedUnit ConvertToFormat() => new FormatedUnit(RotationalSpeedUnits.BaseFormat, ValueInBaseUnit);

        public FormatedUnit ConvertToFormat(UnitDescription targetFormat) => new FormatedUnit(targetFormat, ValueInBaseUnit);

        public UnitDescription BaseFormat => RotationalSpeedUnits.BaseFormat;

        public IUnit Clone() => new RotationalSpeed(this.ValueInBaseUnit, BaseFormat);
    }
}
