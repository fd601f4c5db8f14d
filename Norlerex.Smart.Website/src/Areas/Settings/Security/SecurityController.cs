/*
 * Shows and saves the device security settings. Index loads the stored settings through
 * GetSecurityViewModel, adds the boolean select list and the activation flag of the "security"
 * module, and renders Index. Edit builds a SecuritySettings object from the posted model, keeps or
 * replaces the HTTPS certificate, saves it and attaches success, restart or failure alerts to the
 * Index view. An exception in either action becomes a failure alert rather than an error page.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Controllers;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage;
using Norlerex.Smart.Services.Hardware.Settings.SecuritySettings;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.IO;
using System.Threading.Tasks;
using System;

namespace Norlerex.Smart.Website.Areas.Settings.Security
{
    public sealed class SecurityController : SettingsBaseController
    {
        readonly ISecuritySettingsService SecuritySettingsService;
        readonly ITranslationService TranslationService;
        readonly IActivatableModulesService ActivatableModules;
        readonly IKeyValueStorageService KeyValueStorageService;

        public SecurityController(ISecuritySettingsService securitySettingsService, IKeyValueStorageService keyValueStorageService, ITranslationService translationService, IActivatableModulesService activatableModules)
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
                model.IsSecurityAndTrackingActivated = await ActivatableModules.IsActivated("security");
                return View("Index", model);
            }
            catch (Exception e)
            {
                // On failure the page gets an empty model. Its boolean list stays the empty list
                // set by the SecurityViewModel constructor, because FillSelectableItemLists is not
                // called on this path.
                return View("Index", new SecurityViewModel())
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
            // The select list is not posted back, so it is refilled first; the invalid-model
            // return just below renders with it.
            FillSelectableItemLists(model);
            if (!ModelState.IsValid) return View("Index", model);

            try
            {
                // The success view is built before the save. If saving throws, the catch returns
                // another view with a failure alert and this one is dropped.
                var returnedView = View("Index", model).WithSuccess(TranslationService.Translate("GeneralSuccessfullyEdited"));
                var securitySettings = model.ToSecuritySetting();
                if(file != null)
                {
                    securitySettings.HttpsCertificate = FromFileToString(file);
                }
                else
                {
                    // ToSecuritySetting leaves HttpsCertificate unset. Without this copy, a save
                    // with no upload would overwrite the stored certificate with the default
                    // value.
                    var oldSettings = await SecuritySettingsService.GetSecuritySettings();
                    securitySettings.HttpsCertificate = oldSettings.HttpsCertificate;
                }

                await SecuritySettingsService.SaveSecuritySetting(securitySettings);
                // A new certificate file or a non-empty password adds a restart notice on top of
                // the success alert.
                if(file != null || !string.IsNullOrEmpty(model.HttpsPassword))
                {
                    return returnedView.WithInformation(TranslationService.Translate("SecurityDeviceRequiresRestart"));
                }
                return returnedView;
            }
            catch (Exception e)
            {
                return View("Index", model)
                .WithFailure(TranslationService, e);
            }
        }

        private static void FillSelectableItemLists(SecurityViewModel model)
        {
            model.SelectableBooleanValues = BooleanSelectListItemProvider.All();
        }

        /// <summary>
        /// Reads the whole upload into memory and returns it as Base64 text. Every 3 bytes become 4
        /// characters, so a 3000-byte certificate gives a 4000-character string.
        /// </summary>
        private static string FromFileToString(IFormFile file)
        {
            using (var memoryStream = new MemoryStream())
            {
                file.CopyTo(memoryStream);
                byte[] fileBytes = memoryStream.ToArray();
                return Convert.ToBase64String(fileBytes);
            }
        }
    }
}
