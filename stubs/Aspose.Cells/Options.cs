// Stand-in for the Aspose.Cells load and save options and format enums (the package is not
// served; see README's stand-ins). The enum numbers are the ones the callers' own ExcelFormat uses.
using System.Text;

namespace Aspose.Cells
{
    public enum LoadFormat
    {
        Auto = 0,
        Csv = 1,
        Xlsx = 6,
        TabDelimited = 11
    }

    public enum SaveFormat
    {
        Auto = 0,
        Csv = 1,
        Xlsx = 6,
        TabDelimited = 11,
        Pdf = 13
    }

    public enum FileFormatType
    {
        Csv = 1,
        Xlsx = 6,
        TabDelimited = 11
    }

    public class LoadOptions
    {
        public LoadOptions() : this(LoadFormat.Auto)
        {
        }

        public LoadOptions(LoadFormat loadFormat)
        {
            LoadFormat = loadFormat;
        }

        public LoadFormat LoadFormat { get; }

        /// <summary>Formulas are parsed when they are evaluated; kept for the callers.</summary>
        public bool ParsingFormulaOnOpen { get; set; } = true;

        /// <summary>Encrypted workbooks are not read by this stand-in; kept for the callers.</summary>
        public string Password { get; set; }
    }

    /// <summary>Reading a text file: SeparatorString wins over Separator; ',' when neither is set.</summary>
    public class TxtLoadOptions : LoadOptions
    {
        public TxtLoadOptions() : base(LoadFormat.Csv)
        {
        }

        public char Separator { get; set; }
        public string SeparatorString { get; set; }
        public Encoding Encoding { get; set; }
        /// <summary>Fields starting with '=' are taken as formulas.</summary>
        public bool HasFormula { get; set; }

        internal string GetSeparator() =>
            !string.IsNullOrEmpty(SeparatorString) ? SeparatorString : Separator != '\0' ? Separator.ToString() : ",";
    }

    public abstract class SaveOptions
    {
        protected SaveOptions(SaveFormat saveFormat)
        {
            SaveFormat = saveFormat;
        }

        public SaveFormat SaveFormat { get; }
    }

    public class TxtSaveOptions : SaveOptions
    {
        public TxtSaveOptions(SaveFormat saveFormat) : base(saveFormat)
        {
        }

        public char Separator { get; set; } = ',';
        public Encoding Encoding { get; set; } = Encoding.UTF8;
    }
}
