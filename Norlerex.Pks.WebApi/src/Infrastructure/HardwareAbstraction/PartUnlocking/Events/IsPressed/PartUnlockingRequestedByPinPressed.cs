/*
 * Empty message published when the unlock-request pin is first seen active.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking.Events.IsPressed
{
    public class PartUnlockingRequestedByPinPressed
    {
        public PartUnlockingRequestedByPinPressed()
        {
        }
    }
}
