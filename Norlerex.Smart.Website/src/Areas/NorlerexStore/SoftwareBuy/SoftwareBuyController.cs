/*
 * Index fetches every activatable module, filters them by category and wraps each one as a
 * SoftwareViewModel inside SoftwareBuyViewModel, which the Index view renders. Any exception in
 * fetching or converting renders the same view with an empty model and a translated failure alert.
 * The view model also exposes a fixed eye-icon link to the SoftwareDetail Index action. That link
 * names SoftwareBuy and Index as the origin and passes the literal template expression #=ModuleId#
 * as the module id.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.Website.Areas.NorlerexStore.Infrastructure;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Areas.NorlerexStore.SoftwareBuy
{
    /// <summary>
    /// Store page that lists the modules in the OptionalSoftware category.
    /// </summary>
    public sealed class SoftwareBuyController : NorlerexStoreBaseController
    {
        #region Fields

        private readonly IActivatableModulesService ActivatableModulesService;
        private readonly ITranslationService TranslationService;
        #endregion

        #region Constructors

        public SoftwareBuyController(IActivatableModulesService activatableModulesService, ITranslationService translationService)
        {
            this.ActivatableModulesService = activatableModulesService;
            this.TranslationService = translationService;
        }
        #endregion

        #region Methods

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            try
            {
                var modules = await this.ActivatableModulesService.GetActivatableModules();
                // Only modules in the OptionalSoftware category are shown on this page.
                modules =  modules.Where(x => x.Category == ActivatableModuleCategory.OptionalSoftware).ToList();
                SoftwareBuyViewModel model = new SoftwareBuyViewModel(modules);
                return View("Index", model);
            }
            catch (Exception e)
            {
                // The parameterless constructor leaves SoftwareList empty, so the failure view
                // renders with no entries.
                return View("Index", new SoftwareBuyViewModel()).WithFailure(this.TranslationService, e);
            }
        }

        #endregion
    }

    public sealed class SoftwareBuyViewModel
    {
        #region Properties

        public List<SoftwareViewModel> SoftwareList { get; } = new List<SoftwareViewModel>();

        /// <summary>
        /// The route values are fixed at construction, unlike the store listings, whose link reads
        /// its origin from a property on each access.
        /// </summary>
        public IconLinkInfo ViewSoftwareDetail { get; } = new IconLinkInfo("eye", "SoftwareDetail", "Index", new { ModuleId = "#=ModuleId#", controllerOrigin = "SoftwareBuy", controllerOriginAction = "Index" });

        #endregion

        #region Constructors

        public SoftwareBuyViewModel() { }

        /// <summary>
        /// Modules are converted in the order given, so the list keeps the service's order after
        /// filtering. A null list throws on the foreach.
        /// </summary>
        public SoftwareBuyViewModel(List<ActivatableModule> modules)
        {
            foreach (ActivatableModule module in modules)
            {
                SoftwareViewModel viewModel = SoftwareViewModelConverter.ConvertTo(module);
                this.SoftwareList.Add(viewModel);
            }
        }
        #endregion
    }
}
