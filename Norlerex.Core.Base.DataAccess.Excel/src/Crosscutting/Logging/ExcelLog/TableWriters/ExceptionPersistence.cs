/*
 * Appends ExceptionMessage rows to the "Exception" worksheet. The free row is found through a
 * LastRowWrittenHandler that scans the sheet once and then counts writes. Each row holds the id,
 * the parent id, the date, the classification, the title, the message, the source and the stack
 * trace in columns 0 to 7.
 */
using Norlerex.Core.Base.Crosscutting.Logging.Model.Messages;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using System;
using System.Globalization;


namespace Norlerex.Core.Base.Crosscutting.Logging.ExcelLog.TableWriters
{
    public class ExceptionPersistence
    {
        private readonly IExcelSheet Sheet;
        private readonly LastRowWrittenHandler LastRowWritten;

        /// <summary>
        /// Null until the first Save triggers detection.
        /// </summary>
        public int? LastWrittenRow => LastRowWritten.LastRowWritten;

        public ExceptionPersistence(IExcelWorkbook workbook)
        {
            Sheet = workbook.Sheets.GetWorkSheet("Exception");       
            LastRowWritten = new LastRowWrittenHandler();
        }

        public void Save(ExceptionMessage message)
        {
            // Detection has to come before the write, because RowToWrite reads
            // LastRowWritten.Value.
            LastRowWritten.DetectLastWrittenRowIndexIfNecessary(Sheet);
            WriteObjectInRow(message);
            LastRowWritten.IncreaseRowIndex();
        }

        private void WriteObjectInRow(ExceptionMessage message)
        {
            int row = LastRowWritten.RowToWrite;
            Sheet.Cells[row, 0].Value = message.ExceptionId.ToString();
            // Top-level exceptions have an empty ParentId, and their column 1 cell is left unset
            // rather than filled with the zero GUID.
            if(message.ParentId != Guid.Empty)
            {
                Sheet.Cells[row, 1].Value = message.ParentId.ToString();      
            }        
            Sheet.Cells[row, 2].Value = message.Date.ToString(CultureInfo.CurrentCulture);
            // The "G" format writes the enum member name, for example "Runtime" or "Manually".
            Sheet.Cells[row, 3].Value = message.Classification.ToString("G");
            Sheet.Cells[row, 4].Value = message.Title;
            Sheet.Cells[row, 5].Value = message.Message;
            Sheet.Cells[row, 6].Value = message.Source;
            Sheet.Cells[row, 7].Value = message.StackTrace;
        }
    }
}
