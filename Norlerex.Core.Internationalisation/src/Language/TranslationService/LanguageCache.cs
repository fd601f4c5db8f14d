/*
 * Provides per-language translators and the supported-language list for one ExcelTranslationSheets
 * object. A translator is built on first request by reading every sheet for that ISO code,
 * concatenating the rows and preprocessing them. It is then kept in a static dictionary keyed by
 * the code plus the sheets object's hash code, so caches over the same sheets object share
 * translators. Supported languages are read from the default sheet alone, once, under a lock.
 * Sheets added after first use are not reflected in either result.
 */
using System.Collections.Generic;
using System.Linq;
using Norlerex.Core.Internationalisation.Language.Infrastructure;
using Norlerex.Core.Internationalisation.Language.SingleLanguage;
using Norlerex.Core.Internationalisation.Language.SingleLanguage.Preprocessing;
using Norlerex.Core.Internationalisation.Language.SingleLanguage.Preprocessing.ReadFile;
using Norlerex.Core.Internationalisation.Language.TranslationService.PossibleTranslations;

namespace Norlerex.Core.Internationalisation.Language.TranslationService;

public sealed class LanguageCache
{
	private Dictionary<string, PossibleTranslation> PossibleTranslations;
	private readonly ExcelTranslationSheets Excel;

	private readonly object SyncRoot = new object();

	private static readonly Dictionary<string, ITranslationForSingleLanguage>
		TranslationForSingleLanguageList = new Dictionary<string, ITranslationForSingleLanguage>();

	public LanguageCache(ExcelTranslationSheets excel)
	{
		Excel = excel;
	}

	public ITranslationForSingleLanguage GetTranslatorForLanguage(string twoLetterIsoCode)
	{
		// ExcelTranslationSheets does not override GetHashCode, so the key is tied to the sheets
		// instance; "de" with hash 12345678 gives "de12345678".
		if (TranslationForSingleLanguageList.TryGetValue(twoLetterIsoCode + Excel.GetHashCode(), out var service) && service != null)
		{
			return service;
		}

		var newService = CreateSingleTranslationService(twoLetterIsoCode);

		TranslationForSingleLanguageList[twoLetterIsoCode + Excel.GetHashCode()] = newService;

		return newService;
	}

	private ITranslationForSingleLanguage CreateSingleTranslationService(string twoLetterIsoCode)
	{
		var fileContentReader = new FileContentReader();

		var fileContentEntries = new List<FileContentEntry>();
		// Rows from all sheets are joined in the order they were added, so for a duplicate name
		// the earlier sheet wins.
		foreach (var sheet in Excel.AllSheets)
		{
			var contentEntries = fileContentReader.GetRows(twoLetterIsoCode, sheet);
			fileContentEntries.AddRange(contentEntries);
		}

		var translator = new PreprocessingService();

		return translator.GetTranslationForSingleLanguage(fileContentEntries.ToArray(), twoLetterIsoCode);
	}

	public bool DoesSupport(string twoLetterIsoCode)
	{
		// The dictionary uses the default comparer, so "DE" does not match a header code "de".
		LoadPossibleTranslations();

		return PossibleTranslations.ContainsKey(twoLetterIsoCode);
	}

	private void LoadPossibleTranslations()
	{
		// Unlocked fast path; the second check inside the lock stops two threads from both reading
		// the sheet.
		if (PossibleTranslations != null)
		{
			return;
		}

		lock (SyncRoot)
		{
			if (PossibleTranslations == null)
			{
				ReadSupportedLanguages();
			}
		}
	}

    public List<PossibleTranslation> SupportedLanguages
    {
	    get
	    {
		    LoadPossibleTranslations();
		    return PossibleTranslations.Values.ToList();
	    }
    }

    private void ReadSupportedLanguages()
	{
		var service = new PossibleTranslationsService(Excel.DefaultSheet);

		var supportedLanguages = service.PossibleTranslations;

		// ToDictionary throws ArgumentException if the header row lists the same code twice.
		PossibleTranslations = supportedLanguages.ToDictionary(c => c.TwoLetterIsoCode);
	}
}
