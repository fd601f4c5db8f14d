/*
 * Represents one row of the per-country unit table, with its properties marked by OrderAttribute
 * in the same order as the columns ReadConfigurationFromExcel reads. The Get methods map the
 * stored display text of a column to a UnitDescription by comparing it with fixed texts through
 * IsTheSameIgnoreCase, and take the first match in order. Text that matches none of them yields
 * the BaseFormat of that unit family, so a misspelled cell falls back quietly instead of failing.
 */
namespace Norlerex.Core.Internationalisation.Units.Region.Model
{
    using Norlerex.Core.Base.Utilitites.Attributes;
    using Norlerex.Core.Base.Utilitites.Extensions;
    using Norlerex.Core.Internationalisation.Units.Infrastructure;
    using Units.Model;

    public class UnitsForCultureEntry
    {
        /// <summary>
        /// The indexes 0 to 6 match the CSV field positions assigned in ReadConfigurationFromExcel;
        /// reordering only one side puts values in the wrong property.
        /// </summary>
        [OrderAttribute(0)]
        public string IsoCode { get; set; }
        [OrderAttribute(1)]
        public string RegionCode { get; set; }
        /// <summary>
        /// True only when the CSV cell is exactly "1"; ReadConfigurationFromExcel picks the first
        /// such row when nothing else matches.
        /// </summary>
        [OrderAttribute(2)]
        public bool IsFallback { get; set; }
        [OrderAttribute(3)]
        public string Torque { get; set; }
        [OrderAttribute(4)]
        public string Force { get; set; }
        [OrderAttribute(5)]
        public string Length { get; set; }
        [OrderAttribute(6)]
        public string Temperature { get; set; }

        /// <summary>
        /// The compared texts must equal the Torque cell as written in the resource. For example, a
        /// cell reading "Newtonmeter (Nm)" gives NewtonMeter, while "Nm" alone gives
        /// TorqueUnits.BaseFormat.
        /// </summary>
        public UnitDescription GetTorque()
        {
            if (Torque.IsTheSameIgnoreCase("Fuß Pfund (ftlb)"))
            {
                return TorqueUnits.FootPound;
            }
            else if (Torque.IsTheSameIgnoreCase("Zoll Pfund (inLb)"))
            {
                return TorqueUnits.InchPound;
            }
            else if (Torque.IsTheSameIgnoreCase("Kilogramm Meter (kgm)"))
            {
                return TorqueUnits.KilogrammMeter;
            }
            else if (Torque.IsTheSameIgnoreCase("Kilogramm Zentimeter (kgcm)"))
            {
                return TorqueUnits.KilogrammZentimeter;
            }
            else if (Torque.IsTheSameIgnoreCase("Newtonzentimeter (Ncm)"))
            {
                return TorqueUnits.NewtonCentimeter;
            }
            else if (Torque.IsTheSameIgnoreCase("Newtonmeter (Nm)"))
            {
                return TorqueUnits.NewtonMeter;
            }

            return TorqueUnits.BaseFormat;
        }

        public UnitDescription GetForce()
        {
            if (Force.IsTheSameIgnoreCase("Kilogramm Kraft (kgf)"))
            {
                return ForceUnits.KilogrammForce;
            }
            else if (Force.IsTheSameIgnoreCase("Newtonmeter (N)"))
            {
                return ForceUnits.Newton;
            }
            else if (Force.IsTheSameIgnoreCase("Pfundkraft (lbf)"))
            {
                return ForceUnits.PoundForce;
            }

            return ForceUnits.BaseFormat;
        }

        public UnitDescription GetLength()
        {
            if (Length.IsTheSameIgnoreCase("Zoll (in)"))
            {
                return LengthUnits.Inch;
            }
            else if (Length.IsTheSameIgnoreCase("Millimeter (mm)"))
            {
                return LengthUnits.Millimeter;
            }

            return LengthUnits.BaseFormat;
        }

        public UnitDescription GetTemperature()
        {
            if (Temperature.IsTheSameIgnoreCase("Grad Celsius"))
            {
                return TemperatureUnits.DegreeCelsius;
            }
            else if (Temperature.IsTheSameIgnoreCase("Fahrenheit"))
            {
                return TemperatureUnits.DegreeFahrenheit;
            }

            return TemperatureUnits.BaseFormat;
        }

        /// <summary>
        /// Shows only the two codes, not the chosen units.
        /// </summary>
        public override string ToString()
        {
            return $"Isocode: '{IsoCode}', Regioncode: '{RegionCode}'";
        }
    }
}
