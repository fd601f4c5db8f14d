// Stand-in for Aspose.Cells.Cells, Cell, Row, Column and Range (the package is not served; see
// README's stand-ins), handing on to ClosedXML. Indices are zero-based, as the callers use them.
using System;
using System.Globalization;
using System.Linq;
using ClosedXML.Excel;

namespace Aspose.Cells
{
    public class Cells
    {
        private readonly Worksheet Sheet;

        internal Cells(Worksheet sheet)
        {
            Sheet = sheet;
        }

        private IXLWorksheet Xl => Sheet.Xl;

        public Cell this[int row, int column] => new Cell(Xl.Cell(row + 1, column + 1));

        public RowCollection Rows => new RowCollection(Xl);

        public ColumnCollection Columns => new ColumnCollection(Xl);

        /// <summary>Index of the last row holding a value or formula; -1 on an empty sheet.</summary>
        public int MaxDataRow => (Xl.LastRowUsed(XLCellsUsedOptions.Contents)?.RowNumber() ?? 0) - 1;

        public int MaxDataColumn => (Xl.LastColumnUsed(XLCellsUsedOptions.Contents)?.ColumnNumber() ?? 0) - 1;

        /// <summary>True when no cell of the column holds a value or formula.</summary>
        public bool IsBlankColumn(int columnIndex) => !Xl.Column(columnIndex + 1).CellsUsed(XLCellsUsedOptions.Contents).Any();

        public object[,] ExportArray(int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            var values = new object[totalRows, totalColumns];
            for (var row = 0; row < totalRows; row++)
            {
                for (var column = 0; column < totalColumns; column++)
                {
                    values[row, column] = this[firstRow + row, firstColumn + column].Value;
                }
            }

            return values;
        }

        public double GetColumnWidth(int column) => Xl.Column(column + 1).Width;

        public void SetColumnWidth(int column, double width) => Xl.Column(column + 1).Width = width;

        public double GetRowHeight(int row) => Xl.Row(row + 1).Height;

        public void SetRowHeight(int row, double height) => Xl.Row(row + 1).Height = height;

        /// <summary>Replaces the destination row with the values, formulas, styles and height of the source row.</summary>
        public void CopyRow(Cells sourceCells, int sourceRowIndex, int destinationRowIndex)
        {
            var source = sourceCells.Xl.Row(sourceRowIndex + 1);
            var destination = Xl.Row(destinationRowIndex + 1);
            destination.Clear();
            var used = source.RowUsed(XLCellsUsedOptions.All);
            if (used != null)
            {
                destination.Cell(used.FirstCell().Address.ColumnNumber).CopyFrom(used);
            }

            destination.Height = source.Height;
        }

        /// <summary>Deletes the row; the rows below move up.</summary>
        public void DeleteRow(int rowIndex) => Xl.Row(rowIndex + 1).Delete();

        public Range CreateRange(int firstRow, int firstColumn, int totalRows, int totalColumns) =>
            new Range(Sheet, Xl.Range(firstRow + 1, firstColumn + 1, firstRow + totalRows, firstColumn + totalColumns));

        /// <summary>An A1 address such as "A1:C3".</summary>
        public Range CreateRange(string address) => new Range(Sheet, Xl.Range(address));

