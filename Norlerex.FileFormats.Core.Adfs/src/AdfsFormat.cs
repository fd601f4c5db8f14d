/*
 * Turns an ADFS screwing data file into a measurement container. The file is read by
 * ReadMeasuredValuesFromAdfsFile, each curve becomes a series whose units come from the two
 * mapping classes, AdfsProcessDataInformation adds header and process data, and process step names
 * become annotations. Data given as a byte array are first written to a temporary file, so one
 * file-based reader serves both constructors. Read deletes that temporary file when it finishes,
 * so a second Read on a byte-built instance finds no file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norlerex.Core.Internationalisation.Units.Model;
using Norlerex.FFS.Chart;
using Norlerex.FileFormats.Core.Adfs.Header;
using Norlerex.FileFormats.Core.Adfs.Infrastructure;
using Norlerex.FileFormats.Core.Standard.Model;
using Norlerex.FileFormats.Core.Standard.Model.Series;

namespace Norlerex.FileFormats.Core.Adfs
{
    public class AdfsFormat
    {
        private readonly string ContainerName;
        private readonly string FilePath;
        /// <summary>
        /// Set only by the byte-array constructor; it tells Read to delete FilePath afterwards.
        /// </summary>
        private readonly bool WasLoadedByTemp;
        private readonly ReadMeasuredValuesFromAdfsFile ReadMeasuredValuesFromAdfsFile;
        private readonly MapAdfsSeriesTypesToUnits MapAdfsSeriesTypesToUnits = new MapAdfsSeriesTypesToUnits();
        private readonly MapAdfsSeriesTypes MapAdfsSeriesTypes = new MapAdfsSeriesTypes();

        public AdfsFormat(string containerName, string filePath)
        {
            FilePath = filePath;
            ContainerName = containerName;
            ReadMeasuredValuesFromAdfsFile = new ReadMeasuredValuesFromAdfsFile(filePath);
        }

        public AdfsFormat(string containerName, byte[] fileData)
        {
            // GetTempFileName creates an empty file to reserve a unique name. The data go to that
            // name plus ".dfe", and the reserved empty file is removed.
            string placeholderFile = Path.GetTempFileName();
            FilePath = placeholderFile + ".dfe";
            File.Delete(placeholderFile);
            File.WriteAllBytes(FilePath, fileData);
            WasLoadedByTemp = true;

            ContainerName = containerName;
            ReadMeasuredValuesFromAdfsFile = new ReadMeasuredValuesFromAdfsFile(FilePath);
        }

        public IMeasurementContainer Read()
        {
            ScrewingDataConverter fileContent = ReadMeasuredValuesFromAdfsFile.ReadFile();

            // Conversion reads the raw bytes from FilePath again, so it must happen before the
            // temporary file is deleted below.
            MeasurementContainer converted = ConvertFileContent(fileContent);
            AppendStepNames(fileContent, converted);

            if (WasLoadedByTemp)
            {
                File.Delete(FilePath);
            }

            return converted;
        }

        private MeasurementContainer ConvertFileContent(ScrewingDataConverter fileContent)
        {
            var measurementContainer = new MeasurementContainer(ContainerName, File.ReadAllBytes(FilePath));
            measurementContainer.ContainerName = ContainerName;
            foreach (var singleGraph in fileContent.FFSCurves)
            {
                var measuredSerie = ToSingle(singleGraph);
                // Curves with a non-zero UserLevel are still added, but they are flagged as
                // internal.
                if (singleGraph.UserLevel != 0)
                {
                    measuredSerie.IsInternalCurve = true;
                }

                measurementContainer.AddSerie(measuredSerie);
            }

            // Any exception inside this call is discarded, so a container with curves is still
            // returned when header or process data fail.
            ProcessProcessDataInformation(fileContent, measurementContainer);
            measurementContainer.HardwareInformation.ScrewDriverClearName = "adaptive DFS";
            measurementContainer.HardwareInformation.TorqueMaximalInNewtonMetre = MaximumTorqueAdfs;
            // These values are fixed for every ADFS file: 15 maximum torque and 0.25 ms between
            // samples.
            measurementContainer.HardwareInformation.SamplingTimeInMillisecondsBetweenTwoDiscreteValues = 0.25M;
            return measurementContainer;
        }

        private MeasuredSerie ToSingle(Curve singleGraph)
        {
            // An unmapped display name throws KeyNotFoundException, which aborts the whole Read.
            SeriesType singleGraphType = MapAdfsSeriesTypes.GetMapping(singleGraph.DisplayName);
            var single = new MeasuredSerie(new Norlerex.Core.Internationalisation.Units.Model.Time(), UnitY(singleGraphType))
            {
                SeriesType = singleGraphType
            };

            foreach (var point in singleGraph.DisplayCurvePoints)
            {
                // X values keep their raw number as NoUnit, while the series declares Time for its
                // X axis.
                NoUnit valueXWithUnits = new NoUnit((decimal)point.Key);
                // The dynamic cast converts the point value at run time, whatever its static type;
                // a value with no conversion to double throws.
                double value = (double)(dynamic)point.Value;
                var valueYWithUnits = MapAdfsSeriesTypesToUnits.Map(single.SeriesType, (decimal)value);
                ConvertToMilliampere(valueYWithUnits);
                single.AddPoint(new MeasuredPoint(valueXWithUnits, valueYWithUnits));
            }

            return single;
        }

        /// <summary>
        /// Divides the base-unit value of any Current by 1000, so 1500 becomes 1.5; values of other
        /// units are left unchanged.
        /// </summary>
        private static void ConvertToMilliampere(Norlerex.Core.Internationalisation.Units.Infrastructure.IUnit valueYWithUnits)
        {
            if (valueYWithUnits.BaseFormat.Id == new Current().BaseFormat.Id)
            {
                valueYWithUnits.ValueInBaseUnit = valueYWithUnits.ValueInBaseUnit / 1000;
            }
        }

        /// <summary>
        /// Builds a unit object for zero only to give the series its Y unit.
        /// </summary>
        private Norlerex.Core.Internationalisation.Units.Infrastructure.IUnit UnitY(SeriesType type)
        {
            return MapAdfsSeriesTypesToUnits.Map(type, decimal.Zero);
        }

        /// <summary>
        /// Only the first ProcessStep series gets annotations; with none, the step names are
        /// dropped. Each name entry's key and value become one Annotation.
        /// </summary>
        private static void AppendStepNames(ScrewingDataConverter allCurves, IMeasurementContainer converted)
        {
            var processStepSerie = converted.MeasuredSeries.FirstOrDefault(c => c.SeriesType == SeriesType.ProcessStep);
            if (processStepSerie == null)
                return;

            foreach (var name in allCurves.ProcessStepNames)
            {
                var annotation = new Annotation(name.Key, name.Value);
                processStepSerie.AnnotationsForUser.Add(annotation);
            }
        }
        private static void ProcessProcessDataInformation(ScrewingDataConverter fileContent, MeasurementContainer container)
        {
            try
            {
                var processor = new AdfsProcessDataInformation(fileContent, container);
                processor.Process();
            }
            catch (System.Exception)
            {
            }
        }

        private static readonly decimal MaximumTorqueAdfs = 15;
    }
}
