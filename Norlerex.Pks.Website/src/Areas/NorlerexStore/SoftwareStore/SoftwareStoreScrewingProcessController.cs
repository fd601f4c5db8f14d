/*
 * Handles a GET request for the ScrewingProcess module category by passing that category and two
 * fixed strings to the Index overload of SoftwareStoreBaseController, which produces the result.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.NorlerexStore.SoftwareStore
{
    public sealed class SoftwareStoreScrewingProcessController : SoftwareStoreBaseController
    {
        /// <summary>
        /// Takes its dependencies through constructor injection and forwards them unchanged to the
        /// base class.
        /// </summary>
        public SoftwareStoreScrewingProcessController(IActivatableModulesService activatableModulesService,
            ITranslationService translationService) : base(activatableModulesService, translationService)
        {
        }

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            return await Index(ActivatableModuleCategory.ScrewingProcess,
                "NorlerexStoreSoftwareScrewingProcess",
                "SoftwareStoreScrewingProcess");
        }
    }
}
