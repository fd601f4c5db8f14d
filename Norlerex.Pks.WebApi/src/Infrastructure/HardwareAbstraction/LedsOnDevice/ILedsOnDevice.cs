namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice
{
    /// <summary>
    /// Status LEDs on the device.
    /// </summary>
    public interface ILedsOnDevice
    {
        /// <summary>
        /// Turn on Green
        /// </summary>
        void SetReady();

        /// <summary>
        /// Turn off green
        /// </summary>
        void RemoveReady();

        /// <summary>
        /// Turn On Yellow
        /// </summary>
        void SetIo();

        /// <summary>
        /// Turn On red
        /// </summary>
        void SetNio();

        /// <summary>
        /// Turn off red and yellow
        /// </summary>
        void RemoveIoAndNio();
    }
}
