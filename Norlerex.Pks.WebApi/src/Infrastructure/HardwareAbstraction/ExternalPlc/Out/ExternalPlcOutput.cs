/*
 * Drives the output lines to the PLC. The constructor opens eleven output pins and then calls
 * Reset, so the lines start in a fixed state. Most setters write the given level to one line.
 * ReachedPosition encodes a step number across seven lines. GetValue reads the raw pin level
 * without inversion, unlike the input classes, so the levels read back match the levels written.
 */
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;
using System.Collections;
using System.Device.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.Out
{
    public class ExternalPlcOutput : IExternalPlcOutput
    {
        private readonly IGpioController GpioController;

        public ExternalPlcOutput(IGpioController gpioController)
        {
            GpioController = gpioController;

            //programm
            GpioController.OpenPin(ExternalPlcOutSignals.IsValidPositionDetected, PinMode.Output);
            GpioController.OpenPin(ExternalPlcOutSignals.IsOverStepWithNumber0, PinMode.Output);
            GpioController.OpenPin(ExternalPlcOutSignals.IsOverStepWithNumber1, PinMode.Output);
            GpioController.OpenPin(ExternalPlcOutSignals.IsOverStepWithNumber2, PinMode.Output);
            GpioController.OpenPin(ExternalPlcOutSignals.IsOverStepWithNumber3, PinMode.Output);
            GpioController.OpenPin(ExternalPlcOutSignals.IsOverStepWithNumber4, PinMode.Output);
            GpioController.OpenPin(ExternalPlcOutSignals.IsOverStepWithNumber5, PinMode.Output);

            GpioController.OpenPin(ExternalPlcOutSignals.IsOverStepWithNumber6, PinMode.Output);

            GpioController.OpenPin(ExternalPlcOutSignals.IsPartDone, PinMode.Output);
            GpioController.OpenPin(ExternalPlcOutSignals.IsSystemOk, PinMode.Output);
            GpioController.OpenPin(ExternalPlcOutSignals.IsProgrammOk, PinMode.Output);
            // Reset runs only after every pin is opened, because it writes to all of them.
            Reset();
        }

        public void SetSystemOk(bool value)
        {
            // Writes the given level to the system-ok line.
            GpioController.Write(ExternalPlcOutSignals.IsSystemOk, value);
        }

        public void SetProgrammOk(bool value)
        {
            GpioController.Write(ExternalPlcOutSignals.IsProgrammOk, value);
        }

        public void SetPartDone(bool value)
        {
            GpioController.Write(ExternalPlcOutSignals.IsPartDone, value);
        }

        public void IsValidPositionDetected(bool value)
        {
            GpioController.Write(ExternalPlcOutSignals.IsValidPositionDetected, value);
        }

        public void ReachedPosition(int positionNumber)
        {
            var programmNumber = positionNumber + 1;
            var array = new BitArray(System.BitConverter.GetBytes(programmNumber));
            GpioController.Write(ExternalPlcOutSignals.IsOverStepWithNumber0, array.GetBitValue(0));
            GpioController.Write(ExternalPlcOutSignals.IsOverStepWithNumber1, array.GetBitValue(1));
            GpioController.Write(ExternalPlcOutSignals.IsOverStepWithNumber2, array.GetBitValue(2));
            GpioController.Write(ExternalPlcOutSignals.IsOverStepWithNumber3, array.GetBitValue(3));
            GpioController.Write(ExternalPlcOutSignals.IsOverStepWithNumber4, array.GetBitValue(4));
            GpioController.Write(ExternalPlcOutSignals.IsOverStepWithNumber5, array.GetBitValue(5));
            GpioController.Write(ExternalPlcOutSignals.IsOverStepWithNumber6, array.GetBitValue(6));
        }

        /// <summary>
        /// After a reset, system-ok is high, program-ok, part-done and valid-position are low, and
        /// the step lines show 1 rather than 0, because ReachedPosition adds one.
        /// </summary>
        public void Reset()
        {
            SetSystemOk(true);
            SetProgrammOk(false);
            SetPartDone(false);
            ReachedPosition(0);
            IsValidPositionDetected(false);
        }

        public bool GetValue(int pin)
        {
            return GpioController.GetValue(pin);
        }

        /// <summary>
        /// Reads the raw level and writes its opposite; the same works for any pin number passed
        /// in.
        /// </summary>
        public void ToggleOutput(int pin)
        {
            var state = GetValue(pin);
            GpioController.Write(pin, !state);
        }
    }
}
