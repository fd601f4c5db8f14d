/*
 * Does nothing on open or write, and every read returns false for both normal and inverted logic,
 * so part-present checks and the lock state always read as false.
 */
using System.Device.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio
{
    public class VirtualGpioController : IGpioController
    {
        public void OpenPin(int pin, PinMode mode)
        {
            
        }

        public void Write(int pin, PinValue value)
        {
        }

        public void Write(int pin, bool value)
        {
        }

        public bool GetValue(int pin)
        {
            return false;
        }

        public bool GetValueWithInvertedLogic(int pin)
        {
            return false;
        }
    }
}
