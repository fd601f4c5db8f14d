/*
 * Shows and saves the device's security settings. Index combines the stored settings with whether
 * the "security" module is activated. Edit turns the posted form into settings, keeps the stored
 * HTTPS certificate unless a new certificate file is uploaded, saves the result and re-renders the
 * same page with alerts. An uploaded certificate is stored as a Base64 string of the file's bytes.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.SecuritySettings;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;
using Microsoft.AspNetCore.Http;
using System.IO;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage;
using System.Collections.Generic;

namespace Norlerex.Pks.Website.Areas.Settings.Security
{
    public sealed class SecurityController : SettingsBaseController
    {
        private readonly ISecuritySettingsService SecuritySettingsService;

        private readonly ITranslationService TranslationService;

        private readonly IActivatableModulesService ActivatableModules;
        private readonly IKeyValueStorageService KeyValueStorageService;

        public SecurityController(
            ISecuritySettingsService securitySettingsService,
            IKeyValueStorageService keyValueStorageService,
            ITranslationService translationService,
            IActivatableModulesService activatableModules)
        {
            SecuritySettingsService = securitySettingsService;
            TranslationService = translationService;
            ActivatableModules = activatableModules;
            KeyValueStorageService = keyValueStorageService;
        }

        public async Task<IActionResult> Index()
        {
            try
            {
                var model = await GetSecurityViewModel();
                // Not part of the stored settings, so it is set separately after the view model is
                // built.
                model.IsSecurityAndTrackingActivated = await ActivatableModules.IsActivated("security");
                return View(nameof(Index), model);
            }
            catch (Exception e)
            {
                // A fresh view model, so its selectable list is empty and the activation flag is
                // false.
                return View(nameof(Index), new SecurityViewModel())
                    .WithFailure(TranslationService, e);
            }
        }

        private async Task<SecurityViewModel> GetSecurityViewModel()
        {
            var model = await SecuritySettingsService.GetSecuritySettings();
            var viewModel = new SecurityViewModel(model);

            FillSelectableItemLists(viewModel);

            return viewModel;
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(SecurityViewModel model, IFormFile file)
        {
            // Filled first so every view returned below, including the validation failure, has the
            // options.
            FillSelectableItemLists(model);

            if (!ModelState.IsValid)
                return View(nameof(Index), model);

            try
            {
                // Built before saving but returned only if the save succeeds; a failure in between
                // goes to the catch and yields a failure view instead.
                var okResult = View(nameof(Index), model).WithSuccess(TranslationService.Translate("GeneralSuccessfullyEdited"));
                var securitySettings = model.ToSecuritySetting();

                if (file != null)
                {
                    securitySettings.HttpsCertificate = FromFileToString(file);
                }
                else
                {
                    // Without an upload the certificate is read from the stored settings again,
                    // because ToSecuritySetting does not set it.
                    var oldSettings = await SecuritySettingsService.GetSecuritySettings();
                    securitySettings.HttpsCertificate = oldSettings.HttpsCertificate;
                }
                await SecuritySettingsService.SaveSecuritySetting(securitySettings);


                // A new certificate file or any non-empty password adds a note that the device
                // needs a restart; the success alert is kept either way.
                if (file != null || !string.IsNullOrEmpty(model.HttpsPassword))
                {
                    return okResult.WithInformation(TranslationService.Translate("SecurityDeviceRequiresRestart"));
                }
                else
                {
                    return okResult;
                }
            }
            catch (Exception e)
            {
                return View(nameof(Index), model).WithFailure(TranslationService, e);
            }
        }

        private static void FillSelectableItemLists(SecurityViewModel model)
        {
            model.SelectableBooleanValues = BooleanSelectListItemProvider.All();
        }

        /// <summary>
        /// Reads the whole upload into memory and encodes it; each 3 bytes become 4 characters, so
        /// a 3000-byte file gives 4000 characters.
        /// </summary>
        private static string FromFileToString(IFormFile file)
        {
            using (var ms = new MemoryStream())
            {
                file.CopyTo(ms);
                var fileBytes = ms.ToArray();
                return Convert.ToBase64String(fileBytes);
            }
        }

    }
}
