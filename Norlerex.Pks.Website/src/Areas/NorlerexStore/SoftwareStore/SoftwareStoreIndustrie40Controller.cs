/*
 * Serves the Industry40 category page through the Index overload of SoftwareStoreBaseController.
 * The injected module and translation services go straight to the base constructor, and this class
 * does not use them itself.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.NorlerexStore.SoftwareStore
{
    public sealed class SoftwareStoreIndustrie40Controller : SoftwareStoreBaseController
    {
        public SoftwareStoreIndustrie40Controller(IActivatableModulesService activatableModulesService,
            ITranslationService translationService) : base(activatableModulesService, translationService)
        {
        }

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            // The enum member reads Industry40 while both strings read Industrie40, and each is
            // passed exactly as written.
            return await Index(ActivatableModuleCategory.Industry40,
                "NorlerexStoreSoftwareIndustrie40",
                "SoftwareStoreIndustrie40");
        }
    }
}
