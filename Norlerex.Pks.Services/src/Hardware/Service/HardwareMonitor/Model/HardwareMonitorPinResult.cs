namespace Norlerex.Pks.Services.Hardware.Service.HardwareMonitor.Model
{
    /// <summary>
    /// Represents a single value in a section.
    /// </summary>
    public class HardwareMonitorPinResult
    {
        /// <summary>
        /// The name of the pin.
        /// </summary>
        public string PinName { get; set; }

        /// <summary>
        /// The current value of the pin.
        /// </summary>
        public bool PinValue { get; set; }

        /// <summary>
        /// True if the pin is an input pin.
        /// Input pins are all grouped together.
        /// </summary>
        public bool IsInputPin { get; set; }

        /// <summary>
        /// The id of the pin, used for output pins only,
        /// since they can be used by an sequence.
        /// </summary>
        public int Id { get; set; }
    }
}
