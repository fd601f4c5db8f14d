namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor
{
    /// <summary>
    /// Reads the part present sensor.
    /// </summary>
    public interface IPartPresentSensorService
    {
        bool IsPartPresent();
    }

    public static class PartPresentSensorPins
    {
        // Pins in GPiO with Pin numbers

        /// <summary>
        /// Bauteil in Arbeitsposition: Input at PE
        /// </summary>
        public const int PartPresent = 45;
    }
}
