/*
 * Switches three output pins through IGpioController: GPIO112 for the ready state, GPIO7 for Io
 * and GPIO20 for Nio. Each method only sets its pins High or Low and keeps no state of its own.
 */
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;
using System.Device.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice
{
    public sealed class LedsOnDevice : ILedsOnDevice
    {
        private readonly IGpioController GpioController;

        public LedsOnDevice(IGpioController gpioController)
        {
            GpioController = gpioController;
            // The pins are opened as outputs once, here, before any method writes to them.
            GpioController.OpenPin((int)PinNumbers.GPIO7, PinMode.Output);
            GpioController.OpenPin((int)PinNumbers.GPIO20, PinMode.Output);
            GpioController.OpenPin((int)PinNumbers.GPIO112, PinMode.Output);
        }

        public void SetReady()
        {
            GpioController.Write((int)PinNumbers.GPIO112, PinValue.High);
        }

        public void RemoveReady()
        {
            GpioController.Write((int)PinNumbers.GPIO112, PinValue.Low);
        }

        public void RemoveIoAndNio()
        {
            GpioController.Write((int)PinNumbers.GPIO7, PinValue.Low);
            GpioController.Write((int)PinNumbers.GPIO20, PinValue.Low);
        }

        public void SetIo()
        {
            // SetIo and SetNio do not clear each other, so both pins can be High at once until
            // RemoveIoAndNio sets both Low.
            GpioController.Write((int)PinNumbers.GPIO7, PinValue.High);
        }

        public void SetNio()
        {
            GpioController.Write((int)PinNumbers.GPIO20, PinValue.High);
        }
    }
}
