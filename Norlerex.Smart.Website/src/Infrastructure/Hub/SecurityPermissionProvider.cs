/*
 * Holds the WAN and HTTP permission flags consulted for requests. The flags start as WAN denied
 * and HTTP allowed. A background fetch started in the constructor replaces them once it completes,
 * and DataHubConnector may set them again later when settings are pushed.
 */
using Norlerex.Smart.Services.Hardware.Settings.SecuritySettings;
using Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Infrastructure.Hub
{
    public sealed class SecurityPermissionProvider : ISecurityPermissionProvider
    {
        private readonly ISecuritySettingsService SecuritySettingsService;
        private SecuritySettings Settings;

        public bool IsWanAccessAllowed { get; set; }

        public bool IsHttpAccessAllowed { get; set; } = true;

        public SecurityPermissionProvider(ISecuritySettingsService securitySettingsService)
        {
            SecuritySettingsService = securitySettingsService;
            IsWanAccessAllowed = false;
            // The constructor does not wait for this fetch, so the defaults apply until it
            // finishes. If the fetch fails, the await rethrows inside the continuation, the flags
            // keep their current values and Settings stays null.
            securitySettingsService.GetSecuritySettings().ContinueWith(async value =>
            {
                Settings = await value;
                IsWanAccessAllowed = Settings.AllowNetworkRequestsFromWan;
                IsHttpAccessAllowed = Settings.AllowHttpRequests;
            });
        }

        public async Task<SecuritySettings> GetSecuritySettings()
        {
            // Until the background fetch has stored Settings, each call queries the service again.
            if (Settings == null)
            {
                return await SecuritySettingsService.GetSecuritySettings();
            }
            return await Task.FromResult(Settings);
        }
    }
}
