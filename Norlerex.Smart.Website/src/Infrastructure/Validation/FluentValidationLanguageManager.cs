/*
 * Supplies FluentValidation message text from the translation service by key. A culture passed in
 * switches the translation service and the thread cultures to its two-letter language before
 * translating; for example, de-DE becomes de. Enabled and Culture are stored but not read here.
 */
using System.Globalization;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using FluentValidation.Resources;

namespace Norlerex.Smart.Website.Infrastructure.Validation;

public class FluentValidationLanguageManager : ILanguageManager
{
    private readonly ITranslationService TranslationService;

    public FluentValidationLanguageManager(ITranslationService translationService)
    {
        TranslationService = translationService;
    }

    public string GetString(string key, CultureInfo? culture = null)
    {
        if (culture != null)
        {
            TranslationService.ChangeLanguage(culture.TwoLetterISOLanguageName);
            LanguageSetter.SetLanguage(culture.TwoLetterISOLanguageName);
        }

        return TranslationService.Translate(key);
    }

    public bool Enabled { get; set; }
    public CultureInfo? Culture { get; set; }
}
