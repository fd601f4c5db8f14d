/*
 * Empty message published when the part-present sensor stops reporting a part.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor.Events.WaitRemove
{
    public class PartRemoved
    {
        public PartRemoved()
        {
        }
    }
}
