/*
 * Thin controller for the Industry40 store listing. Its GET Index delegates to the base Index with
 * that category, a page-title resource key and its own controller name, which becomes the origin
 * in the detail links.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Areas.NorlerexStore.SoftwareStore
{
    public sealed class SoftwareStoreIndustrie40Controller : SoftwareStoreBaseController
    {
        #region Constructors
        public SoftwareStoreIndustrie40Controller(IActivatableModulesService activatableModulesService, ITranslationService translationService) : base(activatableModulesService, translationService)
        {
        }
        #endregion

        #region Methods

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            return await base.Index(ActivatableModuleCategory.Industry40, "NorlerexStoreSoftwareIndustrie40", "SoftwareStoreIndustrie40");
        }

        #endregion
    }
}
