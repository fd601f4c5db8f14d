/*
 * Temperature compensation: start acquiring temperature, read the actual value, and compensate a
 * raw digit value.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.TemperatureMeasurement
{
    public interface ITemperatureCompensation
    {
        double ActualTemperature { get; }

        int CalculateCompensatedDigitValue(int digits);

        void StartAquireTemperature ();
    }
}
