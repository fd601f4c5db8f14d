#nullable enable
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Language.Infrastructure;
using Norlerex.Core.Internationalisation.Language.TranslationService;

namespace Norlerex.Core.Internationalisation.Language.SingleLanguage
{
    /// <summary>
    /// Holds all translations of one language, with later additions replacing earlier ones under
    /// the same name.
    /// </summary>
    public interface ITranslationForSingleLanguage
    {
        #region properties

        /// <summary>
        /// All translations in the current language
        /// </summary>
        IEnumerable<SingleTranslation> AllTranslations { get; }

        /// <summary>
        /// The Two letter iso code for the specified language
        /// </summary>

        string TwoLetterIsoCode { get; }

        #endregion

        #region method

        /// <summary>
        /// Adds a single Translation to the dictionary of Translations
        /// <param name="translation">Overrides the existing value, if it already exists.</param>
        /// </summary>
        void Add(SingleTranslation translation);


        /// <summary>
        /// Indicates, wethe the specified translation has been inserted into the dictionary of translations
        /// </summary>
        /// <param name="translationName"></param>
        /// <returns></returns>
        bool HasTranslation(string translationName);

        /// <summary>
        /// Possibly something like "Sorry, I don't have ... in my travel suitcase" if the target language is not supported
        /// </summary>
        /// <param name="translationName"></param>
        /// <returns></returns>
        SingleTranslation Translate(string translationName, params object[] parameter);

        #endregion
    }
}
