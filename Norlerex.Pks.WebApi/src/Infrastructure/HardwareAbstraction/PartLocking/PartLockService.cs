/*
 * Controls the single output pin GPIO51: writing true locks, writing false unlocks, and the
 * constructor leaves the pin unlocked.
 */
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;
using System.Device.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartLocking
{
    public class PartLockService : IPartLockService
    {
        private readonly IGpioController GpioController;

        public PartLockService(IGpioController gpioController)
        {
            GpioController = gpioController;
            GpioController.OpenPin((int)PinNumbersPartLock.GPIO51, PinMode.Output);
            Unlock(); //Set to default state
        }

        public void Lock()
        {
            GpioController.Write((int)PinNumbersPartLock.GPIO51, true);
        }

        public void Unlock()
        {
            GpioController.Write((int)PinNumbersPartLock.GPIO51, false);
        }

        public bool CurrentValue()
        {
            // With HardwareGpioController this returns the last value written by Lock or Unlock
            // rather than a hardware read, because the constructor's Unlock has already cached the
            // pin.
            return GpioController.GetValue((int)PinNumbersPartLock.GPIO51);
        }
    }
}
