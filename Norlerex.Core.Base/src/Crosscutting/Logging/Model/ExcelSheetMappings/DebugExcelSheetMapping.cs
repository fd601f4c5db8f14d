/*
 * Fixed zero-based positions of the debug entry fields in the log sheet.
 */
namespace Norlerex.Core.Base.Crosscutting.Logging.Model.ExcelSheetMappings
{
    public static class DebugExcelSheetMapping
    {
        public const int Date = 0;
        public const int Title = 1;
        public const int Message = 2;
        public const int Parameters = 3;
    }
}
