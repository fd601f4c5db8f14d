/*
 * Collects one translation sheet per workbook added as raw bytes, loading each workbook either
 * through a type resolved by name at runtime or as CSV, depending on the load option. Add wraps
 * the bytes in a memory stream, builds the workbook through GetWorkBook, and appends the sheet
 * named "Translations", or the workbook's first sheet when there is none. Each workbook created is
 * kept so that Dispose can release them together. DefaultSheet is the first sheet added, so Add
 * must run at least once before it is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using Norlerex.Core.Internationalisation.Language.TranslationService;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Csv;

namespace Norlerex.Core.Internationalisation.Language.Infrastructure;

public class ExcelTranslationSheets : IDisposable
{
	private readonly LanguageLoadOptions LoadOptions;

	private const string WorksheetName = "Translations";

    public List<IExcelSheet> AllSheets { get; } = new List<IExcelSheet>();

    private bool Disposed;
    /// <summary>
    /// Filled by GetWorkBook; the workbooks are disposed only by Dispose(true).
    /// </summary>
    private readonly List<IExcelWorkbook> ThingsToDispose = new List<IExcelWorkbook>();

    public ExcelTranslationSheets(LanguageLoadOptions loadOptions)
    {
	    LoadOptions = loadOptions;
    }

    /// <summary>
    /// First() throws InvalidOperationException while no file has been added.
    /// </summary>
    public IExcelSheet DefaultSheet => AllSheets.First();

    public void Add(byte[] fileContent)
    {
        // The stream is disposed when Add returns, after the sheet has been taken from the
        // workbook.
        using var inputStream = new MemoryStream(fileContent);

        var workbook = GetWorkBook(inputStream);

        var sheets = workbook.Sheets;

		// ReSharper disable once PatternIsPreferred
		if (sheets.HasWorkSheet(WorksheetName) == false)
		{
			AllSheets.Add(sheets.First());
		}
		else
		{
			AllSheets.Add(sheets.GetWorkSheet(WorksheetName));
		}
	}

    private IExcelWorkbook GetWorkBook(Stream stream)
    {
	    IExcelWorkbook workBook;

	    switch (LoadOptions)
	    {
			case LanguageLoadOptions.Excel:
	    		// Type.GetType returns null when the name cannot be resolved, and CreateInstance
	    		// then throws ArgumentNullException.
	    		var type = Type.GetType("Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.ExcelWorkBook, Norlerex.Core.Base.DataAccess.Excel");
					workBook = (IExcelWorkbook) Activator.CreateInstance(type!, stream);
	    			break;

	    	// Csv and any other option value fall through to the CSV workbook.
	    	case LanguageLoadOptions.Csv:
	    	default:
				workBook = new CsvWorkBook(stream);
				break;
		}

	    ThingsToDispose.Add(workBook);

	    return workBook;
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!Disposed)
        {
            if (disposing)
            {
                foreach (var thing in ThingsToDispose)
                {
                    thing.Dispose();
                }
            }
        }

        // Set in both branches, so any later call does nothing.
        Disposed = true;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
