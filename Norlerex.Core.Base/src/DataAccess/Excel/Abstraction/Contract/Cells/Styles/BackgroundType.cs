/*
 * Fill patterns for a cell background, each with an explicit numeric value.
 */
namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells.Styles
{
    public enum BackgroundType
    {
        None = 0,
        Solid = 1,
        Gray50 = 2,
        Gray75 = 3,
        Gray25 = 4
    }
}
