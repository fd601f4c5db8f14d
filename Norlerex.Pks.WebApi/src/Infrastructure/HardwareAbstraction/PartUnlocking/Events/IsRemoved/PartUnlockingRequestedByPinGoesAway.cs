/*
 * Empty event type with no data; only its type carries meaning.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking.Events.IsRemoved
{
    public class PartUnlockingRequestedByPinGoesAway
    {
    }
}
