/*
 * Builds one SingleLanguage per language the translation service supports.
 */
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.AvailableLanguages.Model;

namespace Norlerex.Pks.WebApi.Domain.Internal.AvailableLanguages.Storage;

public static class  AllAvailableLanguages
{
    public static List<SingleLanguage> Languages(ITranslationService translationService)
    {
        var supportedLanguages = translationService.SupportedLanguages;

        var result = new List<SingleLanguage>();
        // The list keeps the service's own order, copying each language's two-letter ISO code and
        // display name. No supported languages yields an empty list.
        foreach (var language in supportedLanguages)
        {
           var resultingSingleLanguage = new SingleLanguage();
           resultingSingleLanguage.IsoCode = language.TwoLetterIsoCode;
           resultingSingleLanguage.LanguageDescription = language.DisplayName;
           result.Add(resultingSingleLanguage);
        }
        return result;
    }
}
