/*
 * Checks a GeneralSetting. The device name must be present, non-empty and within the model's
 * length limit. The system language must match, ignoring case, the ISO code of a language the
 * translation service reports as available.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Smart.WebApi.Domain.Internal.AvailableLanguages.Storage;
using FluentValidation;

namespace Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Api;

public sealed class GeneralSettingsValidation : AbstractValidator<GeneralSetting>
{
    public GeneralSettingsValidation(ITranslationService translationService)
    {
        RuleFor(x => x.DeviceName)
            .NotNull()
            .NotEmpty()
            .MaximumLength(GeneralSetting.MaxLengthDeviceName);

        // The language list and the failure message are both fetched once, when the validator is
        // built, so every validation checks against that snapshot.
        var languages = AllAvailableLanguages.Languages(translationService);
        RuleFor(x => x.SystemLanguage)
            .Must(x => languages.Any(l => l.IsoCode.IsTheSameIgnoreCase(x)))
            .WithMessage(translationService.Translate("UnsupportedLanguageKey"));
    }
}
