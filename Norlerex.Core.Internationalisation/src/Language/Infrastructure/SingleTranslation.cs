#nullable enable
using Norlerex.Core.Internationalisation.Language.TranslationService;
using Norlerex.Core.Internationalisation.Language.TranslationService.PossibleTranslations;

namespace Norlerex.Core.Internationalisation.Language.Infrastructure
{
    /// <summary>
    ///     A single Translation of a Language Entry in a specific Language.
    /// </summary>
    public class SingleTranslation
    {
        #region ClassBody

        /// <summary>
        /// The Name of the language entry (without leading and trailing quotation marks.
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// The Text identifying the actual translation of the Language Entry in a specific language
        /// <remarks>This value can be null, because (in consideration of the "Design for Failure" Pattern) we don't want to kill the application, when it has been translated wrong</remarks>
        /// </summary>
        public string? Translation { get; set; }

        /// <summary>
        /// Performs a clone of this instance
        /// </summary>
        /// <returns></returns>
        public SingleTranslation Clone()
        {
            // Copies both strings into a new instance, so changing the clone's properties leaves
            // this one unchanged.
            var result = new SingleTranslation();
            result.Name = Name;
            result.Translation = Translation;
            return result;
        }

        /// <inheritdoc />
        public override string ToString() => $"Name: '{Name}', Translation: '{Translation}'";

        #endregion
    }
}
