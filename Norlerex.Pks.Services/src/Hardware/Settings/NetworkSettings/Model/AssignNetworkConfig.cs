/*
 * Dhcp is 0 and the value of unset fields, and Manual is 1.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model
{
    public enum AssignNetworkConfig
    {
        Dhcp,
        Manual
    }
}
