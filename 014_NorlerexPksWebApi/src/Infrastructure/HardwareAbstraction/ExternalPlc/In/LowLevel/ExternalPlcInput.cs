using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;
using System;
using System.Device.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.LowLevel
{
    /// <summary>
    /// Reads the input lines from the external controller; every read goes through inverted logic,
    /// so a low voltage reads as true.
    /// </summary>
    public class ExternalPlcInput : IExternalPlcInput
    {
        private readonly IGpioController GpioController;

        public ExternalPlcInput(IGpioController gpioController)
        {
            GpioController = gpioController;

            //free
            gpioController.OpenPin(4, PinMode.Input);
            gpioController.OpenPin(66, PinMode.Input); //66
            gpioController.OpenPin(5, PinMode.Input);
            gpioController.OpenPin(67, PinMode.Input);//67

            //program
            gpioController.OpenPin(69, PinMode.Input);//69
            gpioController.OpenPin(68, PinMode.Input);//68
            gpioController.OpenPin(45, PinMode.Input);//45
            gpioController.OpenPin(44, PinMode.Input);//44
            gpioController.OpenPin(23, PinMode.Input);//23
            gpioController.OpenPin(26, PinMode.Input);//26
        }

        /// <summary>
        /// Reports true while the controller holds a program selection on pin 66.
        /// </summary>
        public bool IsSelectedProgramSet()
        {
            return GetValue(66);
        }

        /// <summary>
        /// Anstoß
        /// </summary>
        public bool WasIo()
        {
            return GetValue(5);
        }

        /// <summary>
        /// freigabe
        /// </summary>
        public bool IsReady()
        {
            return GetValue(4);
        }

        public int SelectedProgramm()
        {
            var b0 = GetValue(67);
            var b1 = GetValue(69);
            var b2 = GetValue(68);
            var b3 = GetValue(45);
            var b4 = GetValue(44);
            var b5 = GetValue(23);
            var b6 = GetValue(26);

            // The bits are joined into a string from b6 down to b0, so b0 on pin 67 is the lowest
            // bit.
            var reversed = GetLogicalValue(b6) + GetLogicalValue(b5) + GetLogicalValue(b4) + GetLogicalValue(b3) + GetLogicalValue(b2) + GetLogicalValue(b1) + GetLogicalValue(b0);
            // Parses the 7-character binary string; "0000101" gives 5, and the result is always in
            // 0 to 127.
            return Convert.ToInt32(reversed, 2);
        }

        public bool GetValue(int pin)
        {
            return GpioController.GetValueWithInvertedLogic(pin);
        }

        private static string GetLogicalValue(in bool pinValue)
        {
            if (pinValue == true)
                return "1";

            return "0";
        }
    }
}
