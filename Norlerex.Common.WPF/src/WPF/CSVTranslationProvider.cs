/*
 * Adapts the static LanguageSwitcher translation service to ITranslationProvider. The constructor
 * stores the CSV settings in the shared LanguageSettings, and Translate and Languages then read
 * through LanguageSwitcher.
 */
using System.Collections.Generic;
using System.Globalization;
using Norlerex.UI.Language;

namespace Norlerex.Common.WPF
{
    public class CSVTranslationProvider : ITranslationProvider
    {
        /// <summary>
        /// Writes process-wide static settings, so the most recently constructed provider sets the
        /// file, language, source and separator for every caller.
        /// </summary>
        public CSVTranslationProvider(string fileName, string language, bool fromDisk = true, char separator = ',')
        {
            LanguageSettings.LanguageFile = fileName;
            LanguageSettings.Language = language;
            LanguageSettings.LoadFromDisk = fromDisk;
            LanguageSettings.Separator = separator;
        }

        public object Translate(string key)
        {
            return LanguageSwitcher.TranslateText(key);
        }

        /// <summary>
        /// Evaluated lazily, one CultureInfo per yielded name; a name that CultureInfo does not
        /// accept throws during enumeration.
        /// </summary>
        public IEnumerable<CultureInfo> Languages
        {
            get
            {
                foreach (string lngName in LanguageSwitcher.GetLangauges())
                {
                    yield return new CultureInfo(lngName);
                }
            }
        }
    }
}
