namespace Norlerex.OperatorGuidance.Services.Logic.DeviceLink
{
    /// <summary>
    /// Controls the link to an AST 40 device. Start is expected only when ShouldStart returns true.
    /// </summary>
    public interface IDeviceLink
    {
        /// <summary>
        /// Gets and start the ast 40 device link.
        /// </summary>
        /// <param name="componentSerialNumber">The Serialnumber to set as ast 40 ComponentSerialNumber.</param>
        /// <param name="ipAddress">The ip address.</param>
        void Start(string componentSerialNumber, string ipAddress);

        /// <summary>
        /// Stops the ast 40 device link.
        /// </summary>
        void Stop();

        /// <summary>
        /// Get if the device link have to start.
        /// </summary>
        bool ShouldStart();
    }
}
