/*
 * Bundles the general and authentication security settings; both parts start as new instances, so
 * a fresh object has no null parts.
 */
namespace Norlerex.Domain.OpcUa.Server.Model
{
    public class OpcUaServerSecuritySettings
    {
        public OpcUaServerSecuritySettingsGeneral General { get; set; } = new OpcUaServerSecuritySettingsGeneral();
        public OpcUaServerSecuritySettingsAuthentication Authentication { get; set; } = new OpcUaServerSecuritySettingsAuthentication();

    }
}
