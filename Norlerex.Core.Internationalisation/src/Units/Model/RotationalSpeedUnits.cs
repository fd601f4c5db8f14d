/*
 * Declares revolutions per minute as the single rotational speed format, with English and German
 * symbols and identity conversions. It is available both as a display list and as the base format.
 */
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    public static class RotationalSpeedUnits
    {
        public static List<UnitDescription> DisplayFormats
        {
            get
            {
                // Built anew on every read. Its one entry must stay identical to
                // RevolutionsPerMinute, because the two are defined separately.
                var retVal = new List<UnitDescription>();

                retVal.Add(new UnitDescription("rotationalSpeed",
                    "Text_RevolutionsPerMinute", 0,
                    y => y,
                    x => x,
                    new List<UnitLocalization>()
                    {
                        new UnitLocalization("rpm", "en"),
                        new UnitLocalization("Min⁻¹", "de")
                    }
                    ));

                return retVal;

            }
        }


        public static UnitDescription RevolutionsPerMinute
        {
            get
            {
                return new UnitDescription("rotationalSpeed",
                    "Text_RevolutionsPerMinute", 0,
                    y => y,
                    x => x,
                    new List<UnitLocalization>()
                    {
                        new UnitLocalization("rpm", "en"),
                        new UnitLocalization("Min⁻¹", "de")
                    }
                    );
            }
        }

        public static UnitDescription BaseFormat
        {
            get
            {
                return RevolutionsPerMinute;
            }
        }

    }
}
