/*
 * Reads the languages a sheet offers from its first two rows: display names from row 0 and ISO
 * codes from row 1, both starting at column 2. If either row is blank, the list is empty. Names
 * are collected first, then codes are paired with them by column position, and only entries whose
 * code is exactly two characters are kept. The list is rebuilt each time the property is read.
 */
using System.Collections.Generic;
using System.Linq;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;

namespace Norlerex.Core.Internationalisation.Language.TranslationService.PossibleTranslations;

public sealed class PossibleTranslationsService
{
	private const int CountryNamesCanBeFoundInRow = 0;
	private const int IsoCodesCanBeFoundInRow = 1;
	private const int FirstLanguageStartsAtColumnIndex = 2;
	private readonly IExcelSheet Sheet;

	public PossibleTranslationsService(IExcelSheet sheet)
	{
		Sheet = sheet;
	}

	public List<PossibleTranslation> PossibleTranslations
	{
		get
		{
			if (Sheet.Rows[CountryNamesCanBeFoundInRow].IsBlank || Sheet.Rows[IsoCodesCanBeFoundInRow].IsBlank)
			{
				return new List<PossibleTranslation>();
			}

			var displayNames = GetLanguageDisplayNames();
			FillInTwoLetterIsoCodes(displayNames);

			return AcceptOnlyCountriesWithIsoCodes(displayNames);
		}
	}

	private List<PossibleTranslation> GetLanguageDisplayNames()
	{
		var displayNames = new List<PossibleTranslation>();
		var firstRow = Sheet.Rows[CountryNamesCanBeFoundInRow];

		// Row 0 "Id", "Name", "English", "Deutsch" yields two entries, for columns 2 and 3.
		for (var i = FirstLanguageStartsAtColumnIndex;
			 i < firstRow.Cells.Count();
			 i++)
		{
			var displayName = firstRow[i].StringValue;

			displayNames.Add(new PossibleTranslation
			{
				DisplayName = displayName,
			});
		}

		return displayNames;
	}

	private void FillInTwoLetterIsoCodes(List<PossibleTranslation> displayNames)
	{
		var secondRow = Sheet.Rows[IsoCodesCanBeFoundInRow];

		for (var i = FirstLanguageStartsAtColumnIndex;
			 i < secondRow.Cells.Count();
			 i++)
		{ 
			string twoLetterIsoCode = secondRow[i].StringValue;
			var listIndex = i - FirstLanguageStartsAtColumnIndex;

			// Codes past the last display-name column are ignored; names without a code keep null
			// and are dropped later.
			if (displayNames.Count - 1 >= listIndex)
			{
				displayNames[listIndex].TwoLetterIsoCode = twoLetterIsoCode;
			}
		}
	}

	private static List<PossibleTranslation> AcceptOnlyCountriesWithIsoCodes(List<PossibleTranslation> displayNames)
	{
		var withIsoCode = new List<PossibleTranslation>();

		foreach (var possibleTranslation in displayNames)
		{
			// "de" is kept, while "deu", "" and null are dropped; only the length is checked, not
			// the characters.
			if (!string.IsNullOrEmpty(possibleTranslation.TwoLetterIsoCode) && possibleTranslation.TwoLetterIsoCode.Length == 2)
			{
				withIsoCode.Add(possibleTranslation);
			}
		}

		return withIsoCode;
	}
}
