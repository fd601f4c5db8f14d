/*
 * Treats a CSV source as exactly one sheet. Every lookup returns the same CsvSheet built from the
 * stream, whatever name is asked for, and enumeration yields just that sheet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Csv;

internal class CsvWorkSheetCollection : IExcelWorkSheetCollection
{
    private readonly CsvSheet Sheet;

    public CsvWorkSheetCollection(Stream stream)
    {
        Sheet = new CsvSheet(stream);
    }

    /// <summary>
    /// A new one-element list is built on each call, so enumerating always yields exactly the one
    /// sheet.
    /// </summary>
    public IEnumerator<IExcelSheet> GetEnumerator()
    {
        var sheets = new List<IExcelSheet>();
        sheets.Add(Sheet);
        return sheets.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Returns true for any name, null included, because every name resolves to the single sheet.
    /// </summary>
    public bool HasWorkSheet(string sheetName)
    {
        return true;
    }

    public IExcelSheet GetWorkSheet(string sheetName)
    {
        return Sheet;
    }

    public IExcelSheet AddSheet(string sheetName)
    {
        throw new NotImplementedException();
    }

    public void CopyWorkSheet(string originalSheet, string destinationSheet)
    {
        throw new NotImplementedException();
    }

    public void Clear()
    {
        throw new NotImplementedException();
    }
}
