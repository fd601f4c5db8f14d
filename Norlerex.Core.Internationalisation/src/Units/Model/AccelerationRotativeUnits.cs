/*
 * Describes rotative acceleration for display and storage, with every unit in rad/s². Each getter
 * builds new UnitDescription objects, so the display entry and the named unit match only by their
 * field values. Callers convert between stored and shown values through the fromBaseUnit and
 * toBaseUnit delegates.
 */
using Norlerex.Core.Internationalisation.Units.Infrastructure;
using System.Collections.Generic;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    /// <summary>
    /// Only one display unit exists, so conversions here never change a value.
    /// </summary>
    public static class AccelerationRotativeUnits
    {
        public static List<UnitDescription> DisplayFormats
        {
            get
            {
                var formats = new List<UnitDescription>();
                // The order index is 2 even though this is the only entry, so sorting by order
                // index still puts it first.
                formats.Add(new UnitDescription(
                      identifier: "accrotativeRadiant"
                    , description: "Text_RadiantPerSecond"
                    , orderIndex: 2
                    , fromBaseUnit: (y =>
                    {
                        return y;
                    })
                    , toBaseUnit: (x =>
                    {
                        return x;
                    })
                    , localizations: new List<UnitLocalization> { new UnitLocalization("rad/s²", "en") }));

                return formats;
            }
        }

        /// <summary>
        /// A fresh instance on every access; keep it in step with the display list entry.
        /// </summary>
        public static UnitDescription RadiantPerSeconds => new UnitDescription(
              identifier: "accrotativeRadiant"
            , description: "Text_RadiantPerSecond"
            , orderIndex: 2
            , fromBaseUnit: (y =>
            {
                return y;
            })
            , toBaseUnit: (x =>
            {
                return x;
            })
            , localizations: new List<UnitLocalization> { new UnitLocalization("rad/s²", "en") });

        /// <summary>
        /// Each access reads RadiantPerSeconds again and so yields a separate instance; because
        /// stored values are kept in this same unit, both delegates pass values through unchanged.
        /// </summary>
        public static UnitDescription BaseFormat => RadiantPerSeconds;
    }
}
