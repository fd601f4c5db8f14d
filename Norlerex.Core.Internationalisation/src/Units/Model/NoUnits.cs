/*
 * Describes a dimensionless quantity as a unit format whose two conversion lambdas both return
 * their input unchanged. The format is offered both as a one-entry display list and as the base
 * format.
 */
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    public static class NoUnits
    {
        public static List<UnitDescription> DisplayFormats
        {
            get
            {
                // Each read builds a fresh list and a fresh description, so a caller may change
                // the returned list without affecting later reads.
                var retVal = new List<UnitDescription>();

                retVal.Add(new UnitDescription("noUnit",
                    "Text_NoUnit", 2,
                    y => y,
                    x => x,
                    new List<UnitLocalization>()
                    {
                        new UnitLocalization("", "en")
                    }
                    ));

                return retVal;

            }
        }
        public static UnitDescription NoUnit
        {
            get
            {
                return new UnitDescription("noUnit",
                        "Text_NoUnit", 2,
                        y => y,
                        x => x,
                        new List<UnitLocalization>()
                    {
                        new UnitLocalization("", "en")
                    }
                        );
            }
        }

        /// <summary>
        /// Gives the same values as NoUnit, but as a new instance on each read.
        /// </summary>
        public static UnitDescription BaseFormat
        {
            get
            {
                return NoUnit;
            }
        }

    }
}
