/*
 * Appends DebugMessage rows to the "Debug" worksheet of a workbook. The sheet is scanned once for
 * its last filled row, and after that a row counter is advanced after each write. Each row holds
 * the date, the title, the message and the parameters joined by spaces.
 */
using Norlerex.Core.Base.Crosscutting.Logging.Model.Messages;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using System.Globalization;
using System.Text;

namespace Norlerex.Core.Base.Crosscutting.Logging.ExcelLog.TableWriters
{
    public class DebugPersistence
    {
        private readonly IExcelSheet Sheet;
        private readonly LastRowWrittenHandler LastRowWritten;

        /// <summary>
        /// Zero-based index of the last row written; null until the first Save.
        /// </summary>
        public int? LastWrittenRow => LastRowWritten.LastRowWritten;

        public DebugPersistence(IExcelWorkbook workbook)
        {
            Sheet = workbook.Sheets.GetWorkSheet("Debug");
            LastRowWritten = new LastRowWrittenHandler();
        }
        public void Save(DebugMessage message)
        {
            // The order matters: RowToWrite is defined only after detection, and the increment
            // makes the next Save use the following row.
            LastRowWritten.DetectLastWrittenRowIndexIfNecessary(Sheet);
            WriteObjectInRow(message);
            LastRowWritten.IncreaseRowIndex();
        }

        private void WriteObjectInRow(DebugMessage message)
        {
            int row = LastRowWritten.RowToWrite;
            Sheet.Cells[row, 0].Value = message.Date.ToString(CultureInfo.CurrentCulture);
            Sheet.Cells[row, 1].Value = message.Title;
            Sheet.Cells[row, 2].Value = message.Message;       
            // Parameters are joined with a trailing space: ["a", "b"] gives "a b ", and a null
            // list leaves the cell as an empty string.
            var sb = new StringBuilder();
            if(message.Parameters != null)
            {
                foreach (var parameter in message.Parameters)
                {
                    sb.Append(parameter);
                    sb.Append(" ");
                }
            }           
            Sheet.Cells[row, 3].Value = sb.ToString();         
        }
    }
}
