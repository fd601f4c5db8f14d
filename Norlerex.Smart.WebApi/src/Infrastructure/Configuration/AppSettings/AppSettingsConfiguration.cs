/*
 * Reads the OPC UA node refresh interval, the API and website HTTP and HTTPS ports, and the API
 * listen address from configuration once, at construction, and exposes them as read-only
 * properties. A missing key falls back to the default passed to GetValue, for example 8081 for
 * ApiHttpPort.
 */
using Microsoft.Extensions.Configuration;

namespace Norlerex.Smart.WebApi.Infrastructure.Configuration.AppSettings;

public class AppSettingsConfiguration : IAppSettingsConfiguration
{
    public AppSettingsConfiguration(IConfiguration configRoot)
    {
        RefreshNodesIntervallInMilliseconds = configRoot.GetSection("OPCUASettings").GetValue<int>("RefreshNodesIntervallInMilliseconds", 10);

        ApiHttpPort = configRoot.GetSection("Data").GetValue<int>("ApiHttpPort", 8081);
        ApiHttpsPort = configRoot.GetSection("Data").GetValue<int>("ApiHttpsPort", 8082);
        WebsiteHttpPort = configRoot.GetSection("Data").GetValue<int>("WebsiteHttpPort", 80);
        WebsiteHttpsPort = configRoot.GetSection("Data").GetValue<int>("WebsiteHttpsPort", 443);
        // The address Kestrel binds; all interfaces when the setting is missing.
        ApiListenAddress = System.Net.IPAddress.Parse(configRoot.GetSection("Data").GetValue<string>("ApiListenAddress", "0.0.0.0"));
    }

    /// <summary>
    /// Parsed in the constructor, so a configured text that is not a valid IP address makes
    /// construction throw FormatException.
    /// </summary>
    public System.Net.IPAddress ApiListenAddress { get; }

    public int RefreshNodesIntervallInMilliseconds { get; }

    public int ApiHttpPort { get; }

    public int ApiHttpsPort { get; }

    public int WebsiteHttpPort { get; }

    public int WebsiteHttpsPort { get; }
}
