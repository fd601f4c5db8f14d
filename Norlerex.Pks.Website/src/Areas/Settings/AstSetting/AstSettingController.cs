/*
 * Shows and saves the AST connection settings in the Settings area. Both actions fill the view
 * model's two dropdown lists from enum providers and ask the activatable modules service whether
 * the "messageStepInProcess" module is active. Index builds the view model from the stored
 * settings. Edit checks the posted model, saves it through the settings service and reports the
 * result as a translated alert. Both render the Index view.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Settings.AstSettings;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.Settings.AstSetting
{
    public sealed class AstSettingController : SettingsBaseController
    {
        private readonly ITranslationService TranslationService;
        private readonly IAstSettingService AstSettingService;
        private readonly IActivatableModulesService ActivatableModules;

        public AstSettingController(ITranslationService translationService, IAstSettingService astSettingService, IActivatableModulesService activatableModules)
        {
            TranslationService = translationService;
            AstSettingService = astSettingService;
            ActivatableModules = activatableModules;
        }

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            try
            {
                var settings = await AstSettingService.GetAstSettings();

                var model = new AstSettingViewModel(settings);
                // The module flag is looked up on every request and is not part of the stored AST
                // settings.
                model.IsExtendedProcessControlActivated = await ActivatableModules.IsActivated("messageStepInProcess");
                FillSelectableItemLists(model);
                return View("Index", model);
            }
            catch (Exception e)
            {
                // If loading fails, the view is rendered without a model, with the exception
                // turned into a translated failure alert.
                return View("Index").WithFailure(TranslationService, e);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(AstSettingViewModel viewModel) 
        {
            // Lists and the module flag are set before the ModelState check, so a post that fails
            // validation still shows complete dropdowns and the correct module state.
            FillSelectableItemLists(viewModel);
            viewModel.IsExtendedProcessControlActivated = await ActivatableModules.IsActivated("messageStepInProcess");
            if (!ModelState.IsValid) return View("Index", viewModel);

            try
            {
                await AstSettingService.SaveAstSettings(viewModel.ToAstSetting());
                return View("Index", viewModel).WithSuccess(TranslationService.Translate("AstLinkSuccessfullyEdited"));
            }
            catch (Exception e)
            {
                return View("Index", viewModel).WithFailure(TranslationService, e);
            }
        }

        /// <summary>
        /// New provider instances are created on each call, and their All() results replace
        /// whatever lists the model held before.
        /// </summary>
        private static void FillSelectableItemLists(AstSettingViewModel model)
        {
            var strategyOnConnectionFailureProvider = new StrategyOnConnectionFailureProvider();
            var astDeviceTypeProvider = new AstDeviceTypeProvider();

            model.StrategyOnConnectionFailureTypes = strategyOnConnectionFailureProvider.All();
            model.DeviceTypeTypes = astDeviceTypeProvider.All();
        }
    }
}
