/*
 * Builds a translator for one ISO code and fills it from file rows through a single preprocessing
 * step, which skips the header rows and keeps the first entry for each name.
 */
using System;
using Norlerex.Core.Internationalisation.Language.SingleLanguage.Preprocessing.ReadFile;
using Norlerex.Core.Internationalisation.Language.SingleLanguage.Preprocessing.Steps;

namespace Norlerex.Core.Internationalisation.Language.SingleLanguage.Preprocessing;

public class PreprocessingService
{
	public ITranslationForSingleLanguage GetTranslationForSingleLanguage(ReadOnlySpan<FileContentEntry> fileContentEntries, string twoLetterIsoCode)
	{
		var result = new TranslationForSingleLanguage(twoLetterIsoCode);

		var preprocessing = new FindPossibleTranslations();
		preprocessing.Preprocess(result, fileContentEntries);

		return result;
	}
}
