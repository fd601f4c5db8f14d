/*
 * Caller-facing load settings turned into a new engine LoadOptions on each access, with Format
 * cast by number to the engine's load format and formulas parsed on open unless
 * ShouldParseFormulaOnOpen is cleared.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel
{
    public class LoadOptions
    {
        public ExcelFormat Format { get; set; }
        public bool ShouldParseFormulaOnOpen { get; set; } = true;
        public string Password { get; set; }

        internal Aspose.Cells.LoadOptions AsAsposeLoadOptions => new Aspose.Cells.LoadOptions((Aspose.Cells.LoadFormat)Format)
        {
            ParsingFormulaOnOpen = ShouldParseFormulaOnOpen,
            Password = Password
        };
    }
}
