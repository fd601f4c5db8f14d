/*
 * Wraps the cell list of one CSV record so callers can read it through the row interface, either
 * by enumerating it or by zero-based column index.
 */
using System.Collections.Generic;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Csv;

public class CsvRow : IExcelRow
{
    private readonly List<CsvCell> HiddenCells;

    public CsvRow(List<CsvCell> cells)
    {
        HiddenCells = cells;
    }

    public IEnumerable<IExcelCell> Cells => HiddenCells;

    /// <summary>
    /// Indexes straight into the list, so a column past this record's field count throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public IExcelCell this[int column] => HiddenCells[column];

    public bool IsBlank { get; }

    public double RowHeight { get; set; }

    /// <summary>
    /// Gets the style for the row.
    /// </summary>
    public IExcelRowStyle Style { get; }
}
