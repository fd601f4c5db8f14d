using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Norlerex.DataExchange.View.Infrastructure.Model;
using Norlerex.FileFormats.Core.Adfs;
using Norlerex.FileFormats.Core.Standard.Model;
using Norlerex.FileFormats.Core.Standard.Model.Parameters;

namespace Norlerex.DataExchange.View.Logic
{
    /// <summary>
    /// Converts an adaptive DFS file (.dfe) into a CSV file in the output folder: the header and
    /// process data first when metadata is saved, then one line per measured point.
    /// </summary>
    public class AdfsFileConverter : IConvertAFile
    {
        private readonly GlobalInputParameters GlobalInputParameters;

        public AdfsFileConverter(GlobalInputParameters globalInputParameters)
        {
            GlobalInputParameters = globalInputParameters;
        }

        public List<string> SupportedExtensions { get; } = new List<string> { ".dfe" };

        public bool IsAst12File(string file)
        {
            return false;
        }

        public void Convert(FileToConvert file)
        {
            try
            {
                IMeasurementContainer container = new AdfsFormat(Path.GetFileNameWithoutExtension(file.FilePath), file.FilePath).Read();
                string target = Path.Combine(GlobalInputParameters.OutputDirectory, container.ContainerName + "." + GlobalInputParameters.SelectedOutputFormat.FileExtensionWithoutDot);
                if (File.Exists(target) && !GlobalInputParameters.OverwriteExistingFiles)
                {
                    file.ConversionResult = ConversionResult.Error;
                    return;
                }

                Directory.CreateDirectory(GlobalInputParameters.OutputDirectory);
                File.WriteAllLines(target, ToCsv(container));
                file.ConversionResult = ConversionResult.Ok;
            }
            catch (Exception)
            {
                file.ConversionResult = ConversionResult.Error;
            }
        }

        private IEnumerable<string> ToCsv(IMeasurementContainer container)
        {
            var lines = new List<string>();
            if (GlobalInputParameters.SaveMetadata)
            {
                lines.AddRange(container.HeaderInformation.Values.Select(v => v.Key + ";" + Text(v.Value)));
                AddProcessData(lines, "", container.ProcessData);
                lines.Add("");
            }

            lines.Add("Serie;X;Y");
            lines.AddRange(container.MeasuredSeries.SelectMany(s => s.Points.Select(p => s.SeriesType + ";" + Text(p.X.ValueInBaseUnit) + ";" + Text(p.Y.ValueInBaseUnit))));
            return lines;
        }

        private static void AddProcessData(List<string> lines, string prefix, IEnumerable<ProcessDataSet> sets)
        {
            foreach (ProcessDataSet set in sets)
            {
                if (set.Value is IEnumerable<ProcessDataSet> children)
                    AddProcessData(lines, prefix + set.TextIdentifier + ".", children);
                else
                    lines.Add(prefix + set.TextIdentifier + ";" + Text(set.Value));
            }
        }

        private static string Text(object value)
        {
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
