/*
 * Renders the general settings tab page, passing on which tab to open and an optional translated
 * success or error alert taken from the request.
 */
using System;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Pks.Website.Infrastructure.Menu;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Settings.General
{
    public sealed class GeneralTabController : SettingsBaseController
    {
        private readonly ITranslationService TranslationService;

        public GeneralTabController(ITranslationService translationService)
        {
            TranslationService = translationService;
        }

        /// <summary>
        /// tabNumber defaults to 0 when it is absent. message is a translation key and is shown
        /// only for the Error and Success alert types; otherwise no alert is attached.
        /// </summary>
        public IActionResult Index(string message, Norlerex.Mvc.Core.Extensions.Alerts.AlertType alertType, int tabNumber = 0)
        {
            try
            {
                var model = new GeneralTabViewModel();
                model.TabNumber = tabNumber;

                if (alertType == Norlerex.Mvc.Core.Extensions.Alerts.AlertType.Error)
                    return View("GeneralTabIndex", model).WithFailure(TranslationService.Translate(message));

                if (alertType == Norlerex.Mvc.Core.Extensions.Alerts.AlertType.Success)
                    return View("GeneralTabIndex", model).WithSuccess(TranslationService.Translate(message));

                return View("GeneralTabIndex", model);
            }
            catch (Exception e)
            {
                // The fallback model is new, so its TabNumber is 0 and the requested tab is not
                // kept.
                return View("GeneralTabIndex", new GeneralTabViewModel()).WithFailure(TranslationService, e);
            }
        }
    }
}
