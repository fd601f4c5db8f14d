/*
 * Backs the Toolbox start page and the update check redirect. Index reads the general settings to
 * show the device name, falling back to an empty model with a failure alert.
 * RedirectToUpdateOrHome asks the update provider whether a version newer than the running one
 * exists, then sends the user to the UpdateAvailable page if so and to the Home page otherwise.
 */
using Norlerex.Pks.Services;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Pks.Services.Infrastructure.Update;
using Norlerex.Pks.Website.Areas.Home;
using Norlerex.Pks.Website.Areas.UpdateAvailable;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Core.Internationalisation.Language;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.Toolbox.Overview
{
    public sealed class OverviewController : ToolboxBaseController
    {
        private readonly ITranslationService TranslationService;
        private readonly IGeneralSettingsService GeneralSettingsService;
        private readonly IUpdateProvider UpdateProvider;

        public OverviewController(ITranslationService translationService,
            IGeneralSettingsService generalSettingsService,
            IUpdateProvider updateProvider)
        {
            TranslationService = translationService;
            GeneralSettingsService = generalSettingsService;
            UpdateProvider = updateProvider;
        }
        public async Task<IActionResult> Index()
        {
            try
            {
                GeneralSetting generalSettings = await GeneralSettingsService.GetGeneralSetting();
                OverviewViewModel overviewViewModel = new OverviewViewModel();
                overviewViewModel.DeviceName = generalSettings.DeviceName;
                return View("Index", overviewViewModel);
            }
            catch (Exception e)
            {
                return View("Index", new OverviewViewModel()).WithFailure(TranslationService, e);
            }
        }

        public async Task<IActionResult> RedirectToUpdateOrHome()
        {
            // The running version comes from SoftwareVersionInfo.VersionNumber; the provider does
            // the comparison against it.
            bool hasNewerVersion = await UpdateProvider.HasNewerVersion(SoftwareVersionInfo.VersionNumber);
            if (hasNewerVersion)
            {
                return RedirectToUpdatePage();
            }
            // The area route value is needed because the target lives in another area; without it
            // the current Toolbox area value would carry over into the generated route.
            return RedirectToAction(
                "Index",
                "Home",
                new { area = HomeBaseController.AreaName });
        }

        private IActionResult RedirectToUpdatePage()
        {
            return RedirectToAction(
                "Index",
                "UpdateAvailable",
                new { area = UpdateAvailableBaseController.AreaName });
        }
    }
}
