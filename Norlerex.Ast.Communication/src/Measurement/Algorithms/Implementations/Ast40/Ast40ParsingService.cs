/*
 * Turns the Ast40 curve listing page into RecordedMeasurements stamped HardwareType.Ast40. A page
 * without any javascript:Download link gives an empty list. Otherwise a fixed graph.bin entry
 * comes first, followed by one entry per link.
 */
using System.Text.RegularExpressions;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.Measurement.Model;
using Norlerex.Ast.Communication.Measurement.Services.ParsingService;

namespace Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast40
{
    ///<inheritdoc cref="IParsingService"/>
    public class Ast40ParsingService : IParsingService
    {
        /// <summary>
        /// Same pattern as in Ast11ParsingService: the identifier is the quoted Download argument,
        /// and the display name is the link text that follows, which cannot contain '/'.
        /// </summary>
        private static readonly Regex RegexCurveFiles =
            new Regex("javascript:Download\\('(?<identifier>(?:\\w|[-_:/\\(\\) .])+)'\\)\">(?<displayname>(?:\\w|[-_:\\(\\) .])+)");

        ///<inheritdoc cref="IParsingService"/>
        public RecordedMeasurements Parse(string siteContent)
        {
            if (!RegexCurveFiles.IsMatch(siteContent))
            {
                return new RecordedMeasurements();
            }

            return GetAllRecordedMeasurements(siteContent);
        }

        private static RecordedMeasurements GetAllRecordedMeasurements(string siteContent)
        {
            var recordedMeasurements = new RecordedMeasurements();

            // Added only once a link exists, with the full controller path as identifier so
            // Ast40Algorithm can use it as dlfile unchanged.
            AppendNewMeasurement("graph.bin", "/norlerex/curvedata/graph.bin", recordedMeasurements);

            foreach (Match match in RegexCurveFiles.Matches(siteContent))
            {
                var identifier = match.Groups["identifier"].Value;

                // Case-sensitive substring test: ".tar.gz" anywhere in the identifier drops the
                // link, while ".TAR.GZ" is kept.
                if (identifier.Contains(".tar.gz"))
                {
                    continue;
                }

                var displayname = match.Groups["displayname"].Value;

                AppendNewMeasurement(displayname, identifier, recordedMeasurements);
            }

            return recordedMeasurements;
        }

        private static void AppendNewMeasurement(string displayName, string identifier, RecordedMeasurements measurementList)
        {
            var measurement = new RecordedMeasurement
            {
                DetectedHardwareType = HardwareType.Ast40,
                DisplayName = displayName,
                Identifier = identifier,
            };

            measurementList.AddMeasurement(measurement);
        }
    }
}
