/*
 * Shows a translated help text for a topic key, together with a translated breadcrumb key, both
 * passed as request parameters.
 */
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Microsoft.AspNetCore.Mvc;
using System;
using Norlerex.Core.Internationalisation.Language;
using ExtensionMethods = Norlerex.Pks.Website.Infrastructure.Alerts.AlertExtensions;

namespace Norlerex.Pks.Website.Areas.Service.Help
{
    public class HelpController : ServiceBaseController 
    {
        private readonly ITranslationService TranslationService;

        public HelpController(ITranslationService translationService) {
            TranslationService = translationService;
        }

        public IActionResult Index(string topic, string breadcrumb) {
            var model = new HelpViewModel();
            var helptext = TranslationService.Translate(topic);
            // Only \n is replaced, so a \r from Windows line endings stays in front of each <br/>;
            // the ignore-case comparison has no effect on these characters.
            helptext = helptext.Replace("\n", "<br/>", System.StringComparison.InvariantCultureIgnoreCase);
            model.TranslatedHelpText = helptext;
            model.TranslatedBreadCrumb = TranslationService.Translate(breadcrumb);
            return View("Index", model); 
        }
    }
}
