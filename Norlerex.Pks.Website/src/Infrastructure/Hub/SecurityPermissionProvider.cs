/*
 * Holds the HTTP and WAN access flags, which start as HTTP allowed and WAN denied. Also caches the
 * security settings fetched from the service on the first request.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.SecuritySettings;
using Norlerex.Pks.Services.Hardware.Settings.SecuritySettings.Model;

namespace Norlerex.Pks.Website.Infrastructure.Hub
{
    public sealed class SecurityPermissionProvider : ISecurityPermissionProvider
    {
        public bool IsWanAccessAllowed {get; set;}
        public bool IsHttpAccessAllowed {get; set;} = true;

        private readonly ISecuritySettingsService SecuritySettingsService;
        private SecuritySettings Settings;

        public SecurityPermissionProvider(ISecuritySettingsService securitySettingsService)
        {
            this.SecuritySettingsService = securitySettingsService;
            this.IsWanAccessAllowed      = false;
        }

        public async Task<SecuritySettings> GetSecuritySettings()
        {
            if (this.Settings == null)
            {
                // The cached object is kept apart from the flags above and is fetched only while
                // empty. Service exceptions propagate to the caller and leave the cache empty, so
                // the next call retries.
                this.Settings = await this.SecuritySettingsService.GetSecuritySettings();
            }

            return await Task.FromResult(this.Settings);
        }
    }
}
