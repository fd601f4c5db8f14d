/*
 * Restyles a row cell by cell over ExcelRow.Cells, so columns beyond the row's column count are
 * left alone.
 */
using System.Drawing;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells.Styles;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Columns;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Rows;

internal class ExcelRowStyle : IExcelRowStyle
{
    private readonly ExcelRow ExcelRow;

    public ExcelRowStyle(ExcelRow excelRow)
    {
        ExcelRow = excelRow;
    }

    public void SetBackgroundColor(Color color)
    {
        foreach (IExcelCell cell in ExcelRow.Cells)
        {
            IExcelCellStyle style = cell.GetStyle();
            style.BackgroundColor = color;
            cell.SetStyle(style);
        }
    }

    /// <summary>
    /// Each cell overlays the same snapshot on its own current style. Borders and other parts the
    /// snapshot does not carry stay as each cell had them.
    /// </summary>
    public void SetCellStyle(IExcelCellStyle cellStyle)
    {
        foreach (IExcelCell cell in ExcelRow.Cells)
        {
            cell.SetStyle(cellStyle);
        }
    }
}
