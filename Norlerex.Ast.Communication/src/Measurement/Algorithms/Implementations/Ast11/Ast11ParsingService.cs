/*
 * Parses the Ast11 measurement listing page, which comes in two styles. A page containing the
 * "function Update()" script lists curve files as javascript:Download links, and each becomes one
 * entry after a fixed graph.bin entry. Any other page goes through the inherited check, which
 * yields either no measurements or the single default graph.bin. Every entry is stamped
 * HardwareType.Ast11, even when this parser serves Ast10 hardware.
 */
using System;
using System.Text.RegularExpressions;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.Infrastructure.Extensions;
using Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast5;
using Norlerex.Ast.Communication.Measurement.Model;
using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast11
{
    ///<inheritdoc cref="Ast5ParsingService"/>
    public class Ast11ParsingService : Ast5ParsingService
    {
        /// <summary>
        /// Captures the quoted Download argument as identifier and the following link text as
        /// displayname; the display name cannot contain '/'. For
        /// javascript:Download('/mnt/mmc/curvedata/c1.bin')"&gt;c1.bin it gives identifier
        /// "/mnt/mmc/curvedata/c1.bin" and display name "c1.bin".
        /// </summary>
        private static readonly Regex RegexCurveFiles =
            new Regex("javascript:Download\\('(?<identifier>(?:\\w|[-_:/\\(\\) .])+)'\\)\">(?<displayname>(?:\\w|[-_:\\(\\) .])+)");

        ///<inheritdoc cref="Ast5ParsingService"/>
        protected override string NoFilesAvailableText => "<div style=\"visibility:hidden\">";

        ///<inheritdoc cref="Ast5ParsingService"/>
        public override RecordedMeasurements Parse(string siteContent)
        {
            // Only a position above 0 counts, so a page that begins with the marker is also
            // handled as an old controller page.
            if (siteContent.IndexOf("function Update()", StringComparison.InvariantCultureIgnoreCase) <= 0)
            {
                return HandleOldControllerVersion(siteContent);
            }

            if (!RegexCurveFiles.IsMatch(siteContent))
            {
                // A new-style page without Download links yields an empty list, without the
                // graph.bin entry.
                return new RecordedMeasurements();
            }

            return GetAllRecordedMeasurements(siteContent);
        }

        private RecordedMeasurements HandleOldControllerVersion(string siteContent)
        {
            if (siteContent.GetSiteTitle().IsTheSameIgnoreCase("Error")
                || siteContent.IndexOf(NoFilesAvailableText, StringComparison.OrdinalIgnoreCase) > -1)
            {
                return new RecordedMeasurements();
            }

            return ReturnSingleMeasurement();
        }

        private static RecordedMeasurements GetAllRecordedMeasurements(string siteContent)
        {
            var recordedMeasurements = new RecordedMeasurements();

            // graph.bin is listed first, once at least one link exists.
            AppendNewMeasurement("graph.bin", "/mnt/mmc/curvedata/graph.bin", recordedMeasurements);

            foreach (Match match in RegexCurveFiles.Matches(siteContent))
            {
                var identifier = match.Groups["identifier"].Value;

                // Links ending in .tar, in any case, are skipped; ".tar.gz" names end in .gz and
                // are kept.
                if (identifier.EndsWith(".tar", StringComparison.InvariantCultureIgnoreCase))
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
                DetectedHardwareType = HardwareType.Ast11,
                DisplayName = displayName,
                Identifier = identifier,
            };

            measurementList.AddMeasurement(measurement);
        }
    }
}
