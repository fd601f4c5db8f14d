/*
 * Starts and stops watching for the part-unlock request pin being released.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking.Events.IsRemoved
{
    public interface IPartUnlockingRequestedByPinIsRemovedEvent
    {
        void Start();

        void Stop();
    }
}
