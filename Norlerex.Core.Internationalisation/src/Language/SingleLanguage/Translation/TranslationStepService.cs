/*
 * Applies the correction steps to one translation in list order: name fallback, "@Text_"
 * expansion, "#REF_" expansion, then parameter formatting. The steps' OrderToCall values are never
 * read here, so list position alone decides the order.
 */
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Language.Infrastructure;
using Norlerex.Core.Internationalisation.Language.SingleLanguage.Translation.Steps;

namespace Norlerex.Core.Internationalisation.Language.SingleLanguage.Translation;

public sealed class TranslationStepService
{
	private readonly ITranslationForSingleLanguage TranslationForSingleLanguage;
	private readonly List<ITranslationStep> OrderedSteps = new List<ITranslationStep>(4);

	public TranslationStepService(ITranslationForSingleLanguage translationForSingleLanguage)
	{
		TranslationForSingleLanguage = translationForSingleLanguage;

		// Formatting runs last, so placeholders brought in by expanded references are also filled
		// with the caller's arguments.
		OrderedSteps.Add(new TranslateWord());
		OrderedSteps.Add(new RecursiveResolving());
		OrderedSteps.Add(new RecursiveRefResolving());
		OrderedSteps.Add(new ResolveParameter());
	}

	public void CorrectTranslation(SingleTranslation translation, object[] parameter)
	{
		foreach (var step in OrderedSteps)
		{
			step.DoWork(TranslationForSingleLanguage, translation, parameter);
		}
	}
}
