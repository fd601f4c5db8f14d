using System.Collections.Generic;

namespace Norlerex.Pks.Services.Hardware.Service.HardwareMonitor.Model
{
    /// <summary>
    /// Represents a section of the frontend showing debug output
    /// about input and output pins.
    /// </summary>
    public class HardwareMonitorSection
    {
        /// <summary>
        /// Starts with an empty pin list, so the Add methods can be called straight away.
        /// </summary>
        public HardwareMonitorSection()
        {
            PinValues = new List<HardwareMonitorPinResult>();
        }

        /// <summary>
        /// The name of the section, for navigation purposes.
        /// </summary>
        public string SectionName { get; set; }

        /// <summary>
        /// Input and output pin values.
        /// </summary>
        public List<HardwareMonitorPinResult> PinValues { get; set; }


        /// <summary>
        /// Input pins get the id -1 because ids are only meaningful for output pins.
        /// </summary>
        public void AddInputPin(string text, bool value)
        {
            PinValues.Add(new HardwareMonitorPinResult()
            {
                IsInputPin = true,
                PinName = text,
                PinValue = value,
                Id = -1
            });
        }

        /// <summary>
        /// Output pins keep the caller's id so that a sequence can refer to them.
        /// </summary>
        public void AddOutputPin(string text, bool value, int pin)
        {
            PinValues.Add(new HardwareMonitorPinResult()
            {
                IsInputPin = false,
                PinName = text,
                PinValue = value,
                Id = pin
            });
        }
    }
}
