using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norlerex.Core.Base.Crosscutting.Exceptions;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Rows;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Sheets;
using Norlerex.Core.Base.DataAccess.Excel.Converters;
using Norlerex.Core.Base.Utilitites.Attributes;
using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Core.Base.DataAccess.Excel.Read
{
    /// <summary>
    /// Hilfsklasse, die von <see cref="ExcelReader"/> für das Einlesen genutzt wird.
    /// </summary>
    public class ExcelReaderInternal<T> where T : class, new()
    {
        // Statische und ThreadSafe Klasse zur Speicherung von Attributen, um teure Reflections zu vermeiden.
        private static readonly ConcurrentDictionary<string, List<AnnotationResult<OrderAttribute>>> Cache = new ConcurrentDictionary<string, List<AnnotationResult<OrderAttribute>>>();
        private readonly PocoConverter ToPocoConverter;
        private readonly IExcelSheet Worksheet;
        private List<AnnotationResult<OrderAttribute>> AllAnnotations;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelReaderInternal{T}"/> class.
        /// </summary>
        /// <param name="excelFile">Das Excel-Buch.</param>
        /// <param name="worksheetName">Das einzulesende Tabellenblatt.</param>
        /// <param name="customConverters">Die Zusatzausands-Konvertierungsklassen.</param>
        public ExcelReaderInternal(IExcelWorkbook excelFile, string worksheetName, List<IDataConverter> customConverters)
        {
            Worksheet = excelFile.Sheets.GetWorkSheet(worksheetName);
            ToPocoConverter = new PocoConverter(customConverters);
            ReadAnnotations();
        }

        /// <summary>
        /// Liest das angegebene Tabellenblatt ein und erzeugt diesen eine Liste von den gegebenen Pocos.
        /// </summary>
        /// <param name="contentStartsAtRowIndex">Von welcher Zeile aus liest der Reader?</param>
        /// <returns>A list with the pocos.</returns>
        public List<T> Read(int contentStartsAtRowIndex)
        {
            var returnList = new List<T>();
            var idx = contentStartsAtRowIndex;
            // idx follows the zero-based sheet row; the error message adds 1 to give the row
            // number as Excel shows it. For example, with the start at 1, the first data row is
            // reported as row 2.
            foreach (var currentRow in Worksheet.Rows.Skip(contentStartsAtRowIndex))
            {
                //Lese bis es eine leere Zeile trifft.
                //Datensätze, die durch Leerzeile getrente sind, werden demnach nicht eingelesen
                if (currentRow.IsBlank)
                {
                    // A blank row ends the read, so any records after a gap are dropped.
                    break;
                }

                var currentValue = new T();
                foreach (var currentAnnotation in AllAnnotations)
                {
                    try
                    {
                        // The first failing cell stops the whole read; no partial list is
                        // returned.
                        ReadColumn(currentRow, currentAnnotation, currentValue);
                    }
                    catch (Exception ex)
                    {
                        var message = string.Format(CultureInfo.InvariantCulture, "Fehler beim Lesen des Tabellenblatts '{0}', Excel Zeilen Nr. {1}, Excel Spalten Nr. {2}. Vergleichen Sie die weiteren Fehlermeldungen für mehr Details.", Worksheet.Name, idx + 1, currentAnnotation.Attribute.Index + 1);
                        throw new ReadException(message, ex);
                    }
                }

                returnList.Add(currentValue);
                idx++;
            }

            return returnList;
        }

        private void ReadColumn(IExcelRow row, AnnotationResult<OrderAttribute> currentAnnotation, T currentReturnValue)
        {
            // The column comes only from the annotation Index, so reading needs OrderAttribute;
            // unlike the writer, there is no fallback to the properties.
            var stringValueFromTable = row[currentAnnotation.Attribute.Index].StringValue;
            var convertedToClrType = ToPocoConverter.ToValue(currentAnnotation.Property, stringValueFromTable);
            currentAnnotation.Property.SetValue(currentReturnValue, convertedToClrType);
        }

        /// <summary>
        /// Buildet und cached die Annoationen der Klasse, welche sich auf nachträgliche
        /// Konvertierung in andere Datentypen und Zuweisung von Ordnungsnummern 
        /// zu Eigenschaften beziehen.
        /// </summary>
        private void ReadAnnotations()
        {
            var key = typeof(T).ToString();

            // A race can make two threads build the same list; the later one's copy is unused,
            // which does no harm because the content is identical.
            if (Cache.ContainsKey(key))
            {
                AllAnnotations = Cache[key];
                return;
            }

            ReadAnnotationsAndCache(key);
        }

        private void ReadAnnotationsAndCache(string key)
        {
            // lese Annotations
            var currentAnnotations = new AnnotationsReader<T, OrderAttribute>();

            // Sorting by Index keeps the column order the same as in the writer.
            AllAnnotations = currentAnnotations.Annotations.OrderBy(c => c.Attribute.Index).ToList();

            // cache results
            if (!Cache.ContainsKey(key))
            {
                Cache.AddOrUpdate(key, AllAnnotations);
            }
        }
    }
}
