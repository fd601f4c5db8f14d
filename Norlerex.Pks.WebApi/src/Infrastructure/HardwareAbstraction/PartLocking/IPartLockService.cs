namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartLocking
{
    /// <summary>
    /// Drives the part lock output.
    /// </summary>
    public interface IPartLockService
    {
        void Lock();

        void Unlock();

        /// <summary>
        /// Returns the current level of the lock output.
        /// </summary>
        bool CurrentValue();
    }
    public static class PartLockPins
    {
        // Pins in GPiO with Pin numbers

        /// <summary>
        /// Part lock: Output of a PLC program
        /// </summary>
        public const int LockPart = 51;
    }
}
