/*
 * Selects the language source; the file tester opens Excel for Excel and parses every other value
 * as CSV.
 */
namespace Norlerex.Core.Internationalisation.Language.TranslationService
{
    public enum LanguageLoadOptions
    {
        Excel,
        Csv,
        LoadFromPlainCode,
        MicrosoftACGUpdateTranslationLibrary,
        UserLanguage,
        LoadEmbeddedResources,
        OVERWRITE_WITH_NEW,
        FromAllAssemblies,
        OnlyFileSystem,
    }
}
