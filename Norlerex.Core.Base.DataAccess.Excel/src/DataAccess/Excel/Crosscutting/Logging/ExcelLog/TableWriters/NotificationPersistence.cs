/*
 * Appends notification messages as rows of the workbook's "Notification" sheet, writing date,
 * title, message and a parameter text into four columns. It uses the same detect, write, advance
 * row sequence as the exception writer, so the row scan happens only on the first save.
 */
using Norlerex.Core.Base.Crosscutting.Logging.Model.Messages;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using System.Globalization;
using System.Text;

namespace Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Logging.ExcelLog.TableWriters
{
    public class NotificationPersistence
    {
        private readonly LastRowWrittenHandler LastRowWritten;
        private readonly IExcelSheet Sheet;

        public NotificationPersistence(IExcelWorkbook workbook)
        {
            // GetWorkSheet returns null when the workbook has no sheet of that name, so the
            // workbook must already contain a "Notification" sheet.
            Sheet = workbook.Sheets.GetWorkSheet("Notification");
            LastRowWritten = new LastRowWrittenHandler();
        }

        public int? LastWrittenRow => LastRowWritten.LastRowWritten;

        public void Save(NotificationMessage message)
        {
            // Detection must come first, because RowToWrite needs LastRowWritten to have a value.
            LastRowWritten.DetectLastWrittenRowIndexIfNecessary(Sheet);
            WriteObjectInRow(message);
            LastRowWritten.IncreaseRowIndex();
        }

        private void WriteObjectInRow(NotificationMessage message)
        {
            int index = LastRowWritten.RowToWrite;

            // The date is written as text in the current culture, so its layout depends on the
            // machine's locale.
            this.Sheet.Cells[index, 0].Value = message.Date.ToString(CultureInfo.CurrentCulture);
            this.Sheet.Cells[index, 1].Value = message.Title;
            this.Sheet.Cells[index, 2].Value = message.Message;
            // Each parameter is followed by one space, so parameters "a" and "b" give "a b " with
            // a trailing space, and null parameters give an empty cell text.
            var parameters = new StringBuilder();
            if (message.Parameters != null)
            {
                foreach (var parameter in message.Parameters)
                {
                    parameters.Append(parameter);
                    parameters.Append(" ");
                }
            }
            this.Sheet.Cells[index, 3].Value = parameters.ToString();
        }
    }
}
