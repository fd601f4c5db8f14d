/*
 * Empty message published when the part-present sensor reports a part.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor.Events.WaitForInsert
{
    public class PartInserted
    {
        public PartInserted()
        {
        }
    }
}
