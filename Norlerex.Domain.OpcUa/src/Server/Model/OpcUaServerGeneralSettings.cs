/*
 * Endpoint settings: the autostart flag, plus the host and port that OpcUaGeneralSettingsChanger
 * joins into an opc.tcp address.
 */
namespace Norlerex.Domain.OpcUa.Server.Model
{
    public class OpcUaServerGeneralSettings
    {
        public bool AutoStart { get; set; }

        public string IpAddressOrHostname { get; set; }

        public int Port { get; set; }

        public override string ToString()
        {
            return $"AutoStart: {AutoStart}; IpAddressOrHostname: {IpAddressOrHostname}; Port: {Port};";
        }
    }
}
