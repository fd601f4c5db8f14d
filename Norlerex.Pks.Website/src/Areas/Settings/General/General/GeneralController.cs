/*
 * Serves the general settings form as a partial view. Index loads the stored general setting,
 * wraps it in a view model and adds the languages the device reports as choices. Edit validates
 * the posted model, saves it, updates the cached settings and switches the language when needed.
 * Success returns an empty content result, while a failure re-renders the partial with the posted
 * values and a failure alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Services.Hardware.Internal.AvailableLanguages;
using Norlerex.Pks.Services.Hardware.Internal.AvailableLanguages.Model;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Pks.Website.Infrastructure.Hub;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Norlerex.Pks.Website.Infrastructure.Menu;

namespace Norlerex.Pks.Website.Areas.Settings.General.General
{
    public sealed class GeneralController : SettingsBaseController
    {
        private readonly IAvailableLanguagesService AvailableLanguagesService;
        private readonly IGeneralSettingsProvider GeneralSettingsProvider;

        private readonly IGeneralSettingsService GeneralSettingsService;
        private readonly ITranslationService TranslationService;

        public GeneralController(IGeneralSettingsService generalSettingsService,
            ITranslationService translationService, IAvailableLanguagesService availableLanguagesService,
            IGeneralSettingsProvider generalSettingsProvider)
        {
            GeneralSettingsProvider = generalSettingsProvider;
            GeneralSettingsService = generalSettingsService;
            TranslationService = translationService;
            AvailableLanguagesService = availableLanguagesService;
        }

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            try
            {
                var model = await GetGeneralViewModel();
                return PartialView("Index", model);
            }
            catch (Exception e)
            {
                // When loading fails the partial is rendered without a model, so the view only
                // gets the failure alert.
                return PartialView("Index").WithFailure(TranslationService, e);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(GeneralViewModel model)
        {
            // Languages are loaded before validation so the re-rendered partial has its dropdown
            // on both the invalid and the failure branch.
            await FillSelectableItemLists(model);

            if (!ModelState.IsValid) return PartialView("Index", model);

            try
            {
                // Saving comes first: if it throws, the cache and the language stay unchanged and
                // the catch shows the error.
                var generalSetting = model.ToGeneralSetting();
                await GeneralSettingsService.SaveGeneralSetting(generalSetting);
                GeneralSettingsProvider.CacheGeneralSettings(generalSetting);
                ChangeLanguageIfNecessary(generalSetting);

                // Success returns no markup; only failures render the partial again.
                return Content(string.Empty);
            }
            catch (Exception e)
            {
                return PartialView("Index", model).WithFailure(TranslationService, e);
            }
        }

        /// <summary>
        /// The translation service is switched only when the current language differs ignoring
        /// case. For example, current "de" and setting "DE" skip ChangeLanguage.
        /// LanguageSetter.SetLanguage runs in every case.
        /// </summary>
        private void ChangeLanguageIfNecessary(GeneralSetting generalSetting)
        {
            if (!TranslationService.CurrentLanguage.IsTheSameIgnoreCase(generalSetting.SystemLanguage))
                TranslationService.ChangeLanguage(generalSetting.SystemLanguage);
            LanguageSetter.SetLanguage(generalSetting.SystemLanguage);
        }

        private async Task<GeneralViewModel> GetGeneralViewModel()
        {
            var model = await GeneralSettingsService.GetGeneralSetting();
            var viewModel = new GeneralViewModel(model);
            await FillSelectableItemLists(viewModel);
            return viewModel;
        }

        private async Task FillSelectableItemLists(GeneralViewModel model)
        {
            var languages = GetSelectableLanguages();
            model.SelectableLanguages = await languages;
        }

        /// <summary>
        /// Maps each language reported by the device to a list item, with the description as text
        /// and the ISO code as value. The items are sorted by description, so the dropdown order
        /// does not depend on the order the device returns.
        /// </summary>
        private async Task<IEnumerable<SelectListItem>> GetSelectableLanguages()
        {
            var languagesFromDevice = await AvailableLanguagesService.GetAvailableLanguages();

            var returnValue = new List<SelectListItem>();
            foreach (var language in languagesFromDevice)
            {
                var item = new SelectListItem(language.LanguageDescription, language.IsoCode);
                returnValue.Add(item);
            }

            return returnValue.OrderBy(x => x.Text);
        }
    }
}
