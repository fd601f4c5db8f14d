/*
 * Sets the address and netmask of eth0 at once by running ifconfig through bash. It returns true
 * only when both strings parse and the command exits with 0.
 */
using System.Net;
using Norlerex.Smart.Infrastructure.OperatingSystem.Shell;

namespace Norlerex.Smart.Infrastructure.OperatingSystem.Network
{
    public static class NetworkApplySettings
    {
        private static readonly ShellHelper ShellHelper = new ShellHelper();

        public static bool ApplyStaticIpAddressNow(string ipAddress, string subnet, string gateway)
        {
            if (!IPAddress.TryParse(ipAddress, out var parsedIpAddress) || !IPAddress.TryParse(subnet, out var parsedSubnet))
            {
                return false;
            }

            // The parsed IPAddress values are formatted again and put in single quotes, so only
            // address text reaches the shell, not the raw input.
            var exitCodeConfig = ShellHelper.BashCommand($"ifconfig eth0 '{parsedIpAddress}' netmask '{parsedSubnet}'");
            if (exitCodeConfig != 0)
            {
                return false;
            }

            return true;
        }
    }
}
