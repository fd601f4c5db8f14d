/*
 * Wraps the controller's GPIO lines. The constructor opens four input pins and nine output pins.
 * Reads go through the controller's inverted-logic read, while writes pass the given level
 * straight through. The event subscriptions poll GetCycleResult and IsReady from here, and
 * SetProgramm and StartFreigabe drive the outputs.
 */
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;
using System;
using System.Collections;
using System.Device.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.LowLevel
{
    public class AstControl : IAstControl
    {
        private readonly IGpioController GpioController;

        public AstControl(IGpioController gpioController)
        {
            GpioController = gpioController;

            //inputs
            GpioController.OpenPin(AstPins.SystemIo, PinMode.Input);
            GpioController.OpenPin(AstPins.Io, PinMode.Input);
            GpioController.OpenPin(AstPins.Nio, PinMode.Input);
            GpioController.OpenPin(AstPins.Ready, PinMode.Input);

            //output, do not read value, as the value will be inverted automatically!
            GpioController.OpenPin(AstPins.Start, PinMode.Output); //Zwischenstop Steuerung
            GpioController.OpenPin(AstPins.StartFreigabe, PinMode.Output); //Freigabe
            GpioController.OpenPin(AstPins.Program0, PinMode.Output);
            GpioController.OpenPin(AstPins.Program1, PinMode.Output);
            GpioController.OpenPin(AstPins.Program2, PinMode.Output);
            GpioController.OpenPin(AstPins.Program3, PinMode.Output);
            GpioController.OpenPin(AstPins.Program4, PinMode.Output);
            GpioController.OpenPin(AstPins.Program5, PinMode.Output);
            GpioController.OpenPin(AstPins.Program6, PinMode.Output);
        }


        /// <summary>
        /// Inverted-logic read of the system line, in the same way as the other inputs.
        /// </summary>
        public bool GetSystemState()
        {
            return GpioController.GetValueWithInvertedLogic(AstPins.SystemIo);
        }

        /// <summary>
        /// Exposes the inverted read for any pin number; it does not check that the pin was opened
        /// here.
        /// </summary>
        public bool GetPinValueInverted(int pin)
        {
            return GpioController.GetValueWithInvertedLogic(pin);
        }

        /// <summary>
        /// Io is checked first, so if both result lines read true the result is true; null means
        /// neither line is set.
        /// </summary>
        public bool? GetCycleResult()
        {
            var io = GpioController.GetValueWithInvertedLogic(AstPins.Io);
            if (io)
            {
                return true;
            }
            var nio = GpioController.GetValueWithInvertedLogic(AstPins.Nio);
            if (nio)
            {
                return false;
            }
            return null;
        }

        public bool IsReady()
        {
            return GpioController.GetValueWithInvertedLogic(AstPins.Ready);
        }

        /// <summary>
        /// Written without inversion, unlike the reads in this class.
        /// </summary>
        public void StartFreigabe(bool start)
        {
            GpioController.Write(AstPins.StartFreigabe, start);
        }

        public void SetProgramm(int program)
        {
            // BitConverter.GetBytes yields the int's bytes in machine order, and BitArray indexes
            // each byte least-significant bit first, so on a little-endian host index 0 is bit 0
            // of program. Example: 5 sets indexes 0 and 2, so Program0 and Program2 go true.
            // Indexes 0 to 6 are written, so only the low seven bits reach the pins.
            var array = new BitArray(BitConverter.GetBytes(program));
            GpioController.Write(AstPins.Program0, array.GetBitValue(0));
            GpioController.Write(AstPins.Program1, array.GetBitValue(1));
            GpioController.Write(AstPins.Program2, array.GetBitValue(2));
            GpioController.Write(AstPins.Program3, array.GetBitValue(3));
            GpioController.Write(AstPins.Program4, array.GetBitValue(4));
            GpioController.Write(AstPins.Program5, array.GetBitValue(5));
            GpioController.Write(AstPins.Program6, array.GetBitValue(6));

        }

        /// <summary>
        /// Uses the raw GetValue rather than the inverted read, following the constructor note
        /// about output pins, and writes back the opposite level.
        /// </summary>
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
