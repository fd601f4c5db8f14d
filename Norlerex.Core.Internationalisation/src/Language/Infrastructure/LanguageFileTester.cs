/*
 * Loads one language file's bytes twice, once into a translation service and once into a workbook,
 * so the service's results can be checked against the raw cells. IsKeyDefined looks for an
 * identifier in the first sheet; LanguageFileCanBeParsed translates each data row and throws on
 * the first one that differs from the expected cell. Dispose releases the service, the workbook
 * and the resolver.
 */
#nullable enable
using System;
using System.IO;
using System.Linq;
using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Csv;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language.TranslationService;

namespace Norlerex.Core.Internationalisation.Language.Infrastructure
{
    public class LanguageFileTester : IDisposable
    {
        /// <summary>
        /// Column holding the text identifier; both methods strip '@' and then '"' from its ends
        /// before using it.
        /// </summary>
        private const int TextIdentifierIsAtIndex = 1;
        private readonly IDependencyResolver DependencyResolver;
        private readonly IExcelWorkbook ExcelWorkBook;

        private readonly ITranslationService TranslationService;
        private bool Disposed;

        public LanguageFileTester(LanguageLoadOptions loadOptions, byte[] fileContent)
        {
            DependencyResolver = new UnityResolver();

            // The delegate hands the service the same byte array the workbook parses, so both read
            // identical content.
            TranslationService = new DefaultTranslationService(loadOptions, () => fileContent);
            // The stream is disposed when the constructor returns.
            using var inputStream = new MemoryStream(fileContent);

            if (loadOptions == LanguageLoadOptions.Excel)
            {
                // The Excel workbook type is resolved by assembly-qualified name at runtime and
                // built with the stream as its constructor argument.
                var requiredType = Type.GetType("Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.ExcelWorkBook, Norlerex.Core.Base.DataAccess.Excel");
                ExcelWorkBook = (IExcelWorkbook)Activator.CreateInstance(requiredType!, inputStream)!;
            }
            else
            {
                ExcelWorkBook = new CsvWorkBook(inputStream);
            }
        }

        public bool IsKeyDefined(string textIdentifier)
        {
            var firstSheet = ExcelWorkBook.Sheets.First();
            // Example: the cell @"Save" becomes Save after both trims and matches "save", because
            // the comparison ignores case.
            return firstSheet.Rows
                             .Select(currentRow => currentRow[TextIdentifierIsAtIndex].StringValue.Trim('@').Trim('\"'))
                             .Any(textName => textName.IsTheSameIgnoreCase(textIdentifier));
        }

        public void LanguageFileCanBeParsed(string twoLetterIsoCodeToVerify,
                                            int    indexInCsvToFindLanguage,
                                            int    indexOfEnglish)
        {
            var firstSheet = ExcelWorkBook.Sheets.First();
            // The first two rows are skipped and never compared.
            var allNeededRows = firstSheet.Rows.Skip(2);
            foreach (var row in allNeededRows)
            {
                if (row.IsBlank)
                {
                    continue;
                }

                TranslationService.ChangeLanguage(twoLetterIsoCodeToVerify);
                var definition = row[TextIdentifierIsAtIndex].StringValue.Trim('@').Trim('\"');
                var expected = GetResult(row, indexInCsvToFindLanguage);
                var defaultLanguageExpected = GetResult(row, indexOfEnglish);

                // An empty target cell makes the English cell the expected text, so an
                // untranslated row must translate to English.
                if (string.IsNullOrEmpty(expected))
                {
                    expected = defaultLanguageExpected;
                }

                var translationResult = TranslationService.Translate(definition);
                if (translationResult != expected)
                {
                    // Throws at the first mismatch, so later rows are not checked.
                    throw new Exception($"Übersetzt wurde '{translationResult}', erwartet wurde '{expected}'");
                }
            }
        }

        /// <summary>
        /// Returns empty when the row has too few cells, e.g. index 3 on a row of 3 cells; only
        /// quotes are trimmed here, not '@'.
        /// </summary>
        private static string GetResult(IExcelRow lineContents, int index) => lineContents.Cells.Count() < index + 1 ? string.Empty : lineContents[index].StringValue.Trim('\"');

        #region IDisposable

        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                // Set before releasing anything, so a second Dispose call does nothing.
                Disposed = true;
                if (disposing)
                {
                    // free managed resources
                    TranslationService.Dispose();
                    ExcelWorkBook.Dispose();
                    DependencyResolver.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
