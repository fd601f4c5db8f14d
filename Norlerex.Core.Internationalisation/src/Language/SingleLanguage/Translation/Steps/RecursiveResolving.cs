/*
 * Replaces each "@Text_name" token with the translation of "Text_name" from the same translator,
 * running the full pipeline for each lookup. Because a missing name comes back as the name itself,
 * a result that still starts with "Text_" is retried without the prefix. For example, when
 * "Text_ok" is not stored, "@Text_ok" is resolved through "ok", and it becomes "ok" if that is
 * missing too.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Norlerex.Core.Internationalisation.Language.Infrastructure;

namespace Norlerex.Core.Internationalisation.Language.SingleLanguage.Translation.Steps;

public sealed class RecursiveResolving : ITranslationStep
{
	public int OrderToCall => 1;

    public void DoWork(ITranslationForSingleLanguage translationForSingleLanguage, SingleTranslation translation,
		params object[] parameter)
	{
		if (!ShouldBeAnalysed(translation))
		{
			return;
		}

		var regex = new Regex("@Text_[\\w-]+", RegexOptions.IgnoreCase);
		var match = regex.Match(translation.Translation);

		var stringBuilder = new StringBuilder();
		var startOriginalText = 0;

		while (match.Success)
		{
			stringBuilder.Append(translation.Translation.Substring(startOriginalText, match.Index - startOriginalText));

			// Keeps the "Text_" prefix: "@Text_ok" is looked up as "Text_ok".
			var name = match.Value.TrimStart('@');
            var result = translationForSingleLanguage.Translate(name);

			// This check is case-sensitive, while the token match ignores case, so a returned
			// "text_ok" is not retried.
			if (result.Translation.StartsWith("Text_", StringComparison.InvariantCulture))
			{
                name = match.Value.Remove(match.Value.IndexOf("@Text_", StringComparison.InvariantCultureIgnoreCase), "@Text_".Length);
                result = translationForSingleLanguage.Translate(name);
			}


			stringBuilder.Append(result.Translation);

			startOriginalText = (match.Index + match.Length);

			match = match.NextMatch();
		}

		// Appends the text after the last token; with no match, the whole text is copied
		// unchanged.
		stringBuilder.Append(translation.Translation.Substring(startOriginalText));

		translation.Translation = stringBuilder.ToString();
	}

	private static bool ShouldBeAnalysed(SingleTranslation translation)
	{
		if (string.IsNullOrEmpty(translation.Translation))
		{
			return false;
		}

		return translation.Translation.Contains("@");
	}
}
