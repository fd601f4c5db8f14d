namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking
{
    /// <summary>
    /// Reads the unlock request input.
    /// </summary>
    public interface IPartUnLockRequestedByPinService
    {
        bool IsUnlockRequested();
    }
    public static class PartUnLockPins
    {
        // Pins in GPiO with Pin numbers

        /// <summary>
        /// User Request part uunlock: Wrench position
        /// </summary>
        public const int UnlockPartRequest = 44;
    }
}
