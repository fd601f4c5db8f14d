/*
 * Renders the tab frame of the general settings page, opening the requested tab and showing at
 * most one translated alert given by the request.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Settings.General
{
    public sealed class GeneralTabController : SettingsBaseController
    {
        private readonly ITranslationService TranslationService;

        public GeneralTabController(ITranslationService translationService)
        {
            TranslationService = translationService;
        }
        /// <summary>
        /// message is a translation key shown as an alert for Error or Success; tabNumber selects
        /// the open tab.
        /// </summary>
        public IActionResult Index(string message, AlertType alertType, int tabNumber = 0)
        {
            try
            {
                GeneralTabViewModel model = new GeneralTabViewModel();
                model.TabNumber = tabNumber;
                // Only Error and Success produce an alert; any other alert type renders the page
                // without one and ignores the message.
                if (alertType == AlertType.Error) return View("GeneralTabIndex", model).WithFailure(TranslationService.Translate(message));
                if (alertType == AlertType.Success) return View("GeneralTabIndex", model).WithSuccess(TranslationService.Translate(message));

                return View("GeneralTabIndex", model);
            }
            catch (Exception e)
            {
                // The fallback model has TabNumber 0, not the requested tab.
                return View("GeneralTabIndex", new GeneralTabViewModel()).WithFailure(TranslationService, e);
            }
        }
    }
}
