/*
 * Presents a CSV stream as a workbook whose sheet collection is built from that stream when the
 * workbook is constructed. The workbook reports its format as Csv.
 */
using System;
using System.IO;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Csv;

public class CsvWorkBook : IExcelWorkbook
{
    /// <summary>
    /// Hands the stream to CsvWorkSheetCollection, which wraps it in its single CsvSheet, so the
    /// stream has to be usable at this point.
    /// </summary>
    public CsvWorkBook(Stream stream)
    {
        Sheets = new CsvWorkSheetCollection(stream);
    }

    #region IDisposable Members

    /// <summary>
    /// Nothing is released here, and this method does not dispose the stream passed to the
    /// constructor.
    /// </summary>
    public void Dispose()
    {
    }

    #endregion

    public IExcelWorkSheetCollection Sheets { get; }

    public void Save(string fileName)
    {
        throw new NotImplementedException();
    }

    public void Save(string fileName, ExcelFormat format)
    {
        throw new NotImplementedException();
    }

    public void Save(string fileName, CsvSaveOptions options)
    {
        throw new NotImplementedException();
    }

    public void CalculateFormula()
    {
        throw new NotImplementedException();
    }
    public MemoryStream SaveToStream()
    {
        throw new NotImplementedException();
    }

    public MemoryStream SaveToStream(ExcelFormat format)
    {
        throw new NotImplementedException();
    }
    public ExcelFormat FileFormat => ExcelFormat.Csv;
}
