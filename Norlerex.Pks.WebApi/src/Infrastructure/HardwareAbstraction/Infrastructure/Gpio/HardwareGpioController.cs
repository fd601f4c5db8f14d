/*
 * Drives real GPIO pins through System.Device.Gpio and keeps a per-pin record of the last value
 * written. A read of a pin that has ever been written returns that record rather than the hardware
 * level. Pins that were never written are read from the controller.
 */
using System;
using System.Device.Gpio;
using System.Collections.Generic;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio
{
    public sealed class HardwareGpioController : IGpioController
    {
        private readonly GpioController GpioController = new GpioController();

        /// <summary>
        /// Every Write adds or overwrites an entry and nothing removes one, so once a pin has been
        /// written it always answers from this cache.
        /// </summary>
        private readonly Dictionary<int, bool> WrittenPinCacheAsOutputPinsCanNotBeRead = new Dictionary<int, bool>();

        public void OpenPin(int pin, PinMode mode)
        {
            try
            {
                // Any exception from opening is ignored, so callers cannot tell whether the pin
                // was actually opened.
                GpioController.OpenPin(pin, mode);
            }
            catch (Exception)
            {
            }
        }

        public void Write(int pin, PinValue value)
        {
            if (value == PinValue.High)
                Write(pin, true);
            else
                Write(pin, false);
        }

        public void Write(int pin, bool value)
        {
            // The cache is updated before the hardware write, so even if that write throws, later
            // GetValue calls report the requested value.
            WrittenPinCacheAsOutputPinsCanNotBeRead[pin] = value;
            if (value) // can be missfunction, but ok
                GpioController.Write(pin, PinValue.High);
            else
                GpioController.Write(pin, PinValue.Low);
        }

        public bool GetValue(int pin)
        {
            //Problem, da Pins auf Output auch als Output gelesen werden müssen!
            //Siehe: https://github.com/dotnet/runtime/issues/35962
            if (WrittenPinCacheAsOutputPinsCanNotBeRead.ContainsKey(pin))
                return WrittenPinCacheAsOutputPinsCanNotBeRead[pin];

            PinValue value = GpioController.Read(pin);
            if (value == PinValue.Low)
                return false;

            return true;
        }

        public bool GetValueWithInvertedLogic(int pin)
        {
            //Problem, da Pins auf Output auch als Output gelesen werden müssen!
            //Siehe: https://github.com/dotnet/runtime/issues/35962
            if (WrittenPinCacheAsOutputPinsCanNotBeRead.ContainsKey(pin))
                return !WrittenPinCacheAsOutputPinsCanNotBeRead[pin];

            // Inverted reading: a hardware Low returns true and High returns false, the same
            // inversion the cached branch applies.
            PinValue value = GpioController.Read(pin);
            if (value == PinValue.High)
                return false;

            return true;
        }
    }
}
