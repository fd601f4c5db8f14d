/*
 * Serves FluentValidation message lookups from the translation service, switching language first
 * whenever a culture is given.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using FluentValidation.Resources;
using System.Globalization;

namespace Norlerex.Pks.Website.Infrastructure.Validation
{
	public class FluentValidationLanguageManager : ILanguageManager
	{
		private readonly ITranslationService TranslationService;

		public bool Enabled { get; set; }

		public FluentValidationLanguageManager(ITranslationService translationService)
		{
			TranslationService = translationService;
		}

		public string GetString(string key, CultureInfo culture = null)
		{
			// With a null culture, the key is translated in whatever language the service
			// currently holds; otherwise both the service and LanguageSetter get the two-letter
			// code, e.g. "de" for de-DE.
			if (culture != null)
			{
				TranslationService.ChangeLanguage(culture.TwoLetterISOLanguageName);
				LanguageSetter.SetLanguage(culture.TwoLetterISOLanguageName);
			}

			return TranslationService.Translate(key);
		}

		public CultureInfo Culture { get; set; }
	}
}
