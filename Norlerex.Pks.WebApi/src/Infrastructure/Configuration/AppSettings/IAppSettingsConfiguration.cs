/*
 * Read-only application settings: analog and temperature read intervals, smoothing factor and the
 * count of new positions to ignore.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.Configuration.AppSettings
{
    public interface IAppSettingsConfiguration
    {
        int AnalogReadIntervalInMilliseconds { get; }

        int TemperatureReadIntervalSec { get; }

        int SmoothingFactor { get; }

        int IgnoreNewPositionCount { get; }

    }
}
