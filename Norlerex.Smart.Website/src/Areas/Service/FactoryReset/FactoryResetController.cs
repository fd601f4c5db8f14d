/*
 * Shows the factory reset page. A posted request that passes the antiforgery check has the default
 * settings service restore defaults and then signs the user out. Both outcomes render the same
 * Index view with a translated alert.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Smart.Services.Hardware.Settings.DefaultSettings;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Smart.Website.Infrastructure.Alerts;

namespace Norlerex.Smart.Website.Areas.Service.FactoryReset
{
    public sealed class FactoryResetController : ServiceBaseController
    {
        private readonly ITranslationService TranslationService;
        private readonly IDefaultSettingsService DefaultSettingsService;

        public FactoryResetController(ITranslationService translationService, IDefaultSettingsService defaultSettingsService)
        {
            TranslationService = translationService;
            DefaultSettingsService = defaultSettingsService;
        }

        public ActionResult Index()
        {
            return View("Index");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> TriggerFactoryReset()
        {
            try
            {
                await DefaultSettingsService.RestoreDefaultSettings();
                // Sign-out runs only after the restore succeeded; without a scheme it uses the
                // default sign-out scheme, and this response still renders the page.
                await HttpContext.SignOutAsync();
                return View("Index").WithSuccess(TranslationService.Translate("FactoryResetSuccess"));
            }
            catch (Exception e)
            {
                // A failure in either the restore or the sign-out lands here, so a failed sign-out
                // is reported although the restore already ran.
                return View("Index").WithFailure(TranslationService, e);
            }
        }
    }
}
