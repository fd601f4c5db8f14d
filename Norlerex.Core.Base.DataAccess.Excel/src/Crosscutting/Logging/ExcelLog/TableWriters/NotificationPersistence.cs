/*
 * Appends NotificationMessage rows to the "Notification" worksheet. It uses the same detect-once,
 * then increment scheme as the other table writers. Each row holds the date, the title, the
 * message and the space-joined parameters in columns 0 to 3.
 */
using Norlerex.Core.Base.Crosscutting.Logging.Model.Messages;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using System.Globalization;
using System.Text;

namespace Norlerex.Core.Base.Crosscutting.Logging.ExcelLog.TableWriters
{
    public class NotificationPersistence
    {
        private readonly IExcelSheet Sheet;
        private readonly LastRowWrittenHandler LastRowWritten;

        /// <summary>
        /// Null until the first Save; after that, it is the index of the last row this instance
        /// wrote or found filled.
        /// </summary>
        public int? LastWrittenRow => LastRowWritten.LastRowWritten;

        public NotificationPersistence(IExcelWorkbook workbook)
        {
            Sheet = workbook.Sheets.GetWorkSheet("Notification");
            LastRowWritten = new LastRowWrittenHandler();
        }
        public void Save(NotificationMessage message)
        {
            // Scans the sheet only on the first call; each instance has its own handler, so two
            // instances on one sheet would not see each other's rows.
            LastRowWritten.DetectLastWrittenRowIndexIfNecessary(Sheet);
            WriteObjectInRow(message);
            LastRowWritten.IncreaseRowIndex();
        }

        private void WriteObjectInRow(NotificationMessage message)
        {
            int row = LastRowWritten.RowToWrite;
            Sheet.Cells[row, 0].Value = message.Date.ToString(CultureInfo.CurrentCulture);
            Sheet.Cells[row, 1].Value = message.Title;
            Sheet.Cells[row, 2].Value = message.Message;
            // ["x"] gives "x ", and null Parameters give an empty cell value.
            var sb = new StringBuilder();
            if (message.Parameters != null)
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
