/*
 * Fieldbus settings variant that adds IP address, subnet and gateway as strings, plus FbDhcp and
 * FbBootp selections, to the inherited members.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model
{
    public class FieldbusSettingsEthernetIp : FieldbusSettings
    {
        public string IpAddress { get; set; }

        public string Subnet { get; set; }

        public string Gateway { get; set; }

        public FbDhcp Dhcp { get; set; }

        public FbBootp Bootp { get; set; }

        /// <summary>Standardkonstruktor</summary>
        public FieldbusSettingsEthernetIp()
        {
        }
    }
}
