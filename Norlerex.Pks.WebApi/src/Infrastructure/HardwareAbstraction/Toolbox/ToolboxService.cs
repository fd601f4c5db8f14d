using System;
using System.Device.Gpio;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Toolbox
{
    /// <summary>
    /// Owns the toolbox pins. Pins 23, 4 and 5 encode the tool number, 115 and 3 are the result
    /// outputs, and 49 is the ready output.
    /// </summary>
    public class ToolboxService : IToolboxService
    {
        private readonly IGpioController GpioController;

        public ToolboxService(IGpioController gpioController)
        {
            this.GpioController = gpioController;

            // The constructor opens the pins and drives all outputs low, so the station starts
            // with no result shown and not ready.
            gpioController.OpenPin(5, PinMode.Input);
            gpioController.OpenPin(4, PinMode.Input);
            gpioController.OpenPin(23, PinMode.Input);
            gpioController.OpenPin(26, PinMode.Input);
            
            gpioController.OpenPin(3, PinMode.Output);
            gpioController.OpenPin(115, PinMode.Output);
            gpioController.OpenPin(49, PinMode.Output);

            gpioController.Write(3, false);
            gpioController.Write(115, false);
            gpioController.Write(49, false);
        }

        public bool GetPin(int pin)
        {
            var pinValue = GpioController.GetValue(pin);

            return pinValue;
        }

        public bool GetPinWithInvertedLogic(int pin)
        {
            bool pinValue = GpioController.GetValueWithInvertedLogic(pin);

            return pinValue;
        }

        /// <summary>
        /// Afterwards exactly one of the two result pins is high: 115 when wasIo is true, 3
        /// otherwise.
        /// </summary>
        public void SetIoNio(bool wasIo)
        {
            if (wasIo)
            {
                GpioController.Write(115, true);
                GpioController.Write(3, false);
            }
            else
            {
                GpioController.Write(115, false);
                GpioController.Write(3, true);
            }
        }

        public void RemoveIoNio()
        {
            GpioController.Write(115, false);
            GpioController.Write(3, false);
        }

        public void SetReady(bool value)
        {
            GpioController.Write(49, value);
        }


        /// <summary>
        /// Pins 23, 4 and 5 are bits of weight 4, 2 and 1, read through the inverted-logic path.
        /// For example, true, false, true forms "101", which is tool 5. Zero means no bit is set.
        /// </summary>
        public int GetSelectedToolNumber()
        {
            var pos4 = GpioController.GetValueWithInvertedLogic(23);
            var pos2 = GpioController.GetValueWithInvertedLogic(4);
            var pos1 = GpioController.GetValueWithInvertedLogic(5);

            var value = GetLogicalValue(pos4) + GetLogicalValue(pos2) + GetLogicalValue(pos1);
            // Parses the three-character string as base 2, so the result is always 0 to 7.
            int selectedToolNumber = Convert.ToInt32(value, 2);

            return selectedToolNumber;
        }

        private static string GetLogicalValue(in bool pinValue) => pinValue ? "1" : "0";
    }
}
