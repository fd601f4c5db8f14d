/*
 * Two modes, with Exact equal to 0 and AnyOrder equal to 1 by declaration order.
 */
namespace Norlerex.Pks.Services.Hardware.Sequences.Model.Enums
{
    public enum PositionMode
    {
        Exact,
        AnyOrder
    }
}
