/*
 * Shared numbers for the binary screw-curve format: the fixed screwdriver-name width, the count of
 * item slots in every header, the accepted header tags, and torque factors chosen by unit.
 */
using System.Collections.Generic;

namespace Norlerex.Schraubkurve
{
    static class ScrewingDataConstants
    {
        public const int ScrewdriverNameLength = 16;
        public const int NoOfScrewingDataTypes = 15;

        public const short V0GraphHeaderTag = 0;
        public const short V1GraphHeaderTag = 2;
        public const short V0ViewGraphHeaderTag = 1;
        public const short V1ViewGraphHeaderTag = 3;
       
        /// <summary>
        /// The converter indexes this by (Int32)TorqueUnits, so only unit values 0 to 5 are valid;
        /// index 0 leaves the raw scale unchanged.
        /// </summary>
        public static readonly double[] TorqueFactors = { 1.0, 1.0 * 100.0, 1.0 * 0.7376, 1.0 * 8.85, 1.0 * 0.10197, 1.0 * 10.197 };
        public static readonly List<short> ValidHeaderTags = new List<short>() {
                V0GraphHeaderTag,
                V0ViewGraphHeaderTag,
                V1GraphHeaderTag,
                V1ViewGraphHeaderTag
            };
    }
}
