/*
 * Contract for a step that reads a read-only span of file entries and writes results into one
 * language's translation set.
 */
#nullable enable
using System;
using Norlerex.Core.Internationalisation.Language.SingleLanguage.Preprocessing.ReadFile;

namespace Norlerex.Core.Internationalisation.Language.SingleLanguage.Preprocessing.Steps
{
    public interface IPreprocessing
    {
        void Preprocess(ITranslationForSingleLanguage                  translationService,
                        ReadOnlySpan<FileContentEntry> fileContentEntry);
    }
}
