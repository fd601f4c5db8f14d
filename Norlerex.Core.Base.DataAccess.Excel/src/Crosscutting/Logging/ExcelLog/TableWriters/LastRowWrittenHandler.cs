/*
 * Tracks the index of the last filled row of a sheet, where row 0 is a header. The first detection
 * call counts filled rows until the first blank one; later calls return at once, and the value
 * then changes only through IncreaseRowIndex.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;

namespace Norlerex.Core.Base.Crosscutting.Logging.ExcelLog.TableWriters
{
    public class LastRowWrittenHandler
    {
        /// <summary>
        /// Valid only after detection; while LastRowWritten is null, .Value throws.
        /// </summary>
        public int RowToWrite => LastRowWritten.Value + 1;      
        public int? LastRowWritten { get; private set; }
    

        public void DetectLastWrittenRowIndexIfNecessary(IExcelSheet sheet)
        {
            if (LastRowWritten != null)
            {
               return;
            }
            // Example: a header plus two data rows, then a blank row, counts 3 and then drops to
            // 2, so RowToWrite is 3. A sheet whose first row is blank stays at 0, so writing
            // starts at row 1.
            LastRowWritten = 0;
            foreach (var row in sheet.Rows)
            {
                if (row.IsBlank == true)
                {
                    break;
                }
                LastRowWritten++;
            }

            //First Row (Header) is always filled, so it's never blank
            if(LastRowWritten > 0)
            {
                LastRowWritten--;
            }
        }
        public void IncreaseRowIndex()
        {
            LastRowWritten++;
        }
       
    }
}
