/*
 * Wraps a CSV stream as a sheet by having ReadCsvFile parse it and storing the resulting rows in
 * Rows at construction. Both constructors follow the same path and differ only in whether a
 * separator is passed to the reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.CellRanges;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Columns;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using Range = Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets.Range;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Csv;

/// <summary>
/// The whole stream is read and parsed while the object is being built, and the stream is disposed
/// afterwards.
/// </summary>
public class CsvSheet : IExcelSheet
{
    /// <summary>
    /// No separator is passed, so splitting follows whatever ReadCsvFile uses when none is given.
    /// </summary>
    public CsvSheet(Stream stream)
    {
        Rows = new ReadCsvFile(stream).GetAllRows();
    }

    /// <summary>
    /// The separator goes to ReadCsvFile as given, for files split by a different delimiter.
    /// </summary>
    public CsvSheet(Stream stream, string separator)
    {
        Rows = new ReadCsvFile(stream, separator).GetAllRows();
    }

    /// <summary>
    /// Only Rows is filled; the other properties stay at their defaults unless set later.
    /// </summary>
    public ISheetPrintOptions PrintOptions { get; }

    public string Name { get; set; }

    public bool IsVisible { get; set; }

    public IExcelCellCollection Cells { get; }

    /// <summary>
    /// Rows has only a getter, so the constructors are the only place it can be assigned, and
    /// callers see the collection GetAllRows returned.
    /// </summary>
    public IExcelRowCollection Rows { get; }

    public IExcelColumnCollection Columns { get; }

    /// <summary>
    /// Range is the contract type named in the using alias, not System.Range, which the System
    /// import would otherwise make ambiguous.
    /// </summary>
    public Range DataRange { get; }

    public void SetColumnWidth(int columnIndex, double width)
    {
        throw new NotImplementedException();
    }

    public double GetColumnWidth(int columnIndex)
    {
        throw new NotImplementedException();
    }

    public IExcelCellRange CreateCellRange(int firstRow, int firstColumn, int rowCount, int columnCount)
    {
        throw new NotImplementedException();
    }

    public void AutoFitColumns()
    {
        throw new NotImplementedException();
    }

    public void CopyRow(int sourceIndex, int destinationIndex)
    {
        throw new NotImplementedException();
    }

    public void DeleteRow(int rowIndex)
    {
        throw new NotImplementedException();
    }

    public IExcelCell FindCellInCellAreaByCellValue(string searchString, string startCellName, string endCellName)
    {
        throw new NotImplementedException();
    }

    public List<IExcelCell> FindAllCellsInCellAreaByCellValue(string searchString, string startCellName, string endCellName)
    {
        throw new NotImplementedException();
    }

    public IEnumerable<IExcelCell> GetCellRange(string cellRange)
    {
        throw new NotImplementedException();
    }
}
