/*
 * Holds the settings AstSettingService reads and posts as one object: an enabled flag, a remote
 * address, a device type and a connection-failure strategy.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model
{
    public class AstSetting
    {
        public bool IsEnabled { get; set; }
        public string RemoteAddress { get; set; }

        public DeviceType DeviceType { get; set; }
        public StrategyOnConnectionFailure StrategyOnConnectionFailure { get; set; }
    }
}
