/*
 * Defines the speed formats: inches per second and millimetres per second, the latter being the
 * base format that Speed stores. Each is available as a named property and as an entry of
 * DisplayFormats, which lists inches first and millimetres second. Every read builds new objects.
 */
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    /// <summary>
    /// insted of useing enum you can extend classes - related to OCP
    /// </summary>
    public static class SpeedUnits
    {
        public static List<UnitDescription> DisplayFormats
        {
            get
            {
                var retVal = new List<UnitDescription>();
                // The first lambda divides by 0.03937007874015748, which is the same as
                // multiplying by 25.4, so 2 in/s becomes 50.8 mm/s. The second lambda multiplies
                // back, so 50.8 gives 2, to within decimal rounding.
                retVal.Add(new UnitDescription("speedInchProSec",
                    "Text_InchProSec", 2,
                    y => y / 0.03937007874015748M,
                    x => x * 0.03937007874015748M,
                    new List<UnitLocalization>()
                    {
                        new UnitLocalization("in/s", "en")
                    }
                    ));

                retVal.Add(new UnitDescription("speedMillimeterProSec",
                    "Text_MillimeterProSec", 1,
                    y => y,
                    x => x,
                    new List<UnitLocalization>()
                    {
                        new UnitLocalization("mm/s", "en")
                    }
                    ));

                return retVal;

            }
        }

        public static UnitDescription InchPerSecond
        {
            get
            {
                // Must match the inch entry in DisplayFormats, since the two are written out
                // separately.
                return new UnitDescription("speedInchProSec",
                    "Text_InchProSec", 2,
                    y => y / 0.03937007874015748M,
                    x => x * 0.03937007874015748M,
                    new List<UnitLocalization>()
                    {
                        new UnitLocalization("in/s", "en")
                    }
                    );
            }
        }

        public static UnitDescription MillimeterPerSecond
        {
            get
            {
                // Its identity conversions make this the format in which Speed keeps its values,
                // so a change here alters every stored speed.
                return new UnitDescription("speedMillimeterProSec",
                    "Text_MillimeterProSec", 1,
                    y => y,
                    x => x,
                    new List<UnitLocalization>()
                    {
                        new UnitLocalization("mm/s", "en")
                    });

            }
        }

        public static UnitDescription BaseFormat
        {
            get
            {
                return MillimeterPerSecond;
            }
        }

    }
}
