/*
 * Flat request model for saving network settings, holding the same fields as NetworkSettingStatic
 * in one class. Unlike in the base model, DhcpAvailable here carries no Required attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model
{
    public sealed class PostNetworkSetting
    {
        public bool DhcpAvailable { get; set; }
        [Required]
        public AssignNetworkConfig AssignNetworkConfigBy { get; set; }

        [Required]
        public string IpAddress { get; set; }
        [Required]
        public string Subnet { get; set; }
        [Required]
        public string Gateway { get; set; }
        public string Dns { get; set; }
    }
}
