/*
 * Builds the wizard's view model from the stored general settings and the list of supported
 * languages. The language and device name come from the settings, the password fields start empty
 * and PageIndex is left null for the controller to set.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Smart.Website.Areas.InitialConfiguration.ViewModels;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Smart.Website.Areas.InitialConfiguration.Logic;

public class SettingLoader : ISettingLoader
{
    private readonly IGeneralSettingsService GeneralSettingsService;
    private readonly ITranslationService TranslationService;

    public SettingLoader(IGeneralSettingsService generalSettingsService, ITranslationService translationService)
    {
        GeneralSettingsService = generalSettingsService;
        TranslationService = translationService;
    }

    /// <summary>
    /// redirectUrl is copied into the model unchanged. The caller has already chosen a fallback
    /// when none was given.
    /// </summary>
    public async Task<WizardViewModel> LoadSetting(Uri redirectUrl)
    {
        Smart.Services.Hardware.Settings.GeneralSettings.Model.GeneralSetting generalSetting = await GeneralSettingsService.GetGeneralSetting();

        return new WizardViewModel()
        {
            SelectedLanguage = generalSetting.SystemLanguage,
            SelectableLanguages = GetSelectableLanguages(),
            DeviceName = generalSetting.DeviceName,
            RedirectUrl = redirectUrl,
            Password = string.Empty,
            ConfirmPassword = string.Empty,
            PageIndex = null
        };
    }

    /// <summary>
    /// Each supported translation becomes a select item, with its display name as the text and its
    /// two-letter ISO code as the value.
    /// </summary>
    private IEnumerable<SelectListItem> GetSelectableLanguages()
    {
        List<Core.Internationalisation.Language.TranslationService.PossibleTranslations.PossibleTranslation> possibleTranslations = TranslationService.SupportedLanguages;

        List<SelectListItem> supportedLanguages = new();

        foreach (Core.Internationalisation.Language.TranslationService.PossibleTranslations.PossibleTranslation possibleTranslation in possibleTranslations)
        {
            SelectListItem selectListItem = new(possibleTranslation.DisplayName, possibleTranslation.TwoLetterIsoCode);
            supportedLanguages.Add(selectListItem);
        }

        // Items are sorted by display name, so the dropdown order is independent of the order the
        // translation service returns.
        return supportedLanguages.OrderBy(x => x.Text);
    }
}
