/*
 * Contract for adding printed header or footer text aligned left, center or right.
 */
namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets
{
    public interface ISheetPrintOptions
    {
        void AddFooter(HeaderFooterAlignment alignment, string content);

        void AddHeader(HeaderFooterAlignment alignment, string content);
    }
}
