/*
 * Supplies the general settings with a lazily filled cache. The first GetGeneralSetting call loads
 * from IGeneralSettingsService. DataHubConnector replaces the cached value through
 * CacheGeneralSettings whenever new settings are pushed.
 */
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;
using System;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Infrastructure.Hub
{
    public class GeneralSettingsProvider : IGeneralSettingsProvider
    {
        private readonly IGeneralSettingsService GeneralSettingsService;
        private GeneralSetting CurrentGeneralSetting;

        public GeneralSettingsProvider(IGeneralSettingsService generalSettingsService)
        {
            GeneralSettingsService = generalSettingsService;
        }

        public async Task<GeneralSetting> GetGeneralSetting()
        {
            // A null cache means nothing has loaded yet. If the service call throws, the cache
            // stays null, the caller receives null, and the next call tries again.
            if (CurrentGeneralSetting == null)
            {
                try
                {
                    CurrentGeneralSetting = await GeneralSettingsService.GetGeneralSetting();
                }
                catch (Exception)
                {
                    //no exception handling needed here, because network isnt available
                }
            }

            return CurrentGeneralSetting;
        }

        public void CacheGeneralSettings(GeneralSetting setting)
        {
            // A pushed setting replaces the cache outright. Later GetGeneralSetting calls return
            // it without querying the service.
            CurrentGeneralSetting = setting;
        }
    }
}
