namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.NetworkSettings.Model
{
    /// <summary>
    /// Network settings that also carry a fixed address, subnet and gateway.
    /// </summary>
    public sealed class NetworkSettingStatic : NetworkSetting
    {

        public string IpAddress { get; set; }

        public string Subnet { get; set; }

        public string Gateway { get; set; }

        /// <summary>
        ///     Default Konstruktor, erstellt ein neues NetworkSetting mit den Standardwerten
        /// </summary>
        public NetworkSettingStatic()
        {
        }
    }
}
