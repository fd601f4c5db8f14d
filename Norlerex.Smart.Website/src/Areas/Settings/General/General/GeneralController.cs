/*
 * Edits the general device settings: system language, device name and logging setting. Index loads
 * the saved setting, wraps it in a view model and fills the language and logging dropdowns. Edit
 * first refills those dropdowns, because a posted form carries only the chosen values, and then
 * checks model state. After that it saves through the service, refreshes the cached copy in the
 * settings provider and switches the UI language. A successful save answers with empty content,
 * while validation errors and failures return the partial form.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Smart.Services.Hardware.Internal.AvailableLanguages;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Website.Infrastructure.Hub;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Smart.Website.Areas.Settings.General.General
{
    public sealed class GeneralController : SettingsBaseController
    {
        private readonly IGeneralSettingsService GeneralSettingsService;
        private readonly ITranslationService TranslationService;
        private readonly IAvailableLanguagesService AvailableLanguagesService;
        private readonly IGeneralSettingsProvider GeneralSettingsProvider;

        public GeneralController(IGeneralSettingsService generalSettingsService, 
                                 ITranslationService translationService,
                                 IAvailableLanguagesService availableLanguagesService,
                                 IGeneralSettingsProvider generalSettingsProvider)
        {
            GeneralSettingsProvider = generalSettingsProvider;
            GeneralSettingsService = generalSettingsService;
            TranslationService = translationService;
            AvailableLanguagesService = availableLanguagesService;
        }

        /// <summary>
        /// On failure renders the partial without a model, plus a translated failure alert.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> Index()
        {
            try
            {
                GeneralViewModel model = await GetGeneralViewModel();
                return PartialView("Index", model);
            }
            catch (Exception e)
            {
                return PartialView("Index").WithFailure(TranslationService, e);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(GeneralViewModel model)
        {
            // Filled before the validity check so that a form shown again with errors still has
            // its dropdown options.
            await FillSelectableItemLists(model);

            if (!ModelState.IsValid) return PartialView("Index", model);

            try
            {
                GeneralSetting generalSetting = model.ToGeneralSetting();

                // Saving comes first; the cache and language change only after the service
                // accepted the setting, so a failing save leaves both as they were.
                await GeneralSettingsService.SaveGeneralSetting(generalSetting);
                GeneralSettingsProvider.CacheGeneralSettings(generalSetting);
                ChangeLanguageIfNecessary(generalSetting);

                // Empty content marks success; the partial form comes back only on errors.
                return Content(string.Empty);
            }
            catch (Exception e)
            {
               return PartialView("Index", model).WithFailure(TranslationService, e);
            }
        }

        /// <summary>
        /// The translation service is switched only when the language differs ignoring case, e.g.
        /// "de" against "DE" causes no switch; LanguageSetter is called every time.
        /// </summary>
        private void ChangeLanguageIfNecessary(GeneralSetting generalSetting)
        {
            if (!TranslationService.CurrentLanguage.IsTheSameIgnoreCase(generalSetting.SystemLanguage))
            {
                TranslationService.ChangeLanguage(generalSetting.SystemLanguage);
            }

            LanguageSetter.SetLanguage(generalSetting.SystemLanguage);
        }

        /// <summary>
        /// Reads the stored setting from the service on each call, so the form shows what is saved,
        /// not the provider's cache.
        /// </summary>
        private async Task<GeneralViewModel> GetGeneralViewModel()
        {
            GeneralSetting model = await GeneralSettingsService.GetGeneralSetting();
            GeneralViewModel viewModel = new GeneralViewModel(model);
            await FillSelectableItemLists(viewModel);
            return viewModel;
        }

        /// <summary>
        /// Logging options come from a fixed provider and languages from the device, so each call
        /// queries the device again.
        /// </summary>
        private async Task FillSelectableItemLists(GeneralViewModel model)
        {
            model.SelectableLoggingSettingsValues = new LoggingSettingsProvider().All();

            model.SelectableLanguages = await GetSelectableLanguages();
        }

        private async Task<IEnumerable<SelectListItem>> GetSelectableLanguages()
        {
            List<Services.Hardware.Internal.AvailableLanguages.Model.SingleLanguage> languagesFromDevice = await  AvailableLanguagesService.GetAvailableLanguages();

            List<SelectListItem> returnValue = new List<SelectListItem>();

            foreach (var language in languagesFromDevice)
            {
                // The description is the shown text and the ISO code is the submitted value.
                SelectListItem item = new SelectListItem(language.LanguageDescription, language.IsoCode);

                returnValue.Add(item);
            }

            // Sorted by shown description; OrderBy is deferred, so the sort runs when the list is
            // enumerated, e.g. by the view.
            return returnValue.OrderBy(x => x.Text);

        }
    }
}
