namespace Norlerex.Base
{
    /// <summary>
    /// Point of doubles. Norlerex.FFS.Chart names it (alias Norm in IUnit.cs); no member of it is used.
    /// </summary>
    public interface iPointd
    {
    }
}
