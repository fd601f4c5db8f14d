/*
 * Renders the Industry 4.0 settings page. Index asks the activatable-modules service whether the
 * "industry40" module is active, stores that and the requested tab in the view model, and then
 * adds a translated success or failure alert depending on alertType. If anything throws, the page
 * is still rendered with an empty model and an error alert.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Settings.Industry40
{
    public sealed class Industry40Controller : SettingsBaseController
    {
        private readonly ITranslationService TranslationService;
        private readonly IActivatableModulesService ActivatableModules;

        public Industry40Controller(ITranslationService translationService, IActivatableModulesService activatableModules)
        {
            TranslationService = translationService;
            ActivatableModules = activatableModules;
        }

        /// <summary>
        /// The message is passed to the translation service as a key, so callers send a key, not
        /// display text. tabNumber defaults to 0 when it is absent from the request.
        /// </summary>
        public async Task<IActionResult> Index(string message, AlertType alertType, int tabNumber = 0)
        {
            try
            {
                var model = new Industry40SettingsViewModel
                {
                    IsIndustry40ModuleActivated = await ActivatableModules.IsActivated("industry40"),
                    TabNumber = tabNumber
                };

                // Only Error and Success add an alert. Any other alertType renders the page
                // without one, and message is then not translated at all.
                if (alertType == AlertType.Error)
                    return View("Index", model).WithFailure(TranslationService.Translate(message));
                else if (alertType == AlertType.Success)
                    return View("Index", model).WithSuccess(TranslationService.Translate(message));
                else
                    return View("Index", model);
            }
            catch (Exception e)
            {
                // On failure the fallback model has IsIndustry40ModuleActivated false and
                // TabNumber 0, so the page shows the module as inactive on the first tab.
                return View("Index", new Industry40SettingsViewModel()).WithFailure(TranslationService, e);
            }
        }
    }
}
