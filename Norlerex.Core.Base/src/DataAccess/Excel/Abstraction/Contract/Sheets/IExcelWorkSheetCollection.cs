/*
 * Contract for a workbook's sheets, enumerable and looked up by name, with operations to add, copy
 * by name and clear.
 */
using System.Collections.Generic;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets
{
    public interface IExcelWorkSheetCollection : IEnumerable<IExcelSheet>
    {
        bool HasWorkSheet(string sheetName);

        IExcelSheet GetWorkSheet(string sheetName);

        IExcelSheet AddSheet(string sheetName);

        void CopyWorkSheet(string originalSheet, string destinationSheet);

        void Clear();
    }
}
