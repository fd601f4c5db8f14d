/*
 * Handles a GET request for the Fieldbus module category. It reuses the base controller's Index
 * overload, so this class has no logic of its own beyond choosing the arguments.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.NorlerexStore.SoftwareStore
{
    public sealed class SoftwareStoreFieldbusController : SoftwareStoreBaseController
    {
        public SoftwareStoreFieldbusController(IActivatableModulesService activatableModulesService,
            ITranslationService translationService) : base(activatableModulesService, translationService)
        {
        }

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            // Awaiting the base call returns its IActionResult unchanged. The last string matches
            // this controller's name minus Controller.
            return await Index(ActivatableModuleCategory.Fieldbus,
                "NorlerexStoreSoftwareFeldbus",
                "SoftwareStoreFieldbus");
        }
    }
}
