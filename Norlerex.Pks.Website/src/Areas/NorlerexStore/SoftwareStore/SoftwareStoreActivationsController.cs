/*
 * Handles a GET request for the Activatable module category by delegating to the shared Index
 * overload of SoftwareStoreBaseController. The constructor only hands the injected services to
 * that base class.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.NorlerexStore.SoftwareStore
{
    public sealed class SoftwareStoreActivationsController : SoftwareStoreBaseController
    {
        public SoftwareStoreActivationsController(IActivatableModulesService activatableModulesService,
            ITranslationService translationService) : base(activatableModulesService, translationService)
        {
        }

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            // The arguments go in this order: the category, a key string, then this controller's
            // name without its Controller suffix.
            return await Index(ActivatableModuleCategory.Activatable,
                "NorlerexStoreSoftwareActivationHeader",
                "SoftwareStoreActivations");
        }
    }
}
