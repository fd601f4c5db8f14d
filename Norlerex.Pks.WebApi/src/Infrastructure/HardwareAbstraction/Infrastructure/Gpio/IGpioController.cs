/*
 * Pin access over System.Device.Gpio types: open a pin in a mode, write by PinValue or bool, and
 * read with normal or inverted logic.
 */
using System.Device.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio
{
    public interface IGpioController
    {
        void OpenPin(int pin, PinMode mode);

        void Write(int pin, PinValue value);

        void Write(int pin, bool value);

        bool GetValue(int pin);

        bool GetValueWithInvertedLogic(int pin);
    }
}
