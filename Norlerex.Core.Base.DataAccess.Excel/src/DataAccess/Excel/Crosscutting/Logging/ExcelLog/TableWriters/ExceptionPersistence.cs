/*
 * Appends exception messages as rows of the workbook's "Exception" sheet, writing ids, date,
 * classification, title, message, source and stack trace into eight fixed columns. A row handler
 * finds where existing rows end on the first save and then moves one row down after each save, so
 * later saves do not rescan the sheet.
 */
using Norlerex.Core.Base.Crosscutting.Logging.Model.Messages;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using System.Globalization;

namespace Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Logging.ExcelLog.TableWriters
{
    public class ExceptionPersistence
    {
        private readonly LastRowWrittenHandler LastRowWritten;
        private readonly IExcelSheet Sheet;

        public ExceptionPersistence(IExcelWorkbook workbook)
        {
            // GetWorkSheet returns null when the workbook has no sheet of that name, so the
            // workbook must already contain an "Exception" sheet.
            Sheet = workbook.Sheets.GetWorkSheet("Exception");
            LastRowWritten = new LastRowWrittenHandler();
        }

        public int? LastWrittenRow => LastRowWritten.LastRowWritten;

        public void Save(ExceptionMessage message)
        {
            // Detection must run before the write, because RowToWrite reads LastRowWritten, which
            // has no value until detection sets it.
            LastRowWritten.DetectLastWrittenRowIndexIfNecessary(Sheet);
            WriteObjectInRow(message);
            LastRowWritten.IncreaseRowIndex();
        }

        private void WriteObjectInRow(ExceptionMessage message)
        {
            int index = LastRowWritten.RowToWrite;

            this.Sheet.Cells[index, 0].Value = message.ExceptionId.ToString();
            // The parent column is left empty for a message without a parent.
            if (message.ParentId != Guid.Empty)
            {
                this.Sheet.Cells[index, 1].Value = message.ParentId.ToString();
            }
            // The date is written as text in the current culture, so its layout depends on the
            // machine's locale.
            this.Sheet.Cells[index, 2].Value = message.Date.ToString(CultureInfo.CurrentCulture);
            // The "G" format writes the enum member name, or its number when the value matches no
            // named member.
            this.Sheet.Cells[index, 3].Value = message.Classification.ToString("G");
            this.Sheet.Cells[index, 4].Value = message.Title;
            this.Sheet.Cells[index, 5].Value = message.Message;
            this.Sheet.Cells[index, 6].Value = message.Source;
            this.Sheet.Cells[index, 7].Value = message.StackTrace;
        }
    }
}
