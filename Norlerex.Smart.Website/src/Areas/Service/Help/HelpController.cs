/*
 * Renders a help page whose text and breadcrumb are looked up by the translation keys given in the
 * request as topic and breadcrumb.
 */
using Norlerex.Core.Internationalisation.Language;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Service.Help
{
    public class HelpController : ServiceBaseController
    {
        private readonly ITranslationService TranslationService;

        public HelpController(ITranslationService translationService)
        {
            TranslationService = translationService;

        }
        public IActionResult Index(string topic, string breadcrumb)
        {
            HelpViewModel viewModel = new HelpViewModel();

            string helpText = TranslationService.Translate(topic);
            // Newlines become HTML breaks so multi-line translations keep their layout, e.g.
            // "A\nB" gives "A<br/>B"; the ignore-case flag has no effect on a newline.
            helpText = helpText.Replace("\n", "<br/>", StringComparison.InvariantCultureIgnoreCase);
            viewModel.TranslatedHelpText = helpText;

            viewModel.TranslatedBreadCrumb = TranslationService.Translate(breadcrumb);

            return View("Index", viewModel);
        }
    }
}
