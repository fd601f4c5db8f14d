/*
 * Three options, with GlobalSettings equal to 0 and therefore the value of any unset field.
 */
namespace Norlerex.Pks.Services.Hardware.Sequences
{
    public enum PartSensorUsage
    {
        GlobalSettings,
        PartSensorPresent,
        PartSensorNotAvailable
    }
}
