/*
 * Validates posted general settings with FluentValidation. DeviceName must be non-empty and at
 * most GeneralSetting.MaxLengthDeviceName long, and SystemLanguage must match one available ISO
 * code, ignoring case.
 */
using System.Linq;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Pks.WebApi.Domain.Internal.AvailableLanguages.Storage;
using FluentValidation;
using Norlerex.Core.Internationalisation.Language;

namespace Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Api
{
    public sealed class GeneralSettingsValidation : AbstractValidator<GeneralSetting>
    {
        public GeneralSettingsValidation(ITranslationService translationService)
        {
            RuleFor(x => x.DeviceName).NotNull().NotEmpty().MaximumLength(GeneralSetting.MaxLengthDeviceName);
            // The language list and the error message are read once, when the validator is built,
            // so this instance does not see later changes to either.
            var languages = AllAvailableLanguages.Languages(translationService);
            RuleFor(x => x.SystemLanguage).Must(x => languages.Any(l => l.IsoCode.IsTheSameIgnoreCase(x))).WithMessage(translationService.Translate("UnsupportedLanguageKey"));
        }
    }
}
