/*
 * Text alignment options; the explicit values skip 2 through 4, so they are not consecutive.
 */
namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells.Styles
{
    public enum TextAlignmentType
    {
        Bottom = 0,
        Center = 1,
        General = 5,
        Justify = 6,
        Left = 7,
        Right = 8,
        Top = 9,
    }
}