        /// <summary>
        /// The next cell after <paramref name="previousCell"/> (or the first, when null), row by row,
        /// whose shown value is <paramref name="what"/>, ignoring case; null when there is none.
        /// </summary>
        public Cell Find(object what, Cell previousCell, FindOptions findOptions)
        {
            var area = findOptions.Area ?? new CellArea { EndRow = MaxDataRow, EndColumn = MaxDataColumn };
            if (area.EndRow < area.StartRow || area.EndColumn < area.StartColumn)
            {
                return null;
            }

            var text = Convert.ToString(what, CultureInfo.CurrentCulture);
            var cells = Xl.Range(area.StartRow + 1, area.StartColumn + 1, area.EndRow + 1, area.EndColumn + 1)
                .CellsUsed(XLCellsUsedOptions.Contents)
                .Select(cell => new Cell(cell))
                .OrderBy(cell => cell.Row).ThenBy(cell => cell.Column).ToList();
            if (!findOptions.SearchNext)
            {
                cells.Reverse();
            }

            var start = previousCell == null ? 0 : cells.FindIndex(cell => cell.Row == previousCell.Row && cell.Column == previousCell.Column) + 1;
            return cells.Skip(start).FirstOrDefault(cell => string.Equals(cell.StringValue, text, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class Cell
    {
        internal readonly IXLCell Xl;

        internal Cell(IXLCell cell)
        {
            Xl = cell;
        }

        /// <summary>The A1 name, e.g. "B3".</summary>
        public string Name => Xl.Address.ToString();

        public int Row => Xl.Address.RowNumber - 1;

        public int Column => Xl.Address.ColumnNumber - 1;

        /// <summary>The value as the cell shows it, formatted with the current culture; a formula gives its last calculated value.</summary>
        public string StringValue => Xl.HasFormula ? Xl.CachedValue.ToString(CultureInfo.CurrentCulture) : Xl.GetFormattedString();

        /// <summary>null, string, double, bool, DateTime or TimeSpan; a formula gives its last calculated value.</summary>
        public object Value
        {
            get
            {
                var value = Xl.HasFormula ? Xl.CachedValue : Xl.Value;
                switch (value.Type)
                {
                    case XLDataType.Blank: return null;
                    case XLDataType.Boolean: return value.GetBoolean();
                    case XLDataType.Number: return value.GetNumber();
                    case XLDataType.DateTime: return value.GetDateTime();
                    case XLDataType.TimeSpan: return value.GetTimeSpan();
                    default: return value.ToString(CultureInfo.CurrentCulture);
                }
            }
            set => PutValue(value);
        }

        /// <summary>With a leading '='; null when the cell holds no formula.</summary>
        public string Formula
        {
            get => Xl.HasFormula ? "=" + Xl.FormulaA1 : null;
            set => Xl.FormulaA1 = value;
        }

        /// <summary>Numbers are stored as numbers, strings as text, null empties the cell.</summary>
        public void PutValue(object value)
        {
            Xl.Value = value == null ? Blank.Value
                : value is string || value is bool || value is DateTime || value is TimeSpan ? XLCellValue.FromObject(value, CultureInfo.InvariantCulture)
                : value is IConvertible ? Convert.ToDouble(value, CultureInfo.InvariantCulture)
                : value.ToString();
        }

        public Style GetStyle() => Style.From(Xl.Style);

        public void SetStyle(Style style) => style.ApplyTo(Xl.Style);
    }

    public class RowCollection
    {
        private readonly IXLWorksheet Xl;

        internal RowCollection(IXLWorksheet sheet)
        {
            Xl = sheet;
        }

        public Row this[int index] => new Row(Xl, index);
    }

    public class Row
    {
        private readonly IXLWorksheet Xl;
        private readonly int Index;

        internal Row(IXLWorksheet sheet, int index)
        {
            Xl = sheet;
            Index = index;
        }

        public Cell this[int column] => new Cell(Xl.Cell(Index + 1, column + 1));

        /// <summary>True when no cell of the row holds a value or formula.</summary>
        public bool IsBlank => !Xl.Row(Index + 1).CellsUsed(XLCellsUsedOptions.Contents).Any();
    }

    public class ColumnCollection
    {
        private readonly IXLWorksheet Xl;

        internal ColumnCollection(IXLWorksheet sheet)
        {
            Xl = sheet;
        }

        public Column this[int index] => new Column(Xl.Column(index + 1));
    }

    public class Column
    {
        private readonly IXLColumn Xl;

        internal Column(IXLColumn column)
        {
            Xl = column;
        }

        public double Width
        {
            get => Xl.Width;
            set => Xl.Width = value;
        }
    }

    public class Range
    {
        private readonly IXLRange Xl;

        internal Range(Worksheet sheet, IXLRange range)
        {
            Worksheet = sheet;
            Xl = range;
        }

        public Worksheet Worksheet { get; }

        public int FirstRow => Xl.RangeAddress.FirstAddress.RowNumber - 1;

        public int FirstColumn => Xl.RangeAddress.FirstAddress.ColumnNumber - 1;

        public int RowCount => Xl.RowCount();

        public int ColumnCount => Xl.ColumnCount();

        public int CellCount => RowCount * ColumnCount;

        /// <summary>Relative to the range's first cell.</summary>
        public Cell this[int row, int column] => new Cell(Xl.Cell(row + 1, column + 1));

        /// <summary>One cell's value, or an object[,] of all values. A value put in goes to the first cell; an object[,] is spread over the range.</summary>
        public object Value
        {
            get => CellCount == 1 ? this[0, 0].Value : Worksheet.Cells.ExportArray(FirstRow, FirstColumn, RowCount, ColumnCount);
            set
            {
                if (!(value is object[,] values))
                {
                    this[0, 0].PutValue(value);
                    return;
                }

                for (var row = 0; row < Math.Min(RowCount, values.GetLength(0)); row++)
                {
                    for (var column = 0; column < Math.Min(ColumnCount, values.GetLength(1)); column++)
                    {
                        this[row, column].PutValue(values[row, column]);
                    }
                }
            }
        }

        public void Merge() => Xl.Merge();

        public void SetStyle(Style style) => style.ApplyTo(Xl.Style);
    }

    /// <summary>A block of cells, zero-based and inclusive.</summary>
    public class CellArea
    {
        public int StartRow { get; set; }
        public int StartColumn { get; set; }
        public int EndRow { get; set; }
        public int EndColumn { get; set; }

        /// <summary>From two A1 names, e.g. "A1" and "C10".</summary>
        public static CellArea CreateCellArea(string startCellName, string endCellName)
        {
            var start = XLCellReference(startCellName);
            var end = XLCellReference(endCellName);
            return new CellArea { StartRow = start.Row, StartColumn = start.Column, EndRow = end.Row, EndColumn = end.Column };
        }

        private static (int Row, int Column) XLCellReference(string cellName)
        {
            var column = 0;
            var i = 0;
            for (; i < cellName.Length && char.IsLetter(cellName[i]); i++)
            {
                column = column * 26 + char.ToUpperInvariant(cellName[i]) - 'A' + 1;
            }

            return (int.Parse(cellName.Substring(i), CultureInfo.InvariantCulture) - 1, column - 1);
        }
    }

    public enum LookInType
    {
        Values
    }

    public enum LookAtType
    {
        EntireContent
    }

    public class FindOptions
    {
        internal CellArea Area;

        public LookInType LookInType { get; set; }

        public LookAtType LookAtType { get; set; }

        /// <summary>True searches on after the previous cell, false back towards the first cell.</summary>
        public bool SearchNext { get; set; } = true;

        public void SetRange(CellArea area) => Area = area;
    }
}
