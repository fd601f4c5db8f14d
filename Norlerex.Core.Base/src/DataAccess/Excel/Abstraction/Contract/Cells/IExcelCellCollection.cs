/*
 * Contract for indexed cell access and the data extent, and for copying a block of values into a
 * two-dimensional array.
 */
namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells
{
    public interface IExcelCellCollection
    {
        IExcelCell this[int row, int column] { get; }

        int MaxDataColumn { get; }

        int MaxDataRow { get; }

        object[,] ExportArray(int firstRow, int firstColumn, int totalRows, int totalColumns);
    }
}
