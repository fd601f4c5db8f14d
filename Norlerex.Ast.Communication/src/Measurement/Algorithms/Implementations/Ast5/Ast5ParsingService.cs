/*
 * Interprets the listing page of controllers that keep a single curve file. A page titled Error,
 * or one containing the hidden-div marker, yields an empty list; any other page yields the single
 * default graph.bin entry. Ast11ParsingService reuses this check for its older pages and overrides
 * the marker.
 */
using System;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.Infrastructure.Extensions;
using Norlerex.Ast.Communication.Measurement.Model;
using Norlerex.Ast.Communication.Measurement.Services.ParsingService;
using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast5
{
    ///<inheritdoc cref="IParsingService"/>
    public class Ast5ParsingService : IParsingService
    {
        ///<inheritdoc cref="IParsingService"/>
        protected virtual string NoFilesAvailableText => "<div style=\"display:none;\">";

        ///<inheritdoc cref="IParsingService"/>
        public virtual RecordedMeasurements Parse(string siteContent)
        {
            // GetSiteTitle reads only a single-word title, so "Error" can match but a longer title
            // cannot; the marker search ignores case.
            if (siteContent.GetSiteTitle().IsTheSameIgnoreCase("Error")
                || siteContent.IndexOf(NoFilesAvailableText, StringComparison.OrdinalIgnoreCase) > -1)
            {
                return new RecordedMeasurements();
            }

            return ReturnSingleMeasurement();
        }

        protected static RecordedMeasurements ReturnSingleMeasurement()
        {
            var result = new RecordedMeasurements();

            // Always return the default file for AST11 devices. Every other file is overwritten.
            RecordedMeasurement measurement = Ast11DefaultFile();
            result.AddMeasurement(measurement);

            return result;
        }

        /// <summary>
        /// The identifier is the bare file name; Ast11Algorithm adds the /mnt/mmc/curvedata/
        /// directory when it builds the download URL.
        /// </summary>
        private static RecordedMeasurement Ast11DefaultFile()
        {
            var measurement = new RecordedMeasurement();
            measurement.DisplayName = "graph.bin";
            measurement.Identifier = "graph.bin";
            measurement.DetectedHardwareType = HardwareType.Ast11;
            return measurement;
        }
    }
}
