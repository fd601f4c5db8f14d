/*
 * Serves the Update module category page. Like the other store controllers here, it differs only
 * in the category and strings it hands to the base class's Index overload.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.NorlerexStore.SoftwareStore
{
    public sealed class SoftwareStoreUpdateController : SoftwareStoreBaseController
    {
        public SoftwareStoreUpdateController(IActivatableModulesService activatableModulesService,
            ITranslationService translationService) : base(activatableModulesService, translationService)
        {
        }

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            // The second argument is a key string, and the third matches this controller's name
            // without Controller.
            return await Index(ActivatableModuleCategory.Update,
                "NorlerexStoreSoftwareUpdate",
                "SoftwareStoreUpdate");
        }
    }
}
