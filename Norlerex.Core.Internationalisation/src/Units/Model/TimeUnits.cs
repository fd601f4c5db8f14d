using Norlerex.Core.Internationalisation.Units.Infrastructure;
using System.Collections.Generic;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    /// <summary>
    /// Provides a list of all time round formats
    /// </summary>
    public static class TimeUnits
    {
        /// <summary>
        /// List of all time round formats
        /// Is used to adjust the Value and Unit according the choose set of units (DisplayFormat)
        /// </summary>
        public static List<UnitDescription> DisplayFormats => new List<UnitDescription>()
        {
            new UnitDescription("angle" + nameof(Milliseconds), "Text_Millisekunden", 0, (y=>y), (x=>x), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("ms", "en")
                                                                                                })
        };

        /// <summary>
        /// This is the base unit: both conversions are identity and the precision is 0.
        /// DisplayFormats repeats this definition, so change both together.
        /// </summary>
        public static UnitDescription Milliseconds => new UnitDescription("angle" + nameof(Milliseconds), "Text_Millisekunden", 0, (y => y), (x => x), new List<UnitLocalization>()
                                                                                                {
                                                                                                    new UnitLocalization("ms", "en")
                                                                                                });
        /// <summary>
        /// Like every member here, this builds a new instance on each read, so two reads are never
        /// the same reference.
        /// </summary>
        public static UnitDescription BaseFormat => Milliseconds;
    }
}
