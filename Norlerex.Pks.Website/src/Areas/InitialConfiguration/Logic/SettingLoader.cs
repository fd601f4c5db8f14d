/*
 * Builds the wizard form's starting values from the stored general and network settings and adds
 * the language and operating mode choices the form offers. The controller calls LoadSetting with
 * its forward URL and then sets PageIndex on the result itself. Both option lists are sorted by
 * their display text.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.Website.Areas.InitialConfiguration.ViewModels;
using Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.InitialConfiguration.Logic
{
    public class SettingLoader : ISettingLoader
    {
        private readonly IGeneralSettingsService GeneralSettingsService;
        private readonly INetworkSettingsService NetworkSettingsService;
        private readonly ITranslationService TranslationService;


        public SettingLoader(IGeneralSettingsService generalSettingsService, INetworkSettingsService networkSettingsService, ITranslationService translationService)
        {
            GeneralSettingsService = generalSettingsService;
            NetworkSettingsService = networkSettingsService;
            TranslationService = translationService;
        }

        public async Task<WizardViewModel> LoadSetting(string redirectUrl)
        {
            var generalSetting = await GeneralSettingsService.GetGeneralSetting();
            var networkSetting = await NetworkSettingsService.GetNetworkSetting();
            // OperatingMode is preset to SequenceController rather than read from storage, both
            // password fields start empty, and PageIndex is left null for the controller to fill
            // in.
            var settings = new WizardViewModel
            {
                SelectedLanguage = generalSetting.SystemLanguage,
                SelectableLanguages = GetSelectableLanguages(),
                OperatingMode = OperatingMode.SequenceController,
                SelectableOperatingModes = new OperatingModeProvider().All().OrderBy(c => c.Text),
                DeviceName = generalSetting.DeviceName,
                RedirectUrl = redirectUrl,
                Password = string.Empty,
                ConfirmPassword = string.Empty,
                PageIndex = null
            };

            // DNS is copied from any kind of network setting, but address, subnet and gateway only
            // from the static kind. Otherwise they stay null, and the validator's NotEmpty rules
            // reject them until the user fills them in.
            settings.Dns = networkSetting.Dns;
            if (networkSetting is NetworkSettingStatic networkSettingStatic)
            {
                settings.IpAddress = networkSettingStatic.IpAddress;
                settings.Subnet = networkSettingStatic.Subnet;
                settings.Gateway = networkSettingStatic.Gateway;

            }

            return settings;

        }

        /// <summary>
        /// Turns each supported language into a list option whose text is its display name and
        /// whose value is its two-letter ISO code, then orders the options by that text.
        /// </summary>
        private IEnumerable<SelectListItem> GetSelectableLanguages()
        {
            var supportedLanguages = TranslationService.SupportedLanguages;
            var selectableLanguages = new List<SelectListItem>();
            foreach (var item in supportedLanguages)
            {
                var option = new SelectListItem(item.DisplayName, item.TwoLetterIsoCode);
                selectableLanguages.Add(option);
            }

            return selectableLanguages.OrderBy(x => x.Text);
        }
    }
}
