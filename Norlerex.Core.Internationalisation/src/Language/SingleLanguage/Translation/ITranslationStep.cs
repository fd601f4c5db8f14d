#nullable enable

using System.Security.AccessControl;
using System.Security.Principal;
using Norlerex.Core.Internationalisation.Language.Infrastructure;
using Norlerex.Core.Internationalisation.Language.TranslationService;

namespace Norlerex.Core.Internationalisation.Language.SingleLanguage.Translation
{
    /// <summary>
    /// Ordered step applied to a translation; steps run in ascending OrderToCall, so a step that
    /// needs another's result must have a higher value.
    /// </summary>
    public interface ITranslationStep
    {
        /// <summary>
        /// Gets the order to call the steps relative to each other, the lower, the more before steps with the higher value are called.
        /// </summary>
        public int OrderToCall { get; }

        /// <summary>
        /// Performs an translation step, e.g.: replacing placeholders defined in DotNET Format
        /// </summary>
        /// <param name="translationForSingleLanguage">The translations for a single language</param>
        /// <param name="translation">The target translation which is container for the current work</param>
        /// <param name="parameter">The parameters to </param>
        void DoWork(ITranslationForSingleLanguage translationForSingleLanguage,
                    SingleTranslation             translation,
                    params object[]               parameter);
    }
}
