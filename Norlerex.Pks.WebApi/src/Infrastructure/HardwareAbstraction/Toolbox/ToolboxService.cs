/*
 * Drives the toolbox's GPIO lines. Three input pins encode the selected tool number, StartFreigabe
 * is opened as a further input, and three outputs signal IO, NIO and Ready. The constructor opens
 * every pin and drives all outputs low, so the service starts with no result and no ready signal
 * shown.
 */
using System;
using System.Device.Gpio;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Toolbox
{
    public class ToolboxService : IToolboxService
    {
        private readonly IGpioController GpioController;

        public ToolboxService(IGpioController gpioController)
        {
            this.GpioController = gpioController;

            gpioController.OpenPin(ToolboxPins.Pin0, PinMode.Input);
            gpioController.OpenPin(ToolboxPins.Pin1, PinMode.Input);
            gpioController.OpenPin(ToolboxPins.Pin2, PinMode.Input);
            gpioController.OpenPin(ToolboxPins.StartFreigabe, PinMode.Input);
            
            gpioController.OpenPin(ToolboxPins.NIO, PinMode.Output);
            gpioController.OpenPin(ToolboxPins.IO, PinMode.Output);
            gpioController.OpenPin(ToolboxPins.Ready, PinMode.Output);

            gpioController.Write(ToolboxPins.NIO, false);
            gpioController.Write(ToolboxPins.IO, false);
            gpioController.Write(ToolboxPins.Ready, false);
        }

        public bool GetPin(int pin)
        {
            return GpioController.GetValue(pin);
        }

        public bool GetPinWithInvertedLogic(int pin)
        {
            return GpioController.GetValueWithInvertedLogic(pin);
        }

        /// <summary>
        /// IO and NIO are always written as opposites, so exactly one of them is high after this
        /// call.
        /// </summary>
        public void SetIoNio(bool wasIo)
        {
            if (wasIo)
            {
                GpioController.Write(ToolboxPins.IO, true);
                GpioController.Write(ToolboxPins.NIO, false);
            }
            else
            {
                GpioController.Write(ToolboxPins.IO, false);
                GpioController.Write(ToolboxPins.NIO, true);
            }
        }

        public void RemoveIoNio()
        {
            GpioController.Write(ToolboxPins.IO, false);
            GpioController.Write(ToolboxPins.NIO, false);
        }

        public void SetReady(bool value)
        {
            GpioController.Write(ToolboxPins.Ready, value);
        }


        public int GetSelectedToolNumber()
        {
            // Pin2 is the most significant bit and Pin0 the least. Inverted reads of true, false,
            // true give "101", which parses as tool 5, and all false gives 0.
            var pos4 = GpioController.GetValueWithInvertedLogic(ToolboxPins.Pin2);
            var pos2 = GpioController.GetValueWithInvertedLogic(ToolboxPins.Pin1);
            var pos1 = GpioController.GetValueWithInvertedLogic(ToolboxPins.Pin0);

            var value = GetLogicalValue(pos4) + GetLogicalValue(pos2) + GetLogicalValue(pos1);
            // Parses the three-character string as base 2, so the result ranges from 0 to 7.
            return Convert.ToInt32(value, 2);
        }

        private static string GetLogicalValue(in bool pinValue) => pinValue ? "1" : "0";
    }
}
