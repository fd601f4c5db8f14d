/*
 * Flat network settings object that combines all NetworkSetting members with the IP address,
 * subnet and gateway that NetworkSettingStatic adds. It has no base class, so it cannot be passed
 * where a NetworkSetting is expected.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.NetworkSettings.Model
{
    public sealed class PostNetworkSetting
    {
        public bool DhcpAvailable { get; set; }

        public AssignNetworkConfig AssignNetworkConfigBy { get; set; }

        public string IpAddress { get; set; }

        public string Subnet { get; set; }

        public string Gateway { get; set; }

        public string Dns { get; set; }

        public bool UseProxyServer { get; set; }

        public string ProxyAddress { get; set; }

        public int ProxyPort { get; set; }

        public bool UseLoginData { get; set; }

        public string ProxyUser { get; set; }

        public string ProxyPassword { get; set; }


        /// <summary>
        ///     Default Konstruktor, erstellt ein neues NetworkSetting mit den Standardwerten
        /// </summary>
        public PostNetworkSetting()
        {
        }
    }
}
