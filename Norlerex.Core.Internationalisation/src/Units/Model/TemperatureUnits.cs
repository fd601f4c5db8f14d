/*
 * Defines the temperature formats, with Celsius as the base and Fahrenheit converted by a linear
 * formula. DisplayFormats lists Fahrenheit first, then Celsius. Each named property rebuilds an
 * equal description on every read.
 */
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    public static class TemperatureUnits
    {
        public static List<UnitDescription> DisplayFormats
        {
            get
            {
                var retVal = new List<UnitDescription>();

                retVal.Add(new UnitDescription("temperatureDegreeFahrenheit",
                    "Text_GradFahrenheit", 1,
                    y => (y - 32) / 1.8M,
                    x => x * 1.8M + 32,
                    new List<UnitLocalization>()
                    {
                        new UnitLocalization("°F", "en")
                    }
                    ));

                retVal.Add(new UnitDescription("temperatureDegreeCelsius",
                    "Text_TemperaturGrad", 1,
                    y => y,
                    x => x,
                    new List<UnitLocalization>()
                    {
                        new UnitLocalization("°C", "en")
                    }
                    ));

                return retVal;

            }
        }

        public static UnitDescription DegreeCelsius
        {
            get
            {
                // Matches the Celsius entry of DisplayFormats and must be kept in step with it.
                return new UnitDescription("temperatureDegreeCelsius",
                    "Text_TemperaturGrad", 1,
                    y => y,
                    x => x,
                    new List<UnitLocalization>()
                    {
                        new UnitLocalization("°C", "en")
                    }
                    );
            }
        }

        public static UnitDescription DegreeFahrenheit
        {
            get
            {
                return new UnitDescription("temperatureDegreeFahrenheit",
                    "Text_GradFahrenheit", 1,
                    y => (y - 32) / 1.8M,
                    x => x * 1.8M + 32,
                    new List<UnitLocalization>()
                    {
                        new UnitLocalization("°F", "en")
                    }
                    );
            }
        }

        public static UnitDescription BaseFormat
        {
            get
            {
                // Returns the Celsius description, whose identity lambdas leave values unchanged.
                return DegreeCelsius;
            }
        }

    }
}
