/*
 * Holds one sheet row: id, trimmed name, and the English and target-language cell texts, which
 * stay null when their column was not found.
 */
namespace Norlerex.Core.Internationalisation.Language.SingleLanguage.Preprocessing.ReadFile;

public sealed class FileContentEntry
{
	public string Id { get; set; }

	public string Name { get; set; }
		
	public string ContentInEnglish { get; set; }
	
	public string ContentInTargetLanguage { get; set; }

	public override string ToString()
	{
		return $"Id: '{Id}', Name: '{Name}', Englisch: '{ContentInEnglish}', Zielsprache: '{ContentInTargetLanguage}'";
	}
}
