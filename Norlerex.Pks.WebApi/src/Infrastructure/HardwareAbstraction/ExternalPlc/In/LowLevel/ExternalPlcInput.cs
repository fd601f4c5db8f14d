/*
 * Reads the PLC's input lines. The constructor opens ten input pins: three single-purpose signals
 * and seven program bits. Every read goes through GetValue, which uses the controller's
 * inverted-logic read. SelectedProgramm combines the seven bit lines into one integer, which the
 * program-selection subscription publishes.
 */
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;
using System;
using System.Device.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.LowLevel
{
    public class ExternalPlcInput : IExternalPlcInput
    {
        private readonly IGpioController GpioController;

        public ExternalPlcInput(IGpioController gpioController)
        {
            GpioController = gpioController;

            //free
            gpioController.OpenPin(ExternalPlcInSignals.IsReadyIndicatingThightening, PinMode.Input);
            gpioController.OpenPin(ExternalPlcInSignals.IsSelectedProgrammSet, PinMode.Input); //66
            gpioController.OpenPin(ExternalPlcInSignals.WasIo, PinMode.Input);
            gpioController.OpenPin(ExternalPlcInSignals.Programm0, PinMode.Input);//67

            //program
            gpioController.OpenPin(ExternalPlcInSignals.Programm1, PinMode.Input);//69
            gpioController.OpenPin(ExternalPlcInSignals.Programm2, PinMode.Input);//68
            gpioController.OpenPin(ExternalPlcInSignals.Programm3, PinMode.Input);//45
            gpioController.OpenPin(ExternalPlcInSignals.Programm4, PinMode.Input);//44
            gpioController.OpenPin(ExternalPlcInSignals.Programm5, PinMode.Input);//23
            gpioController.OpenPin(ExternalPlcInSignals.Programm6, PinMode.Input);//26
        }

        public bool IsSelectedProgramSet()
        {
            // Polled by both program-selection subscriptions: they wait for true before reading
            // the program and for false to report its removal.
            return GetValue(ExternalPlcInSignals.IsSelectedProgrammSet);
        }

        /// <summary>
        /// Anstoß
        /// </summary>
        public bool WasIo()
        {
            return GetValue(ExternalPlcInSignals.WasIo);
        }

        /// <summary>
        /// freigabe
        /// </summary>
        public bool IsReady()
        {
            // The start subscription reacts to this reading false and the stop subscription to it
            // reading true.
            return GetValue(ExternalPlcInSignals.IsReadyIndicatingThightening);
        }

        public int SelectedProgramm()
        {
            var b0 = GetValue(ExternalPlcInSignals.Programm0);
            var b1 = GetValue(ExternalPlcInSignals.Programm1);
            var b2 = GetValue(ExternalPlcInSignals.Programm2);
            var b3 = GetValue(ExternalPlcInSignals.Programm3);
            var b4 = GetValue(ExternalPlcInSignals.Programm4);
            var b5 = GetValue(ExternalPlcInSignals.Programm5);
            var b6 = GetValue(ExternalPlcInSignals.Programm6);

            // The string is built with b6 first, and Convert.ToInt32 in base 2 reads the most
            // significant digit first, so Programm0 is the least significant bit. Example:
            // Programm0 and Programm2 true gives "0000101", which is 5. The result always lies
            // between 0 and 127.
            var reversed = GetLogicalValue(b6) + GetLogicalValue(b5) + GetLogicalValue(b4) + GetLogicalValue(b3) + GetLogicalValue(b2) + GetLogicalValue(b1) + GetLogicalValue(b0);
            return Convert.ToInt32(reversed, 2);
        }

        /// <summary>
        /// Public, and used for every input here, so all values in this class share the inverted
        /// logic.
        /// </summary>
        public bool GetValue(int pin)
        {
            return GpioController.GetValueWithInvertedLogic(pin);
        }

        /// <summary>
        /// Maps a level to the digit used in the binary string above.
        /// </summary>
        private static string GetLogicalValue(in bool pinValue)
        {
            if (pinValue == true)
                return "1";

            return "0";
        }
    }
}
