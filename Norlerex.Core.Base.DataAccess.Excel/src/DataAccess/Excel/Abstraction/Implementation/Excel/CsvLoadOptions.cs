/*
 * Caller-facing CSV load settings that are turned into a new engine text load options object on
 * each call.
 */
namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel
{
    public class CsvLoadOptions
    {
        public char Separator { get; set; }
        public string SeparatorString { get; set; }
        public bool HasFormula { get; set; }
        public System.Text.Encoding Encoding { get; set; } = System.Text.Encoding.Default;

        public Aspose.Cells.TxtLoadOptions AsAsposeTextLoadOptions()
        {
            var options = new Aspose.Cells.TxtLoadOptions { SeparatorString = SeparatorString, Encoding = Encoding, HasFormula = HasFormula };
            // A zero char is treated as unset, so only a real separator char is applied, after
            // SeparatorString has already been copied over.
            if (Separator != '\0')
                options.Separator = Separator;
            return options;
        }
    }
}
