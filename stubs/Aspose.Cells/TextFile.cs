// Part of the Aspose.Cells stand-in (see README's stand-ins): reads and writes one worksheet as
// delimited plain text (csv), fields quoted with '"' where they hold the separator, a quote or a
// line break.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ClosedXML.Excel;

namespace Aspose.Cells
{
    internal static class TextFile
    {
        internal static void Read(IXLWorksheet sheet, byte[] content, TxtLoadOptions options)
        {
            var text = new StreamReader(new MemoryStream(content), options.Encoding ?? Encoding.UTF8, true).ReadToEnd();
            var separator = options.GetSeparator();
            var row = 1;
            var column = 1;
            var field = new StringBuilder();
            var quoted = false;
            for (var i = 0; i <= text.Length; i++)
            {
                var atEnd = i == text.Length;
                if (!atEnd && quoted)
                {
                    if (text[i] != '"') field.Append(text[i]);
                    else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
                    else quoted = false;
                }
                else if (!atEnd && text[i] == '"' && field.Length == 0)
                {
                    quoted = true;
                }
                else if (!atEnd && string.CompareOrdinal(text, i, separator, 0, separator.Length) == 0)
                {
                    Put(sheet.Cell(row, column++), field, options.HasFormula);
                    i += separator.Length - 1;
                }
                else if (atEnd || text[i] == '\n' || text[i] == '\r')
                {
                    if (column > 1 || field.Length > 0) Put(sheet.Cell(row, column), field, options.HasFormula);
                    if (!atEnd && text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row++;
                    column = 1;
                }
                else
                {
                    field.Append(text[i]);
                }
            }
        }

        private static void Put(IXLCell cell, StringBuilder field, bool hasFormula)
        {
            var value = field.ToString();
            field.Clear();
            if (hasFormula && value.StartsWith("=")) cell.FormulaA1 = value;
            else if (value.Length > 0) cell.Value = value;
        }

        internal static void Write(IXLWorksheet sheet, Stream stream, char separator, Encoding encoding)
        {
            var writer = new StreamWriter(stream, encoding);
            var lastRow = sheet.LastRowUsed(XLCellsUsedOptions.Contents)?.RowNumber() ?? 0;
            var lastColumn = sheet.LastColumnUsed(XLCellsUsedOptions.Contents)?.ColumnNumber() ?? 0;
            for (var row = 1; row <= lastRow; row++)
            {
                var fields = new List<string>();
                for (var column = 1; column <= lastColumn; column++)
                {
                    var value = new Cell(sheet.Cell(row, column)).StringValue;
                    fields.Add(value.IndexOfAny(new[] { separator, '"', '\r', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value);
                }

                writer.Write(string.Join(separator.ToString(), fields));
                writer.Write("\r\n");
            }

            writer.Flush();
        }
    }
}
