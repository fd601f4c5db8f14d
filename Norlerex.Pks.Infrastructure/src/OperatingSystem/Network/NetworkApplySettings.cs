/*
 * Sets an address and netmask on eth0, then registers a DNS server with resolvconf, running each
 * step as a bash command through a shared ShellHelper.
 */
using System;
using Norlerex.Pks.Infrastructure.OperatingSystem.Shell;

namespace Norlerex.Pks.Infrastructure.OperatingSystem.Network
{
    public static class NetworkApplySettings
    {
        private static readonly ShellHelper ShellHelper = new ShellHelper();

        public static bool ApplyStaticIpAddressNow(string ipAddress, string subnet, string gateway, string dns)
        {
            var result = ShellHelper.BashCommand("ifconfig eth0 '" + EscapeSingleQuotes(ipAddress) + "' netmask '" + EscapeSingleQuotes(subnet) + "'");
            // Only the ifconfig exit code decides the result, because the outcome of the DNS step
            // is not checked.
            if (result != 0) return false;
            SetDns(dns);

            return true;
        }

        private static void SetDns(string dns)
        {
            if (string.IsNullOrEmpty(dns)) return;
            ShellHelper.BashCommand("(echo 'nameserver "+EscapeSingleQuotes(dns)+"' ; ) | sudo resolvconf -a eth0.manual");
        }

        private static string EscapeSingleQuotes(string value)
        {
            // Closes the quote, adds an escaped quote and reopens it, so O'x becomes O'\''x; null
            // stays null.
            return value?.Replace("'", "'\\''", StringComparison.Ordinal);
        }
    }
}
