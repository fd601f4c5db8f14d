/*
 * Contract for one worksheet cell with a name and a row and column position. It holds raw, string
 * and formula content along with a style.
 */
namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells
{
    public interface IExcelCell
    {
        string Name { get; }

        int Row { get; }

        int Column { get; }

        string StringValue { get; set; }

        object Value { get; set; }

        string Formula { get; set; }

        IExcelCellStyle GetStyle();

        void SetStyle(IExcelCellStyle style);

        void SetCustomStyle(string styleFormat);
    }
}
