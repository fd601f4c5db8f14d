using System;
using System.IO;
using nCommonInterfaces;
using nNorlerexFileEntryLib;
using System.IO.Compression;
using System.Collections.Concurrent;

namespace Norlerex.FFS.Chart
{
    /// <summary>
    /// Handles the Curve Part of the Chart File
    /// </summary>
    public class V2CurveHandler
    {
        /// <summary>
        /// Read the Curve From the Binary Reader
        /// </summary>
        public static Curve ReadCurve(BinaryReader br, uint curveID = IdentifierDefinitions.ID_Curve)
        {
            // The entry maps only ID 101 to a type, so any other curve ID leaves the entry without
            // a known type.
            var fileEntry = new FileEntry(ToType, ToTypeId);
            // Go to Start
            fileEntry.readNextFrom(br, curveID);

            // The cast throws if the entry object is of another type; only a null entry object
            // reaches the null branch.
            var curvev1 = (iCurvev1)fileEntry.getEntryObject();
            if (curvev1 != null)
            {
                var curve = new Curve();
                curvev1.SetValues(curve);
                return curve;
            }

            return null;
        }

        // Whitelist of possible FileEntryIDs
        private static bool CurveWhitelistFun(uint nr)
        {
            // Accepts IDs 100 to 199.
            return nr >= 100 && nr < 200;
        }

        // From Type to ID
        private static uint ToTypeId(System.Type t)
        {
            // Every type maps to 101, the only curve ID that ToType knows.
            return IdentifierDefinitions.ID_Curve;
        }

        private static System.Type ToType(uint nr)
        {
            switch (nr)
            {
                case IdentifierDefinitions.ID_Curve:
                    return typeof(iCurvev1);
                default:
                    return null;
            }
        }
    }
}
