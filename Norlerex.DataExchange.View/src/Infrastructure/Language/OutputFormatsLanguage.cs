using System.Collections.Generic;

namespace Norlerex.DataExchange.View.Infrastructure.Language
{
    /// <summary>
    /// The output formats a file can be converted to.
    /// </summary>
    public class OutputFormatsLanguage
    {
        public List<OutputFormatsLanguageEntry> OutputFormats { get; } = new List<OutputFormatsLanguageEntry>
        {
            new OutputFormatsLanguageEntry("Text_OutputFormatCsv", "csv")
        };
    }

    public class OutputFormatsLanguageEntry
    {
        public OutputFormatsLanguageEntry(string displayText, string fileExtensionWithoutDot)
        {
            DisplayText = displayText;
            FileExtensionWithoutDot = fileExtensionWithoutDot;
        }

        public string DisplayText { get; }

        public string FileExtensionWithoutDot { get; }
    }
}
