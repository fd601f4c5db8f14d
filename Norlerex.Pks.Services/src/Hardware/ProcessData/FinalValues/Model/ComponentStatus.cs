/*
 * Two result states, with IO equal to 0 and NIO equal to 1 by declaration order.
 */
namespace Norlerex.Pks.Services.Hardware.ProcessData.FinalValues.Model
{
    public enum ComponentStatus
    {
        IO,
        NIO
    }
}
