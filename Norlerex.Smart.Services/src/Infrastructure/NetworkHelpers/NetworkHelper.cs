/*
 * Picks an IPv4 address of the machine from the first network interface that is up and not
 * loopback. On Windows it also skips interfaces whose names contain "virtual", "vEthernet" or
 * "Switch", ignoring case. If no interface qualifies, it returns 127.0.0.1. If the chosen
 * interface has no IPv4 unicast address, it returns null.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Norlerex.Smart.Services.Infrastructure.NetworkHelpers;

public static class NetworkHelper
{
    private const string LocalIP = "127.0.0.1";

    public static string GetIpAddress()
    {
        var networkInterface = GetNetworkInterface();
        if (networkInterface == default) return LocalIP;

        var ipProperties = networkInterface.GetIPProperties();
        // InterNetwork matches IPv4 only; the first such address in the interface's list is used.
        var ipMacConfig = ipProperties.UnicastAddresses.FirstOrDefault(x => x.Address.AddressFamily == AddressFamily.InterNetwork);
        return ipMacConfig?.Address.ToString();
    }

    private static NetworkInterface GetNetworkInterface()
    {
        // Non-Windows systems get no name filter; the else branch, which holds the name checks,
        // runs on Windows.
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            return NetworkInterface
                                .GetAllNetworkInterfaces()
                                .FirstOrDefault(c => c.NetworkInterfaceType != NetworkInterfaceType.Loopback
                                          && c.OperationalStatus == OperationalStatus.Up);
        }
        else
        {
            return NetworkInterface
                                .GetAllNetworkInterfaces()
                                .FirstOrDefault(c => c.NetworkInterfaceType != NetworkInterfaceType.Loopback
                                                     && c.OperationalStatus == OperationalStatus.Up
                                                     && !c.Name.Contains("virtual",
                                                         StringComparison.OrdinalIgnoreCase)
                                                     && !c.Name.Contains("vEthernet", StringComparison.OrdinalIgnoreCase)
                                                     && !c.Name.Contains("Switch", StringComparison.OrdinalIgnoreCase));
        }
    }
}
