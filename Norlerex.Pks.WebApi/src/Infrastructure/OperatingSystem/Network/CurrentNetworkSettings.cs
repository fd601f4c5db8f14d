/*
 * Reads the live IPv4 configuration of the first active non-loopback interface into a
 * NetworkSettingStatic. It returns a loopback placeholder instead on Windows, when that interface
 * has no IPv4 address, or when anything throws.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;

namespace Norlerex.Pks.WebApi.Infrastructure.OperatingSystem.Network;

public sealed class CurrentNetworkSettings
{
    public NetworkSettingStatic GetCurrentSettings()
    {
        try
        {
            // Any exception yields the placeholder instead of propagating, including the null
            // reference raised when no interface is up.
            return GetSettingsFromDevice();
        }
        catch
        {
            return DefaultEmptySettings();
        }
    }

    private static NetworkSettingStatic GetSettingsFromDevice()
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            return DefaultEmptySettings();
        }

        var networkInterface = GetNetworkInterface();

        var interfaceProps = networkInterface.GetIPProperties();
        // The first IPv4 unicast address is taken; IPv4Mask then describes that address.
        var ipv4Info = interfaceProps.UnicastAddresses.FirstOrDefault(a =>
            a.Address.AddressFamily == AddressFamily.InterNetwork);

        if (ipv4Info == null) return DefaultEmptySettings();

        var settings = new NetworkSettingStatic();
        // On this path the result is always marked as manual configuration, whatever method the
        // interface actually uses.
        settings.AssignNetworkConfigBy = AssignNetworkConfig.Manual;
        // Gateway and DNS each take the first listed entry, or null if there is none. The gateway
        // may be IPv6, while the DNS address is mapped to IPv4 form.
        settings.Gateway = interfaceProps.GatewayAddresses.FirstOrDefault()?.Address.ToString();
        settings.Subnet = ipv4Info.IPv4Mask.ToString();
        settings.IpAddress = ipv4Info.Address.ToString();
        settings.Dns = interfaceProps.DnsAddresses.FirstOrDefault()?.MapToIPv4().ToString();
        return settings;
    }

    private static NetworkInterface GetNetworkInterface()
    {
        return NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(c =>
                   c.NetworkInterfaceType != NetworkInterfaceType.Loopback
                   && c.OperationalStatus == OperationalStatus.Up);
    }

    private static NetworkSettingStatic DefaultEmptySettings()
    {
        NetworkSettingStatic settings = new NetworkSettingStatic();
        settings.IpAddress = "127.0.0.1";
        settings.Subnet = "255.255.255.0";
        return settings;
    }
}
