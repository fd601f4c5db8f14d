/*
 * Converts a sheet into FileContentEntry rows for one target language. Read first scans row index
 * 1 for the ISO codes of the target language and of English to fix their column indices, then
 * reads every row, header rows included, taking column 0 as id and column 1 as the trimmed name.
 * When a language column is not found, its content stays null in every entry. The indices are
 * stored on the instance and never reset, so each reader is used once.
 */
using System.Collections.Generic;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Core.Internationalisation.Language.SingleLanguage.Preprocessing.ReadFile;

public sealed class SingleRowsReader
{
	private const int IsoCodesCanBeFoundInRow = 1;
	private const string EnglishIsoCode = "en";

	private readonly IExcelSheet ExcelSheet;
	private readonly string LanguageTwoLetterIsoCode;

	public SingleRowsReader(string languageTwoLetterIsoCode, IExcelSheet excelSheet)
	{
		LanguageTwoLetterIsoCode = languageTwoLetterIsoCode;
		ExcelSheet = excelSheet;
	}

	public int? IndexOfTargetLanguage { get; private set; }

	public int? IndexOfEnglish { get; private set; }

	private bool AreAllIndicesFound => IndexOfEnglish.HasValue && IndexOfTargetLanguage.HasValue;

	public List<FileContentEntry> Read()
	{
		SetIndices();

		return ReadRows();
	}

	private void SetIndices()
	{
		// Row index 1 holds the ISO codes; cells "Id", "Name", "en", "de" with target "de" give
		// English index 2 and target index 3.
		var secondRow = ExcelSheet.Rows[IsoCodesCanBeFoundInRow];

		var currentIndex = 0;

		foreach (var cell in secondRow.Cells)
		{
			var value = cell.StringValue;

			// With "en" as the target, this branch matches first and the else-if never runs, so
			// IndexOfEnglish stays null and the scan runs to the last cell.
			if (value.IsTheSameIgnoreCase(LanguageTwoLetterIsoCode))
			{
				IndexOfTargetLanguage = currentIndex;
			}
			else if (value.IsTheSameIgnoreCase(EnglishIsoCode))
			{
				IndexOfEnglish = currentIndex;
			}

			// Stops scanning as soon as both columns are known.
			if (AreAllIndicesFound)
			{
				return;
			}

			currentIndex++;
		}
	}

	private List<FileContentEntry> ReadRows()
	{
		var result = new List<FileContentEntry>();

		// Header rows are returned too; FindPossibleTranslations drops the first two entries.
		foreach (var row in ExcelSheet.Rows)
		{
			var entry = new FileContentEntry();

			entry.Id = row[0].StringValue;
			entry.Name = GetNormalizedName(row[1].StringValue);

			if (IndexOfTargetLanguage.HasValue)
			{
				entry.ContentInTargetLanguage = row[IndexOfTargetLanguage.Value].StringValue;
			}

			if (IndexOfEnglish.HasValue)
			{
				entry.ContentInEnglish = row[IndexOfEnglish.Value].StringValue;
			}

			result.Add(entry);
		}

		return result;
	}

	/// <summary>
	/// Null or empty becomes an empty string; otherwise surrounding whitespace is removed, so "
	/// Save " and "Save" become the same key.
	/// </summary>
	private static string GetNormalizedName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return string.Empty;
		}

		return name.Trim();
	}
}
