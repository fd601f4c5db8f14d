/*
 * Reads the part-present sensor on input pin GPIO45 and treats a Low level as a part being
 * present.
 */
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor;
using System.Device.Gpio;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor
{
    public class PartPresentSensorService : IPartPresentSensorService
    {
        private readonly IGpioController GpioController;

        public PartPresentSensorService(IGpioController gpioController)
        {
            GpioController = gpioController;
            // The pin is opened as an input and never written, so HardwareGpioController's write
            // cache never applies and every check reads the live pin level.
            GpioController.OpenPin((int)PinNumbersPartPresentSensor.GPIO45, PinMode.Input);
        }

        public bool IsPartPresent()
        {
            return GpioController.GetValueWithInvertedLogic((int)PinNumbersPartPresentSensor.GPIO45);
        }
    }
}
