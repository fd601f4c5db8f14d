/*
 * Holds the listing logic shared by the store category pages. Index loads every activatable
 * module, keeps those of the requested category and builds a SoftwareUpdateViewModel. It then sets
 * the page-title key, the origin controller name and the category on that model. The derived
 * controllers differ only in the arguments they pass. On any exception the Index view gets an
 * empty model and a translated failure alert, so the title, origin and category stay at their
 * defaults.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Areas.NorlerexStore.SoftwareStore
{
    public class SoftwareStoreBaseController : NorlerexStoreBaseController
    {
        #region Fields

        private readonly IActivatableModulesService ActivatableModulesService;
        private readonly ITranslationService TranslationService;


        #endregion

        #region Constructors

        public SoftwareStoreBaseController(IActivatableModulesService activatableModulesService, ITranslationService translationService)
        {
            this.ActivatableModulesService = activatableModulesService;
            this.TranslationService = translationService;
        }
        #endregion

        #region Methods

        public async Task<IActionResult> Index(ActivatableModuleCategory category, string title, string originController)
        {
            try
            {
                var modules = await this.ActivatableModulesService.GetActivatableModules();
                // The filter compares enum values exactly. A category with no modules yields an
                // empty list, not an error.
                modules = modules.Where(x => x.Category == category).ToList();
                SoftwareUpdateViewModel model = new SoftwareUpdateViewModel(modules);
                // These properties are set after construction. ViewSoftwareDetail reads
                // ControllerOrigin when it is accessed, so that link sees the value set here.
                model.PageTitleLanguageIdentifier = title;
                model.ControllerOrigin = originController;
                model.Category = category;
                return View("Index", model);
            }
            catch (Exception e)
            {
                return View("Index", new SoftwareUpdateViewModel()).WithFailure(this.TranslationService, e);
            }
        }

        #endregion
    }
}
