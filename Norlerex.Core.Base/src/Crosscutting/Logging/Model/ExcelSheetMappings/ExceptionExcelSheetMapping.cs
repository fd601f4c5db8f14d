/*
 * Fixed zero-based positions of the exception entry fields in the log sheet, eight in all, from Id
 * through StackTrace.
 */
namespace Norlerex.Core.Base.Crosscutting.Logging.Model.ExcelSheetMappings
{
    public static class ExceptionExcelSheetMapping
    {
        public const int Id = 0;
        public const int ParentId = 1;
        public const int Date = 2;
        public const int Classification = 3;
        public const int Title = 4;
        public const int Message = 5;
        public const int Source = 6;
        public const int StackTrace = 7;
    }
}
