/*
 * Turns the translation service's supported languages into SingleLanguage entries, one per
 * language in the order they are enumerated, copying the two-letter ISO code and the display name;
 * an empty set gives an empty list.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Internal.AvailableLanguages.Model;

namespace Norlerex.Smart.WebApi.Domain.Internal.AvailableLanguages.Storage
{
    public static class AllAvailableLanguages
    {
        public static List<SingleLanguage> Languages(ITranslationService translationService)
        {
            var languages = translationService.SupportedLanguages;
            var result = new List<SingleLanguage>();
            foreach (var language in languages)
            {
                var model = new SingleLanguage();
                model.IsoCode = language.TwoLetterIsoCode;
                model.LanguageDescription = language.DisplayName;

                result.Add(model);
            }

            return result;
        }
    }
}
