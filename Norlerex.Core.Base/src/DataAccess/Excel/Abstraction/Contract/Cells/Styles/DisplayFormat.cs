namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells.Styles
{
    /// <summary>
    /// Number format of a cell; the value is the built-in number format id, None leaves the style unchanged.
    /// </summary>
    public enum DisplayFormat
    {
        None = -1,
        General = 0
    }
}
