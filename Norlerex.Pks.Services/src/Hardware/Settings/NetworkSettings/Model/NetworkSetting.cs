/*
 * Base network model: whether DHCP is available, an optional DNS server string, and how the
 * configuration is assigned.
 */
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model
{
    public class NetworkSetting
    {
        [Required]
        public bool DhcpAvailable { get; set; }

        public string Dns { get; set; }
        [Required]
        public AssignNetworkConfig AssignNetworkConfigBy { get; set; }
    }
}
