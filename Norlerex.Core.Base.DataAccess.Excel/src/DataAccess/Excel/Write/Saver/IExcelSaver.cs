/*
 * Contract for saving an Aspose workbook; the implementation chooses the destination.
 */
using Aspose.Cells;

namespace Norlerex.Core.Base.DataAccess.Excel.Write.Saver
{
    public interface IExcelSaver
    {
        void Save(Workbook workbook);
    }
}
