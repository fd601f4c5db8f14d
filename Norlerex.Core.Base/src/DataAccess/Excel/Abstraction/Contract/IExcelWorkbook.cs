/*
 * Contract for an open workbook that owns its sheets. It can save to a file or to a memory stream
 * in a chosen format, or to CSV with options, and it can recalculate formulas. The workbook is
 * disposable.
 */
using System;
using System.IO;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract
{
    /// <summary>
    /// Output formats with explicit numeric values that are not consecutive.
    /// </summary>
    public enum ExcelFormat
    {
        Auto = 0,
        Csv = 1,
        Excel97To2003 = 5,
        Xlsx = 6,
        TabDelimited = 11,
        Html = 12,
        Pdf = 13
    }
    public interface IExcelWorkbook : IDisposable
    {
        IExcelWorkSheetCollection Sheets { get; }

        void Save(string fileName);
        void Save(string fileName, ExcelFormat format);
        void Save(string fileName, CsvSaveOptions options);
        void CalculateFormula();
        MemoryStream SaveToStream();
        MemoryStream SaveToStream(ExcelFormat format);
        ExcelFormat FileFormat { get; }
    }
}
