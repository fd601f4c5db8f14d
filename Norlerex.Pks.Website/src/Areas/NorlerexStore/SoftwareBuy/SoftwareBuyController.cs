/*
 * Lists optional software modules for purchase. Index fetches all activatable modules, filters
 * them to one category and wraps them in a SoftwareBuyViewModel for the Index view. Any failure
 * from the service renders an empty list with a translated failure alert.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Pks.Website.Areas.NorlerexStore.Infrastructure;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.NorlerexStore.SoftwareBuy
{
    public sealed class SoftwareBuyController : NorlerexStoreBaseController
    {
        private readonly IActivatableModulesService ActivatableModulesService;
        private readonly ITranslationService TranslationService;

        public SoftwareBuyController(IActivatableModulesService activatableModulesService, ITranslationService translationService)
        {
            ActivatableModulesService = activatableModulesService;
            TranslationService = translationService;
        }

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            try
            {
                var modules = await ActivatableModulesService.GetActivatableModules();
                // Only the OptionalSoftware category is kept. Other categories are listed through
                // SoftwareStoreBaseController.
                modules = modules.Where(x => x.Category == ActivatableModuleCategory.OptionalSoftware).ToList();
                // Each module is converted through SoftwareViewModelConverter inside the view
                // model's constructor.
                var model = new SoftwareBuyViewModel(modules);
                return View("Index", model);
            }
            catch (Exception e)
            {
                // The parameterless constructor leaves SoftwareList empty, so the view can still
                // render next to the alert.
                return View("Index", new SoftwareBuyViewModel()).WithFailure(TranslationService, e);
            }
        }
    }
}
