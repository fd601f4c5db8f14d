/*
 * Reports whether the part-unlock request input is active, using the inverted-logic read of the
 * GPIO abstraction.
 */
using System.Device.Gpio;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking
{
    public class PartUnLockRequestedByPinService : IPartUnLockRequestedByPinService
    {
        private readonly IGpioController GpioController;

        public PartUnLockRequestedByPinService(IGpioController gpioController)
        {
            GpioController = gpioController;
            
            // The pin is opened as an input once, here, so every later IsUnlockRequested call
            // expects it to be open already.
            GpioController.OpenPin(PartUnLockPins.UnlockPartRequest, PinMode.Input);
        }

        public bool IsUnlockRequested()
        {
            return GpioController.GetValueWithInvertedLogic(PartUnLockPins.UnlockPartRequest);
        }
    }
}
