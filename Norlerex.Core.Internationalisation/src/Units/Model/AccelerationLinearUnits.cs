/*
 * Builds the unit descriptions for linear acceleration, each pairing an identifier, a text key, an
 * order index, lambdas to and from the base unit, and a localized symbol. Every getter constructs
 * new objects on each access, so two reads never return the same instance. DisplayFormats repeats
 * the definitions of the two named units instead of reusing them, so an edit to one copy must also
 * be made to the other.
 */
using Norlerex.Core.Internationalisation.Units.Infrastructure;
using System.Collections.Generic;

namespace Norlerex.Core.Internationalisation.Units.Model
{
    public static class AccelerationLinearUnits
    {
        public static List<UnitDescription> DisplayFormats
        {
            get
            {
                var formats = new List<UnitDescription>();
                // Inch is added first although its orderIndex is 2, so list position and
                // orderIndex disagree.
                formats.Add(new UnitDescription(
                      identifier: "accLinearInchProSqareSec"
                    , description: "Text_InchProSquareSec"
                    , orderIndex: 2
                    , fromBaseUnit: (y =>
                    {
                        return y / 0.03937007874015748M;
                    })
                    , toBaseUnit: (x =>
                    {
                        return x * 0.03937007874015748M;
                    })
                    , localizations: new List<UnitLocalization> { new UnitLocalization("in/s²", "en") }));


                // Both lambdas return their input because millimetre per second squared is the
                // base unit.
                formats.Add(new UnitDescription(
                    identifier: "accLinearMillimeterProSquareSec"
                  , description: "Text_MillimeterProSquareSec"
                  , orderIndex: 1
                  , fromBaseUnit: (y =>
                  {
                      return y;
                  })
                  , toBaseUnit: (x =>
                  {
                      return x;
                  })
                  , localizations: new List<UnitLocalization> { new UnitLocalization("mm/s²", "en") }));

               
                return formats;
            }
        }

        public static UnitDescription InchPerSquareSecond => new UnitDescription(
              identifier: "accLinearInchProSqareSec"
            , description: "Text_InchProSquareSec"
            , orderIndex: 2
            , fromBaseUnit: (y =>
            {
                return y / 0.03937007874015748M;
            })
            , toBaseUnit: (x =>
            {
                return x * 0.03937007874015748M;
            })
            , localizations: new List<UnitLocalization> { new UnitLocalization("in/s²", "en") });

        public static UnitDescription MillimeterPerSquareSecond => new UnitDescription(
            identifier: "accLinearMillimeterProSquareSec"
          , description: "Text_MillimeterProSquareSec"
          , orderIndex: 1
          , fromBaseUnit: (y =>
          {
              return y;
          })
          , toBaseUnit: (x =>
          {
              return x;
          })
          , localizations: new List<UnitLocalization> { new UnitLocalization("mm/s²", "en") });

        /// <summary>
        /// The parameterless ConvertToFormat and the one-argument constructor of AccelerationLinear
        /// resolve through this property. Pointing it at another unit changes the unit that every
        /// stored ValueInBaseUnit is taken to be in.
        /// </summary>
        public static UnitDescription BaseFormat => MillimeterPerSquareSecond;

    }
}
