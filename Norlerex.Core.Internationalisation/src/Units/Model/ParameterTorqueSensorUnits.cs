/*
 * Declares volts per newton-metre, with identity conversions, as the only display format for
 * torque-sensor parameters. It is also the base format that ParameterTorqueSensor stores its
 * values in.
 */
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    public static class ParameterTorqueSensorUnits
    {
        public static List<UnitDescription> DisplayFormats
        {
            get
            {
                // A new list is built on every read. Its single entry duplicates
                // VoltPerNewtonMeter, so any change to the name, key, integer argument, lambdas or
                // symbol has to be made in both places.
                var retVal = new List<UnitDescription>();

                retVal.Add(new UnitDescription("parameterTorqueSensor",
                    "ParameterTorqueSensor", 3,
                    y => y,
                    x => x,
                    new List<UnitLocalization>()
                    {
                        new UnitLocalization("V/Nm", "en")
                    }
                    ));

                return retVal;
            }
        }

        public static UnitDescription VoltPerNewtonMeter
        {
            get
            {
                return new UnitDescription("parameterTorqueSensor",
                    "ParameterTorqueSensor", 3,
                    y => y,
                    x => x,
                    new List<UnitLocalization>()
                    {
                        new UnitLocalization("V/Nm", "en")
                    }
                    );
            }
        }


        public static UnitDescription BaseFormat
        {
            get
            {
                // ParameterTorqueSensor's one-argument constructor and Clone rely on this being an
                // identity format; pointing it elsewhere would change how their values are read.
                return VoltPerNewtonMeter;
            }
        }

    }
}
