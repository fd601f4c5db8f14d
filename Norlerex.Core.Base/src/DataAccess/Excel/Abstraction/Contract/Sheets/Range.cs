namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets
{
    /// <summary>
    /// Size of the used area of a sheet.
    /// </summary>
    public class Range
    {
        public Range(int rows, int columns)
        {
            Rows = rows;
            Columns = columns;
        }

        public int Rows { get; }

        public int Columns { get; }
    }
}
