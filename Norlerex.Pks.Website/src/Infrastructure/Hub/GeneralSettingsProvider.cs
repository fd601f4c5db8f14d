/*
 * Caches the general settings in memory. They are loaded from IGeneralSettingsService on first use
 * and replaced whenever a newer value is pushed in through CacheGeneralSettings.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;

namespace Norlerex.Pks.Website.Infrastructure.Hub
{
    public class GeneralSettingsProvider : IGeneralSettingsProvider
    {
        private GeneralSetting CurrentGeneralSetting;

        private readonly IGeneralSettingsService GeneralSettingsService;

        public GeneralSettingsProvider(IGeneralSettingsService generalSettingsService)
        {
            this.GeneralSettingsService = generalSettingsService;
        }

        public async Task<GeneralSetting> GetGeneralSetting()
        {
            // Any exception while loading is swallowed. The caller then gets null, and the next
            // call tries the service again.
            if (this.CurrentGeneralSetting == null)
            {
                try
                {
                    this.CurrentGeneralSetting = await this.GeneralSettingsService.GetGeneralSetting();
                }
                catch (Exception)
                {
                }
            }

            return this.CurrentGeneralSetting;
        }

        public void CacheGeneralSettings(GeneralSetting setting)
        {
            // Passing null clears the cache, so the next GetGeneralSetting reloads from the
            // service.
            this.CurrentGeneralSetting = setting;
        }
    }
}
