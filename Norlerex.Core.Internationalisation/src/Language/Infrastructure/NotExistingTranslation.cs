using Norlerex.Core.Internationalisation.Language.TranslationService;

namespace Norlerex.Core.Internationalisation.Language.Infrastructure
{
    /// <summary>
    /// Null Pattern: if the (Csv) Language File has not been parsed with the highest performance possibibility, the entry will be a NotExistingTranslation.
    /// </summary>
    public class NotExistingTranslation : SingleTranslation
    {
        #region ClassBody

        #endregion
    }
}
