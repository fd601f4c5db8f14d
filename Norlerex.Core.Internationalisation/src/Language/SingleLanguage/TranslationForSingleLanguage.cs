/*
 * Stores translations for one language in a case-insensitive map keyed by name and serves them
 * through Translate. Translate hands out a clone of the stored entry, or a NotExistingTranslation
 * for a null, empty or unknown name, and then runs a fresh step pipeline over it. The steps can
 * therefore rewrite the text without touching the map. The reference steps call Translate on this
 * same instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Core.Internationalisation.Language.Infrastructure;
using Norlerex.Core.Internationalisation.Language.SingleLanguage.Translation;

namespace Norlerex.Core.Internationalisation.Language.SingleLanguage;

public sealed class TranslationForSingleLanguage : ITranslationForSingleLanguage
{
	public string TwoLetterIsoCode { get; }

    private readonly ConcurrentDictionary<string, SingleTranslation> PossibleTranslations =
        new ConcurrentDictionary<string, SingleTranslation>(StringComparer.OrdinalIgnoreCase);

    public TranslationForSingleLanguage(string twoLetterIsoCode)
	{
		TwoLetterIsoCode = twoLetterIsoCode;
	}

	public void Add(SingleTranslation translation)
	{
		// TryAdd keeps the first entry for a name; a later one differing only in case is dropped.
		PossibleTranslations.TryAdd(translation.Name, translation);
	}

	public bool HasTranslation(string translationName)
	{
		return PossibleTranslations.ContainsKey(translationName);
	}

	public SingleTranslation Translate(string translationName, params object[] parameter)
	{
		var translation = GetTranslationOrDefault(translationName);

		// Created per call; its steps get this instance so they can look up referenced names.
		var steps = new TranslationStepService(this);
		steps.CorrectTranslation(translation, parameter);

		return translation;
	}

	/// <summary>
	/// A snapshot list holding the stored objects themselves, not clones.
	/// </summary>
	public IEnumerable<SingleTranslation> AllTranslations => PossibleTranslations.Values.ToList();

	private SingleTranslation GetTranslationOrDefault(string translationName)
	{
		// The null check must come first, because ConcurrentDictionary lookups throw on a null
		// key.
		if (string.IsNullOrEmpty(translationName) || !PossibleTranslations.TryGetValue(translationName, out var translation))
		{
			return new NotExistingTranslation
			{
				Name = translationName
			};
		}

		return GetCopy(translation);
	}

	private static SingleTranslation GetCopy(SingleTranslation translation)
	{
		return translation.Clone();
	}

}
