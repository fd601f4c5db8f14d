/*
 * Exposes read-only app settings: the node refresh interval in milliseconds, and the HTTP and
 * HTTPS ports for both the API and the website.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Configuration.AppSettings;

public interface IAppSettingsConfiguration
{
    int RefreshNodesIntervallInMilliseconds { get; }
    
    int ApiHttpPort { get; }
    int ApiHttpsPort { get; }

    int WebsiteHttpPort { get; }
    int WebsiteHttpsPort { get; }

}
