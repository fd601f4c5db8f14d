/*
 * When a name has no stored entry, its text becomes the name itself, so a missing "Cancel" shows
 * as "Cancel"; stored translations are left untouched.
 */
using Norlerex.Core.Internationalisation.Language.Infrastructure;

namespace Norlerex.Core.Internationalisation.Language.SingleLanguage.Translation.Steps;

public sealed class TranslateWord : ITranslationStep
{
	public void DoWork(ITranslationForSingleLanguage translationForSingleLanguage, SingleTranslation translation,
		params object[] parameter)
	{
		if (translation is not NotExistingTranslation)
		{
			return;
		}

		translation.Translation = translation.Name;
	}

	public int OrderToCall => 0;
}
