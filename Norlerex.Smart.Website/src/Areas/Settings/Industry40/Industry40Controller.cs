/*
 * Renders the Industry40 settings page, recording whether the module with key "industry40" is
 * activated, opening the requested tab and showing at most one translated alert. Only Error and
 * Success alert types add an alert, as in the general tab controller.
 */
using Norlerex.Core.Internationalisation.Language;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Smart.Website.Infrastructure.Alerts;

namespace Norlerex.Smart.Website.Areas.Settings.Industry40
{
    public sealed class Industry40Controller : SettingsBaseController
    {
        private readonly ITranslationService TranslationService;
        private readonly IActivatableModulesService ActivatableModules;

        public Industry40Controller(ITranslationService translationService,
            IActivatableModulesService activatableModules)
        {
            TranslationService = translationService;
            ActivatableModules = activatableModules;
        }
        public async Task<IActionResult> Index(string message, AlertType alertType, int tabNumber = 0)
        {
            try
            {
                // The activation check is awaited inside the initializer, so a failing check goes
                // to the catch block instead of rendering a partly filled model.
                Industry40SettingsViewModel model = new()
                {
                    IsIndustry40ModuleActivated = await ActivatableModules.IsActivated("industry40"),
                    TabNumber = tabNumber
                };
                // The message is a translation key; any other alert type renders the page without
                // an alert.
                if (alertType == AlertType.Error) return View("Index", model).WithFailure(TranslationService.Translate(message));
                if (alertType == AlertType.Success) return View("Index", model).WithSuccess(TranslationService.Translate(message));

                return View("Index", model);
            }
            catch (Exception e)
            {
                // The fallback model reports the module as not activated and opens tab 0, whatever
                // was requested.
                return View("Index", new Industry40SettingsViewModel()).WithFailure(TranslationService, e);
            }
        }

    }
}
