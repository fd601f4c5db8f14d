/*
 * Turns one sheet into entries for one language, using a fresh SingleRowsReader on each call so no
 * column indices carry over.
 */
using System.Collections.Generic;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;

namespace Norlerex.Core.Internationalisation.Language.SingleLanguage.Preprocessing.ReadFile;

public sealed class FileContentReader
{
	public List<FileContentEntry> GetRows(string languageIsoCode, IExcelSheet sheet)
	{
		var reader = new SingleRowsReader(languageIsoCode, sheet);
		return reader.Read();
	}
}
