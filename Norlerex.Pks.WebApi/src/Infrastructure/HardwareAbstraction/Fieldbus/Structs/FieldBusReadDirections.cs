/*
 * Selects which block a fieldbus read targets, inputs as 0 or outputs as 1.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs
{
    public enum FieldBusReadDirections
    {
        Inputs = 0,

        Outputs = 1,
    }
}
