/*
 * Network configuration assignment, written as dhcp or manual; Dhcp is 0 and the default.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.NetworkSettings.Model
{
    using System.Runtime.Serialization;

    public enum AssignNetworkConfig
    {
        [EnumMember(Value = "dhcp")] Dhcp,

        [EnumMember(Value = "manual")] Manual
    }
}
