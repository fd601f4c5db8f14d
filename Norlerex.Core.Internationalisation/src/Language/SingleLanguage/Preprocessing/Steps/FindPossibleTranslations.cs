/*
 * Fills a single-language translator from file entries, skipping the first two entries as header
 * rows and adding one translation per name. The first entry for a name wins, and later duplicates
 * are ignored. Each translation takes the target-language text, then the English text, then the
 * name itself.
 */
using System;
using Norlerex.Core.Internationalisation.Language.Infrastructure;
using Norlerex.Core.Internationalisation.Language.SingleLanguage.Preprocessing.ReadFile;

namespace Norlerex.Core.Internationalisation.Language.SingleLanguage.Preprocessing.Steps;

public sealed class FindPossibleTranslations : IPreprocessing
{
	private const int HeaderRows = 2;

    public void Preprocess(ITranslationForSingleLanguage translationService,
		ReadOnlySpan<FileContentEntry> fileContentEntry)
	{
		// Slice throws ArgumentOutOfRangeException when fewer than two entries are passed.
		var rowsWithoutHeader = fileContentEntry.Slice(HeaderRows, fileContentEntry.Length - HeaderRows);

		foreach (var fileEntry in rowsWithoutHeader)
		{
			PreprocessSingleFileEntry(translationService, fileEntry);
		}
	}

	private static void PreprocessSingleFileEntry(ITranslationForSingleLanguage translationService, FileContentEntry fileEntry)
	{
		// The translator's map ignores case, so "SAVE" after "save" is skipped.
		if (translationService.HasTranslation(fileEntry.Name))
		{
			return;
		}

		var singleTranslation = CreateSingleTranslation(fileEntry);

		translationService.Add(singleTranslation);
	}

	private static SingleTranslation CreateSingleTranslation(FileContentEntry fileEntry)
	{
		var result = new SingleTranslation();

		result.Name = fileEntry.Name;
		result.Translation = GetTranslation(fileEntry);

		return result;
	}

	/// <summary>
	/// Target "" and English "Save" give "Save"; when both are empty, name "btnSave" gives
	/// "btnSave".
	/// </summary>
	private static string GetTranslation(FileContentEntry fileEntry)
	{
		if (!string.IsNullOrEmpty(fileEntry.ContentInTargetLanguage))
		{
			return fileEntry.ContentInTargetLanguage;
		}

		if (!string.IsNullOrEmpty(fileEntry.ContentInEnglish))
		{
			return fileEntry.ContentInEnglish;
		}

		return fileEntry.Name;
	}
}
