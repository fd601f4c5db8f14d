using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;
using System.Collections;
using System.Device.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.Out
{
    /// <summary>
    /// Drives the output lines toward the external controller; all lines are opened and reset when
    /// the object is built.
    /// </summary>
    public class ExternalPlcOutput : IExternalPlcOutput
    {
        private readonly IGpioController GpioController;

        public ExternalPlcOutput(IGpioController gpioController)
        {
            GpioController = gpioController;

            //programm
            GpioController.OpenPin(27, PinMode.Output);
            GpioController.OpenPin(65, PinMode.Output);
            GpioController.OpenPin(22, PinMode.Output);
            GpioController.OpenPin(61, PinMode.Output);
            GpioController.OpenPin(30, PinMode.Output);
            GpioController.OpenPin(60, PinMode.Output);
            GpioController.OpenPin(31, PinMode.Output);

            GpioController.OpenPin(50, PinMode.Output);

            GpioController.OpenPin(48, PinMode.Output);
            GpioController.OpenPin(47, PinMode.Output);
            GpioController.OpenPin(46, PinMode.Output);
            // Reset needs the pins opened above, otherwise the writes fail.
            Reset();
        }

        public void SetSystemOk(bool value)
        {
            // Always writes high; the value argument has no effect.
            GpioController.Write(47, true);
        }

        public void SetProgrammOk(bool value)
        {
            GpioController.Write(46, value);
        }

        public void SetPartDone(bool value)
        {
            GpioController.Write(48, value);
        }

        public void IsValidPositionDetected(bool value)
        {
            GpioController.Write(27, value);
        }

        /// <summary>
        /// Outputs positionNumber + 1 as a 7-bit binary number, lowest bit on pin 65. Position 4
        /// gives 5, so pins 65 and 61 go high. Bits above 6 are dropped, so values over 127 wrap.
        /// </summary>
        public void ReachedPosition(int positionNumber)
        {
            var programmNumber = positionNumber + 1;
            var array = new BitArray(System.BitConverter.GetBytes(programmNumber));
            GpioController.Write(65, array.GetBitValue(0));
            GpioController.Write(22, array.GetBitValue(1));
            GpioController.Write(61, array.GetBitValue(2));
            GpioController.Write(30, array.GetBitValue(3));
            GpioController.Write(60, array.GetBitValue(4));
            GpioController.Write(31, array.GetBitValue(5));
            GpioController.Write(50, array.GetBitValue(6));
        }

        public void Reset()
        {
            SetSystemOk(true);
            SetProgrammOk(false);
            SetPartDone(false);
            // Position 0 puts program number 1 on the lines, not all-low.
            ReachedPosition(0);
            IsValidPositionDetected(false);
        }

        public bool GetValue(int pin)
        {
            return GpioController.GetValue(pin);
        }

        public void ToggleOutput(int pin)
        {
            var state = GetValue(pin);
            // Reads the current level and writes back the opposite.
            GpioController.Write(pin, !state);
        }
    }
}
