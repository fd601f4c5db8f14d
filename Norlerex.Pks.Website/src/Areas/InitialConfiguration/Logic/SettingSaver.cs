/*
 * Applies the values collected by the initial configuration wizard to the device's settings
 * services. Save runs four steps in a fixed order: the admin password, then device name and
 * language, then operating mode, then a manually set date and time. Each step is awaited before
 * the next, so a failure stops the remaining steps, and earlier steps are not undone here. General
 * and sequence settings are read, changed and written back, keeping their other fields, while
 * network and date/time settings are built from new objects. Network settings and a standalone
 * language change are separate public calls that Save does not make.
 */
using Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings;
using Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings.Model;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings;
using Norlerex.Pks.Services.Hardware.Settings.Users;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.Website.Areas.InitialConfiguration.ViewModels;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.InitialConfiguration.Logic
{
    public class SettingSaver : ISettingSaver
    {
        private readonly IGeneralSettingsService GeneralSettingsService;
        private readonly ISequenceSettingsService SequenceSettingsService;
        private readonly IUserService UserService;
        private readonly INetworkSettingsService NetworkSettingsService;
        private readonly IDateTimeSettingsService DateTimeSettingsService;

        public SettingSaver(IGeneralSettingsService generalSettingsService, INetworkSettingsService networkSettingsService, 
            ISequenceSettingsService sequenceSettingsService,
            IUserService userService,
            IDateTimeSettingsService dateTimeSettingsService)
        {
            GeneralSettingsService = generalSettingsService;
            NetworkSettingsService = networkSettingsService;
            SequenceSettingsService = sequenceSettingsService;
            UserService = userService;
            DateTimeSettingsService = dateTimeSettingsService;
        }

        /// <summary>
        /// SaveNetworkSettings is not part of this sequence, so callers that need it call it
        /// separately.
        /// </summary>
        public async Task Save(WizardViewModel model)
        {
            await SaveUser(model);
            await SaveGeneralSettings(model);
            await SaveSequenceSettings(model);
            await SaveDateTimeSettings(model);
        }

        private async Task SaveUser(WizardViewModel model)
        {
            // The account is always the one with user id admin, and only UserId is set on the User
            // passed with the wizard password.
            await UserService.ChangePassword(new User { UserId = "admin" }, model.Password);
        }

        /// <summary>
        /// Read-modify-write keeps every other general setting, and a later Save replaces this
        /// language with model.SelectedLanguage.
        /// </summary>
        public async Task ChangeLanguage(string language)
        {
            var generalSetting = await GeneralSettingsService.GetGeneralSetting();
            generalSetting.SystemLanguage = language;
            await GeneralSettingsService.SaveGeneralSetting(generalSetting);
        }

        private async Task SaveSequenceSettings(WizardViewModel model)
        {
            var sequenceSetting = await SequenceSettingsService.GetSequenceSetting();
            sequenceSetting.OperatingMode = model.OperatingMode;
            await SequenceSettingsService.SaveSequenceSetting(sequenceSetting);
        }

        private async Task SaveGeneralSettings(WizardViewModel model)
        {
            var generalSetting = await GeneralSettingsService.GetGeneralSetting();
            generalSetting.DeviceName = model.DeviceName;
            // Overwrites any language set earlier through ChangeLanguage.
            generalSetting.SystemLanguage = model.SelectedLanguage;
            await GeneralSettingsService.SaveGeneralSetting(generalSetting);
        }

        public async Task SaveNetworkSettings(WizardViewModel model)
        {
            // Starts from a new object, so the saved configuration is always manual with DHCP
            // marked unavailable, whatever was stored before.
            var networkSetting = new NetworkSettingStatic();
            networkSetting.AssignNetworkConfigBy = AssignNetworkConfig.Manual;
            networkSetting.DhcpAvailable = false;
            networkSetting.Dns = model.Dns;
            networkSetting.Gateway = model.Gateway;
            networkSetting.Subnet = model.Subnet;
            networkSetting.IpAddress = model.IpAddress;
            await NetworkSettingsService.SaveNetworkSetting(networkSetting);
        }

        private async Task SaveDateTimeSettings(WizardViewModel model)
        {
            // Built fresh rather than loaded, so the mode is forced to Manual and the clock is set
            // to the wizard's value.
            var dateTimeSetting = new DateTimeSetting();

            dateTimeSetting.DateTimeSetBy = DateTimeMode.Manual;
            dateTimeSetting.CurrentDateTime = model.DateTime;
            
            await DateTimeSettingsService.SaveDateTimeSetting(dateTimeSetting);
        }
    }
}
