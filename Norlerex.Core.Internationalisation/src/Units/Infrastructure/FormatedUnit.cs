namespace Norlerex.Core.Internationalisation.Units.Infrastructure
{
    /// <summary>
    /// A base-unit value converted into a display unit.
    /// </summary>
    public class FormatedUnit
    {
        public FormatedUnit(UnitDescription unit, decimal valueInBaseUnit)
        {
            Unit = unit;
            Value = unit.FromBaseUnit(valueInBaseUnit);
        }

        public UnitDescription Unit { get; }

        public decimal Value { get; }
    }
}
