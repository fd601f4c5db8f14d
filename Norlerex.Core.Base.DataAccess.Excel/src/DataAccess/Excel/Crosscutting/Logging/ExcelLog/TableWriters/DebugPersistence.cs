/*
 * Appends debug messages as rows to the workbook's "Debug" sheet. A LastRowWrittenHandler holds
 * the row position: Save first runs its detection step against the sheet, then writes the date,
 * title, message and parameters into columns 0 to 3, then increases the index so that the next
 * message goes one row lower.
 */
using System.Globalization;
using System.Text;
using Norlerex.Core.Base.Crosscutting.Logging.Model.Messages;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;

namespace Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Logging.ExcelLog.TableWriters
{
    /// <summary>
    /// Schreibt eine Debug-Nachricht in ein bestimmtes Tabellenblatt.
    /// </summary>
    public class DebugPersistence
    {
        private readonly LastRowWrittenHandler LastRowWritten;
        private readonly IExcelSheet Sheet;

        public DebugPersistence(IExcelWorkbook workbook)
        {
            Sheet = workbook.Sheets.GetWorkSheet("Debug");
            LastRowWritten = new LastRowWrittenHandler();
        }

        /// <summary>
        /// Gets the last row that has been written.
        /// </summary>
        public int? LastWrittenRow => LastRowWritten.LastRowWritten;

        /// <summary>
        /// Speichert die Debug-Nachricht im Tabellenblatt.
        /// </summary>
        public void Save(DebugMessage message)
        {
            // Detection must run before RowToWrite is read, and the increase after the write; if
            // the order changes, a row is overwritten or skipped.
            LastRowWritten.DetectLastWrittenRowIndexIfNecessary(Sheet);
            WriteObjectInRow(message);
            LastRowWritten.IncreaseRowIndex();
        }

        private void WriteObjectInRow(DebugMessage message)
        {
            var rowIndex = LastRowWritten.RowToWrite;

            // The date text depends on the current culture of the machine that writes the log.
            Sheet.Cells[rowIndex, 0].Value = message.Date.ToString(CultureInfo.CurrentCulture);
            Sheet.Cells[rowIndex, 1].Value = message.Title;
            Sheet.Cells[rowIndex, 2].Value = message.Message;

            // Each parameter is followed by a space, so ["a", "b"] becomes "a b "; null Parameters
            // leaves an empty string in column 3.
            var parameters = new StringBuilder();
            if (message.Parameters != null)
            {
                foreach (var item in message.Parameters)
                {
                    parameters.Append(item);
                    parameters.Append(" ");
                }
            }

            Sheet.Cells[rowIndex, 3].Value = parameters.ToString();
        }
    }
}
