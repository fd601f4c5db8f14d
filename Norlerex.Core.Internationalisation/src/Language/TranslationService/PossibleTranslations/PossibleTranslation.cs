// ReSharper disable once CheckNamespace


namespace Norlerex.Core.Internationalisation.Language.TranslationService.PossibleTranslations;

/// <summary>
/// One language column from the sheet header, with its ISO code from row 1 and its display name
/// from row 0.
/// </summary>
public sealed class PossibleTranslation
{
	public string TwoLetterIsoCode { get; set; }
	
	public string DisplayName { get; set; }

	public override string ToString()
	{
		return TwoLetterIsoCode + ": " + DisplayName;
	}
}
