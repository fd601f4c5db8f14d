/*
 * Reads a whole CSV stream with NReco's CsvReader into a row collection. It makes one CsvRow per
 * record and one CsvCell per field, each tagged with zero-based row and column indexes.
 */
using System.Collections.Generic;
using System.IO;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows;
using NReco.Csv;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Csv;

public class ReadCsvFile
{
    private readonly Stream Stream;
    private readonly string Separator;

    public ReadCsvFile(Stream stream)
    {
        Stream = stream;
        // Comma is the delimiter when the caller gives none.
        Separator = ",";
    }

    public ReadCsvFile(Stream stream, string separator)
    {
        Stream = stream;
        Separator = separator;
    }

    public IExcelRowCollection GetAllRows()
    {
        // Disposing the StreamReader also disposes the underlying stream by default, so one stream
        // can feed only one GetAllRows call.
        using (var streamReader = new StreamReader(Stream))
        {
            var rows = new List<CsvRow>();
            int rowindex = 0;

            var csvReader = new CsvReader(streamReader, Separator);
            while (csvReader.Read())
            {
                var cells = new List<CsvCell>();
                for (int i = 0; i < csvReader.FieldsCount; i++)
                {
                    var field = csvReader[i];
                    // A backslash followed by a quote inside a field becomes a plain quote. For
                    // example, the field text a\"b turns into a"b.
                    var formatted = field.Replace("\\\"", "\"");
                    var cellValue = new CsvCell(formatted, rowindex, i);
                    cells.Add(cellValue);
                }

                rows.Add(new CsvRow(cells));
                rowindex += 1;
            }

            return new CsvRowCollection(rows);
        }
    }
}
