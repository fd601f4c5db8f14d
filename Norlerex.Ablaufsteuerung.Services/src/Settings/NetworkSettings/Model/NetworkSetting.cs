/*
 * Network settings data object holding the address-assignment mode, DNS, and proxy options with
 * optional login data. NetworkSettingStatic derives from it and adds IP address, subnet and
 * gateway.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.NetworkSettings.Model
{
    public class NetworkSetting
    {
        public bool DhcpAvailable { get; set; }

        public string Dns { get; set; }

        public AssignNetworkConfig AssignNetworkConfigBy { get; set; }

        public bool UseProxyServer { get; set; }

        public string ProxyAddress { get; set; }

        public int ProxyPort { get; set; }

        public bool UseLoginData { get; set; }

        public string ProxyUser { get; set; }

        public string ProxyPassword { get; set; }


        /// <summary>
        ///     Default Konstruktor, erstellt ein neues NetworkSetting mit den Standardwerten
        /// </summary>
        public NetworkSetting()
        {
        }
    }
}
