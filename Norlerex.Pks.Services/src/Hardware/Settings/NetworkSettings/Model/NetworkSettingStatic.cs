/*
 * Extends NetworkSetting with required static address, subnet and gateway strings. Their format is
 * not validated by attributes here.
 */
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model
{
    public sealed class NetworkSettingStatic : NetworkSetting
    {
        [Required]
        public string IpAddress { get; set; }
        [Required]
        public string Subnet{ get; set; }
        [Required]
        public string Gateway { get; set; }
    }
}
