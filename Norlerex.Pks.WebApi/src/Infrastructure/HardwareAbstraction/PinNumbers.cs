namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice
{
    /// <summary>
    /// GPIO lines of the LEDs on the device, by their logical (sysfs) number.
    /// </summary>
    public enum PinNumbers
    {
        GPIO7 = 7,
        GPIO20 = 20,
        GPIO112 = 112
    }
}

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartLocking
{
    /// <summary>
    /// GPIO line of the part lock, by its logical (sysfs) number.
    /// </summary>
    public enum PinNumbersPartLock
    {
        GPIO51 = 51
    }
}

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor
{
    /// <summary>
    /// GPIO line of the part present sensor, by its logical (sysfs) number.
    /// </summary>
    public enum PinNumbersPartPresentSensor
    {
        GPIO45 = 45
    }
}
