/*
 * Lists the activatable modules of one category given on the request, along with the page title
 * identifier and the controller the user came from. Index filters the full module list by category
 * and converts it into a SoftwareUpdateViewModel. It then stores title, origin and category on the
 * model for the view. A failure shows an empty model with a translated failure alert.
 */
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Pks.Website.Areas.NorlerexStore.SoftwareBuy;
using Norlerex.Pks.Website.Areas.NorlerexStore.SoftwareDetail;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Website.Areas.NorlerexStore.Infrastructure;
using System.Linq;

namespace Norlerex.Pks.Website.Areas.NorlerexStore.SoftwareStore
{
    public class SoftwareStoreBaseController: NorlerexStoreBaseController
    {
        private readonly IActivatableModulesService ActivatableModulesService;
        private readonly ITranslationService TranslationService;

        public SoftwareStoreBaseController(
            IActivatableModulesService activatableModulesService,
            ITranslationService translationService)
        {
            ActivatableModulesService = activatableModulesService;
            TranslationService = translationService;
        }

        public async Task<IActionResult> Index(ActivatableModuleCategory category, string title, string originController)
        {
            try
            {
                var modules = await ActivatableModulesService.GetActivatableModules();
                // A category that no module has gives an empty list, not an error.
                modules = modules.Where(x => x.Category == category).ToList();
                var model = new SoftwareUpdateViewModel(modules);
                // originController feeds the model's ViewSoftwareDetail link, which tells the
                // detail page where to return.
                model.PageTitleLanguageIdentifier = title;
                model.ControllerOrigin = originController;
                model.Category = category;
                return View("Index", model);
            }
            catch (Exception e)
            {
                return View("Index", new SoftwareUpdateViewModel()).WithFailure(TranslationService, e);
            }
        }
    }
}
