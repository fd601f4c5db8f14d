/*
 * Replaces each "#REF_name" token in a translation with the translation of name, looked up through
 * the same translator. That lookup runs the full step pipeline again, so references inside the
 * referenced text are expanded recursively. When a looked-up text still starts with "#REF_", the
 * marker is stripped and the rest is looked up once more.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Norlerex.Core.Internationalisation.Language.Infrastructure;

namespace Norlerex.Core.Internationalisation.Language.SingleLanguage.Translation.Steps;

public sealed class RecursiveRefResolving : ITranslationStep
{
	public int OrderToCall => 1;

    public void DoWork(ITranslationForSingleLanguage translationForSingleLanguage, SingleTranslation translation,
		params object[] parameter)
	{
		if (!ShouldBeAnalysed(translation))
		{
			return;
		}

		// A token ends at the first character that is neither a word character nor a hyphen, so
		// "See #REF_help." matches "#REF_help".
		var regex = new Regex("#REF_[\\w-]+", RegexOptions.IgnoreCase);
		var match = regex.Match(translation.Translation);

		var stringBuilder = new StringBuilder();
		var startOriginalText = 0;

		while (match.Success)
		{
			// Copies the literal text between the previous token and this one.
			stringBuilder.Append(translation.Translation.Substring(startOriginalText, match.Index - startOriginalText));

			var name = match.Value.Substring("#REF_".Length);
            var result = translationForSingleLanguage.Translate(name);

			// For example, a result "#REF_x" is reduced to "x" and looked up again.
			if (result.Translation.StartsWith("#REF_", StringComparison.InvariantCulture))
			{
                name = result.Translation.Remove(result.Translation.IndexOf("#REF_", StringComparison.InvariantCulture), "#REF_".Length);
                result = translationForSingleLanguage.Translate(name);
			}


			stringBuilder.Append(result.Translation);

			startOriginalText = (match.Index + match.Length);

			match = match.NextMatch();
		}

		// Appends the text after the last token; with no match, startOriginalText is 0 and the
		// text is unchanged.
		stringBuilder.Append(translation.Translation.Substring(startOriginalText));

		translation.Translation = stringBuilder.ToString();
	}

	/// <summary>
	/// Cheap check for '#' that avoids building the regex for most texts.
	/// </summary>
	private static bool ShouldBeAnalysed(SingleTranslation translation)
	{
		if (string.IsNullOrEmpty(translation.Translation))
		{
			return false;
		}

		return translation.Translation.Contains("#");
	}
}
