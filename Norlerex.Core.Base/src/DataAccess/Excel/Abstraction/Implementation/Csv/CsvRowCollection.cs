/*
 * Exposes the rows read from a CSV stream, in file order, as a row collection that can be
 * enumerated or indexed by zero-based row number.
 */
using System.Collections;
using System.Collections.Generic;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Csv;

public class CsvRowCollection : IExcelRowCollection
{
    private readonly List<CsvRow> Rows;

    public CsvRowCollection(List<CsvRow> row)
    {
        Rows = row;
    }

    public IEnumerator<IExcelRow> GetEnumerator()
    {
        return Rows.GetEnumerator();
    }

    /// <summary>
    /// The non-generic enumerator forwards to the generic one, so both yield the same rows.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IExcelRow this[int rowIndex] => Rows[rowIndex];
}
