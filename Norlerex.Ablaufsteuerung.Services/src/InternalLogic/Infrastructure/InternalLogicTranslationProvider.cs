/*
 * Fills the translated display texts of internal logic programs by passing their language keys to
 * the translation service. Both public methods walk a list of top-level items, set each item's
 * DescriptionTranslated, then recurse depth-first through Children. For each child, the recursion
 * also translates enum value keys and the visibility match value. Objects are changed in place and
 * the same instances are returned. Each Children list must be non-null, because Count is read
 * before recursing. Top-level items only get their description translated; enum and visibility
 * translation happens only at child level.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Infrastructure
{
    public class InternalLogicTranslationProvider : IInternalLogicTranslationProvider
    {
        private readonly ITranslationService TranslationService;
        public InternalLogicTranslationProvider(ITranslationService translationService)
        {
            TranslationService = translationService;
        }

        /// <summary>
        /// Mutates each program in place and returns the same list instance, so the caller's list
        /// already holds the translations. A null list throws from the foreach, and an empty list
        /// is returned unchanged.
        /// </summary>
        public List<InternalLogicProgram> TranslateWhatWeCan(List<InternalLogicProgram> programs)
        {
            foreach (var internalLogicInformationProgram in programs)
            {
                internalLogicInformationProgram.DescriptionTranslated = TranslationService.Translate(internalLogicInformationProgram.DescriptionLanguageKey);

                if (internalLogicInformationProgram.Children.Count > 0)
                {
                    TranslateChildIfWeCan(internalLogicInformationProgram.Children);
                }
            }

            return programs;
        }

        /// <summary>
        /// Same walk as TranslateWhatWeCan, but the top-level items come from
        /// program.SequenceSteps, and the program object itself is returned.
        /// </summary>
        public InternalLogicCurrentProgram TranslateWhatWeCanForSequence(InternalLogicCurrentProgram program)
        {
            foreach (var internalLogicInformationProgram in program.SequenceSteps)
            {
                internalLogicInformationProgram.DescriptionTranslated = TranslationService.Translate(internalLogicInformationProgram.DescriptionLanguageKey);

                if (internalLogicInformationProgram.Children.Count > 0)
                {
                    TranslateChildIfWeCan(internalLogicInformationProgram.Children);
                }
            }

            return program;
        }

        /// <summary>
        /// Recursion depth follows the child tree. A child with no children ends that branch. For
        /// example, a program with one child that has one grandchild makes three description
        /// translations: program, child, grandchild.
        /// </summary>
        private void TranslateChildIfWeCan(List<Child> programChildren)
        {
            foreach (var programChild in programChildren)
            {
                programChild.DescriptionTranslated = TranslationService.Translate(programChild.DescriptionLanguageKey);

                TranslateEnumsIfNecassary(programChild);

                TranslateVisibilityIfNecassary(programChild);

                if (programChild.Children.Count > 0)
                {
                    TranslateChildIfWeCan(programChild.Children);
                }
            }
        }

        /// <summary>
        /// Both Visibility and its match value must be non-null. Otherwise the translated field
        /// keeps whatever value it already had.
        /// </summary>
        private void TranslateVisibilityIfNecassary(Child programChild)
        {
            if (programChild.Visibility != null && programChild.Visibility.IsVisibleIfParentMatchesValue != null)
            {
                programChild.Visibility.IsVisibleIfParentMatchesValueTranslated = TranslationService.Translate(programChild.Visibility.IsVisibleIfParentMatchesValue);
            }
        }

        /// <summary>
        /// With keys [k1, k2], PossibleValuesTranslated becomes [Translate(k1), Translate(k2)] in
        /// the same order. The list is replaced rather than appended to, so repeated calls never
        /// duplicate entries. With no keys, the existing translated list is left untouched.
        /// </summary>
        private void TranslateEnumsIfNecassary(Child programChild)
        {
            if (programChild.ValueDescription != null && programChild.ValueDescription.PossibleValuesLanguageKeys.Count > 0)
            {
                var translatedKeys = new List<string>();
                foreach (var valueDescriptionPossibleValue in programChild.ValueDescription.PossibleValuesLanguageKeys)
                {
                    translatedKeys.Add(TranslationService.Translate(valueDescriptionPossibleValue));
                }
                // Translations are collected first and the list is cleared only afterwards. If
                // Translate throws partway, the previous translated values stay intact.
                programChild.ValueDescription.PossibleValuesTranslated.Clear();
                programChild.ValueDescription.PossibleValuesTranslated.AddRange(translatedKeys);
            }
        }
    }
}
