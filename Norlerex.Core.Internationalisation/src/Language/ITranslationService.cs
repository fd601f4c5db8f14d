#nullable enable
using System;
using System.Collections.Generic;
using System.Globalization;
using Norlerex.Core.Internationalisation.Language.SingleLanguage;
using Norlerex.Core.Internationalisation.Language.TranslationService.PossibleTranslations;

namespace Norlerex.Core.Internationalisation.Language
{
    /// <summary>
    /// Loads a language file, switches the current language and translates keys into it.
    /// </summary>
    public interface ITranslationService : IDisposable
    {
        #region Properties

        /// <summary>
        /// A list of all possible languages in the file that has been initially provided
        /// </summary>
        List<PossibleTranslation> SupportedLanguages { get; }

        /// <summary>
        /// All supported cultures of the loaded file
        /// </summary>
        List<CultureInfo> SupportedCultures { get; }

        /// <summary>
        /// Contains all translations of the current language
        /// </summary>
        ITranslationForSingleLanguage TranslationForSingleLanguage { get; }

        /// <summary>
        /// Gets the two character ISO code of the current language
        /// </summary>
        string CurrentLanguage { get; }

        /// <summary>
        /// Tells whether a current language has been chosen.
        /// </summary>
        bool IsLanguageSet { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Checks if the Service has been initialized and has the requested language
        /// </summary>
        /// <param name="twoLetterIsoCode">The two letter ISO Code of the target language</param>
        /// <returns>True if the service supports the target language, false if not</returns>
        bool DoesSupport(string twoLetterIsoCode);

        /// <summary>
        /// Try's to change the current Language in the current Translation service from the previous language to the target language identified by the TwoletterIsoCode
        /// </summary>
        /// <param name="twoLetterIsoCode">Two letter ISO code of the Language to switch to</param>
        void ChangeLanguage(string twoLetterIsoCode);

        /// <summary>
        /// Gets the target language for the identifier in the current Language
        /// </summary>
        /// <param name="translationName">The identifier of the language Entry</param>
        /// <returns>The target language to display</returns>
        string Translate(string translationName);

        /// <summary>
        /// Translates a string with parameter. Use for translations on logging or with parameterized strings.
        /// </summary>
        /// <param name="translationName"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        string Translate(string translationName, params object[] parameter);

        #endregion
    }
}
