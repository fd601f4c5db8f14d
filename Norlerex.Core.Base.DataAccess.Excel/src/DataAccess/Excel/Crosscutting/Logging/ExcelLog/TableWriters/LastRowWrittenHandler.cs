/*
 * Tracks the row index last written in a sheet so rows can be appended: on first use it counts the
 * leading non-blank rows, then each write moves it down by one.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;

namespace Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Logging.ExcelLog.TableWriters
{
    public class LastRowWrittenHandler
    {
        public int? LastRowWritten { get; private set; }
        public int RowToWrite => LastRowWritten.Value + 1;

        public void DetectLastWrittenRowIndexIfNecessary(IExcelSheet sheet)
        {
            if (LastRowWritten.HasValue) return;

            LastRowWritten = 0;

            foreach (var row in sheet.Rows)
            {
                if (row.IsBlank) break;

                LastRowWritten = LastRowWritten + 1;
            }

            // start at zero index
            if (LastRowWritten > 0)
            {
                LastRowWritten = LastRowWritten - 1;
            }
        }

        public void IncreaseRowIndex()
        {
            LastRowWritten = LastRowWritten + 1;
        }
    }
}
