using System.Collections.Generic;
using Norlerex.DataExchange.View.Infrastructure.Language;

namespace Norlerex.DataExchange.View.Infrastructure.Model
{
    /// <summary>
    /// What to convert and where to: shared by the console, the window and the converters.
    /// </summary>
    public class GlobalInputParameters
    {
        public List<FileToConvert> FilesToConvert { get; } = new List<FileToConvert>();

        public bool OverwriteExistingFiles { get; set; }

        public OutputFormatsLanguageEntry SelectedOutputFormat { get; set; }

        public string OutputDirectory { get; set; }

        public bool SaveMetadata { get; set; }
    }

    public class FileToConvert
    {
        public FileToConvert(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        public ConversionResult ConversionResult { get; set; } = ConversionResult.Pending;
    }

    public enum ExitCodes
    {
        Success = 0,
        LicenceInvalid = 1
    }
}
