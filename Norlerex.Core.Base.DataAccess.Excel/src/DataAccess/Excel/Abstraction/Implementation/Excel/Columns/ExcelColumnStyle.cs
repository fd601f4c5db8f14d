/*
 * Restyles a column one cell at a time over ExcelColumn.Cells, so only rows up to the column's row
 * count are touched.
 */
using System.Drawing;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Columns;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.Columns;

internal class ExcelColumnStyle : IExcelColumnStyle
{
    private readonly ExcelColumn ExcelColumn;

    public ExcelColumnStyle(ExcelColumn excelColumn)
    {
        ExcelColumn = excelColumn;
    }

    public void SetBackgroundColor(Color color)
    {
        // Read, change and write back for each cell, so each cell's other properties are written
        // back as they were read.
        foreach (IExcelCell cell in ExcelColumn.Cells)
        {
            IExcelCellStyle style = cell.GetStyle();
            style.BackgroundColor = color;
            cell.SetStyle(style);
        }
    }

    public void SetCellStyle(IExcelCellStyle cellStyle)
    {
        foreach (IExcelCell cell in ExcelColumn.Cells)
        {
            cell.SetStyle(cellStyle);
        }
    }
}
