using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;
using System;
using System.Collections;
using System.Device.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.LowLevel
{
    /// <summary>
    /// Drives the screwdriving unit: pins 66 to 69 as inputs, program and release as outputs.
    /// Several pin numbers are also opened by the external controller classes.
    /// </summary>
    public class AstControl : IAstControl
    {
        private readonly IGpioController GpioController;

        public AstControl(IGpioController gpioController)
        {
            GpioController = gpioController;

            //inputs
            GpioController.OpenPin(66, PinMode.Input);
            GpioController.OpenPin(67, PinMode.Input);
            GpioController.OpenPin(69, PinMode.Input);
            GpioController.OpenPin(68, PinMode.Input);

            //output, do not read value, as the value will be inverted automatically!
            GpioController.OpenPin(47, PinMode.Output); //Zwischenstop Steuerung
            GpioController.OpenPin(46, PinMode.Output); //Freigabe
            GpioController.OpenPin(27, PinMode.Output);
            GpioController.OpenPin(65, PinMode.Output);
            GpioController.OpenPin(22, PinMode.Output);
            GpioController.OpenPin(61, PinMode.Output);
            GpioController.OpenPin(30, PinMode.Output);
            GpioController.OpenPin(60, PinMode.Output);
            GpioController.OpenPin(31, PinMode.Output);
        }


        public bool GetSystemState()
        {
            return GpioController.GetValueWithInvertedLogic(66);
        }

        public bool GetPinValueInverted(int pin)
        {
            return GpioController.GetValueWithInvertedLogic(pin);
        }

        /// <summary>
        /// OK on pin 67 takes priority over not OK on pin 69; null means no result is present yet.
        /// </summary>
        public bool? GetCycleResult()
        {
            var io = GpioController.GetValueWithInvertedLogic(67);
            if (io)
            {
                return true;
            }
            var nio = GpioController.GetValueWithInvertedLogic(69);
            if (nio)
            {
                return false;
            }
            return null;
        }

        public bool IsReady()
        {
            return GpioController.GetValueWithInvertedLogic(68);
        }

        public void StartFreigabe(bool start)
        {
            GpioController.Write(46, start);
        }

        /// <summary>
        /// Writes program as a 7-bit binary number, lowest bit on pin 27, with no +1 offset, unlike
        /// ReachedPosition. Program 6 sets pins 65 and 22.
        /// </summary>
        public void SetProgramm(int program)
        {
            var array = new BitArray(BitConverter.GetBytes(program));
            GpioController.Write(27, array.GetBitValue(0));
            GpioController.Write(65, array.GetBitValue(1));
            GpioController.Write(22, array.GetBitValue(2));
            GpioController.Write(61, array.GetBitValue(3));
            GpioController.Write(30, array.GetBitValue(4));
            GpioController.Write(60, array.GetBitValue(5));
            GpioController.Write(31, array.GetBitValue(6));

        }

        public void ToggleOutputValue(int pin)
        {
            /*
             * toggle physical gpio value
             */
            var state = GpioController.GetValue(pin);
            GpioController.Write(pin, !state);
        }
    }
}
