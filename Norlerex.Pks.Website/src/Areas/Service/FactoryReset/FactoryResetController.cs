/*
 * Lets a service user reset the device to its default settings. Index shows the confirmation page.
 * The posted TriggerFactoryReset calls RestoreDefaultSettings, signs the user out and renders the
 * page again with a translated success or failure alert.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Services.Hardware.Settings.DefaultSettings;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Service.FactoryReset
{
    public sealed class FactoryResetController : ServiceBaseController
    {
        private readonly ITranslationService TranslationService;
        private readonly IDefaultSettingsService DefaultSettingsService;

        public FactoryResetController(ITranslationService translationService, IDefaultSettingsService defaultSettingsService) {
            TranslationService = translationService;
            DefaultSettingsService = defaultSettingsService;
        }

        public ActionResult Index() {
            return View("Index");
        }
        
        [ValidateAntiForgeryToken]
        [HttpPost]
        public async Task<IActionResult> TriggerFactoryReset() {
            try {
                // Sign-out runs only after the restore has finished; if the restore throws, the
                // user stays signed in and sees the failure alert.
                await DefaultSettingsService.RestoreDefaultSettings();
                await HttpContext.SignOutAsync();
                
                // The page is rendered in the same response that carries the sign-out.
                return View("Index")
                   .WithSuccess(TranslationService.Translate("FactoryResetSuccess"));
            }
            catch (Exception e) {
                return View("Index").WithFailure(TranslationService, e);
            }
        }
    }
}
