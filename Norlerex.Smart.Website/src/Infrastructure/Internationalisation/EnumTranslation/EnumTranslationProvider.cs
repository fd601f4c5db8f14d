/*
 * Supplies text for enum display. GetTranslation returns a fixed invariant-culture message naming
 * the value's runtime type, and a null value throws. Translate forwards a key to the static
 * TranslationService, which must be assigned beforehand.
 */
using Norlerex.Core.Internationalisation.Language;
using System;
using System.Globalization;

namespace Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation
{
    public static class EnumTranslationProvider
    {
        public static ITranslationService TranslationService { get; set; }

        public static string GetTranslation(object value)
        {
            Type type = value.GetType();
            return String.Format(CultureInfo.InvariantCulture, "No translator available for {0}", type.Name);
        }

        public static string Translate(string languageKey)
        {
            return TranslationService.Translate(languageKey);
        }
    }
}
