/*
 * Reads hardware timing and filtering values from the HardwareSettings configuration section once,
 * at construction. Missing keys fall back to 200 ms for analog reads, 60 s for temperature reads,
 * a smoothing factor of 16 and an ignore count of 5.
 */
using Microsoft.Extensions.Configuration;

namespace Norlerex.Pks.WebApi.Infrastructure.Configuration.AppSettings
{
    public class AppSettingsConfiguration : IAppSettingsConfiguration
    {
        public AppSettingsConfiguration(IConfiguration configRoot)
        {
            AnalogReadIntervalInMilliseconds = configRoot.GetSection("HardwareSettings")
                .GetValue("AnalogReadIntervalInMilliseconds", 200);
            TemperatureReadIntervalSec = configRoot.GetSection("HardwareSettings")
                .GetValue("TemperatureReadIntervalSec", 60);
            SmoothingFactor = configRoot.GetSection("HardwareSettings")
                .GetValue("SmoothingFactor", 16);

            IgnoreNewPositionCount = configRoot.GetSection("HardwareSettings")
                .GetValue("IgnoreNewPositionCount", 5);
        }

        /// <summary>
        /// SmoothingFactor is the only value that can change after construction; the other values
        /// are fixed.
        /// </summary>
        public int SmoothingFactor { get; set; }

        public int AnalogReadIntervalInMilliseconds { get; }

        public int TemperatureReadIntervalSec { get; }

        public int IgnoreNewPositionCount { get; }
    }
}
