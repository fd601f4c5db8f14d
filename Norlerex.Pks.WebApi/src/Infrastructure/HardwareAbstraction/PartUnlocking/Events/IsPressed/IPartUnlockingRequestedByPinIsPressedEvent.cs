/*
 * Starts and stops watching for the part-unlock request pin being pressed.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking.Events.IsPressed
{
    public interface IPartUnlockingRequestedByPinIsPressedEvent
    {
        void Start();

        void Stop();
    }
}
