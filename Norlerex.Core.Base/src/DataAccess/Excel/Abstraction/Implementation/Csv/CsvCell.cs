/*
 * Holds one parsed CSV field as a cell that keeps its zero-based row and column. ReadCsvFile
 * creates these and CsvRow groups them, and IsEmpty only checks whether the text is null or empty.
 */
using System;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Csv;

public class CsvCell : IExcelCell
{
    /// <summary>
    /// Row and column are stored exactly as passed; ReadCsvFile passes zero-based indexes.
    /// </summary>
    public CsvCell(string cellValue, int row, int column)
    {
        StringValue = cellValue;
        Row = row;
        Column = column;
    }

    public string Name { get { return string.Empty; } }

    public int Row { get; }

    public int Column { get; }

    public string StringValue { get; set; }

    public object? Value { get; set; }

    public string Formula { get; set; }

    public IExcelCellStyle GetStyle()
    {
        throw new NotImplementedException();
    }

    public void SetStyle(IExcelCellStyle style)
    {
        throw new NotImplementedException();
    }

    public void SetCustomStyle(string styleFormat)
    {
        throw new NotImplementedException();
    }

    public bool IsEmpty { get { return string.IsNullOrEmpty(StringValue); } }
}
