/*
 * Border sides as bit flags, each a distinct power of two, so sides can be combined; for example,
 * LeftBorder | TopBorder is 5.
 */
using System;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells.Styles
{
    [Flags]
    public enum BorderTypes
    {
        LeftBorder = 1,
        RightBorder = 2,
        TopBorder = 4,
        BottomBorder = 8,
        DiagonalDown = 16,
        DiagonalUp = 32,
        Vertical = 64,
        Horizontal = 128
    }
}
