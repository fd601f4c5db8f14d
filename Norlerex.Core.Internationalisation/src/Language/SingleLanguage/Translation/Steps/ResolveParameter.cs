/*
 * Runs the parameter step: it formats the translation with the call's arguments under the culture
 * of the translator's ISO code. With no arguments, or when a placeholder is malformed and
 * string.Format throws FormatException, the text is left unchanged.
 */
using System;
using System.Globalization;
using Norlerex.Core.Internationalisation.Language.Infrastructure;

namespace Norlerex.Core.Internationalisation.Language.SingleLanguage.Translation.Steps;

public sealed class ResolveParameter : ITranslationStep
{
	public int OrderToCall => 2;

    public void DoWork(ITranslationForSingleLanguage translationForSingleLanguage, SingleTranslation translation, params object[] parameter)
	{
		if (parameter.Length == 0)
		{
			return;
		}

		try
		{
			FormatWithParameter(translation, parameter, translationForSingleLanguage.TwoLetterIsoCode);
		}
		catch (FormatException)
		{
		}
	}

	private static void FormatWithParameter(SingleTranslation translation, object[] parameter, string twoLetterIsoCode)
	{
		// An unknown code makes CultureInfo throw CultureNotFoundException, which the
		// FormatException handler does not catch.
		var culture = new CultureInfo(twoLetterIsoCode);
		// "{0:N1}" with 1234.5 under "de" gives "1.234,5".
		translation.Translation = string.Format(culture, translation.Translation, parameter);
	}
}
