/*
 * Routes enum translation lookups through a static ITranslationService that startup assigns. Until
 * it is set, Translate throws a NullReferenceException.
 */
namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation;

using System.Globalization;
using Norlerex.Core.Internationalisation.Language;

public static class EnumTranslationProvider
{
    public static ITranslationService TranslationService { get; set; }

    /// <summary>
    /// Returns a fixed notice naming the value's runtime type, e.g. "No translator available for
    /// Boolean" for true; a null value throws.
    /// </summary>
    public static string GetTranslation(object value)
    {
        var type = value.GetType();
        return string.Format(CultureInfo.InvariantCulture, "No translator available for {0}", type.Name);
    }

    public static string Translate(this string languageKey)
    {
        return TranslationService.Translate(languageKey);
    }
}
