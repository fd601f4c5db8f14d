/*
 * Builds a new Aspose.Cells workbook in memory, adds one worksheet per Write call, and passes the
 * workbook to an IExcelSaver when Save is called. Write takes the column layout from
 * OrderAttribute annotations on T; if T has none, it uses T's public simple and DateTime
 * properties. Row 0 holds the styled header and each list item fills one row below it. Values can
 * pass through the PocoConverter with the configured culture, and cells can get a number format
 * from the attribute. Write can be called several times before Save, and the workbook is disposed
 * together with this object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Aspose.Cells;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells.Styles;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel;
using Norlerex.Core.Base.DataAccess.Excel.Converters;
using Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Licenses;
using Norlerex.Core.Base.DataAccess.Excel.Write.Saver;
using Norlerex.Core.Base.Utilitites.Attributes;
using Norlerex.Core.Base.Utilitites.Extensions;

using Workbook = Aspose.Cells.Workbook;
using BackgroundType = Aspose.Cells.BackgroundType;
using ColorConverter = Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel.ColorConverter;

namespace Norlerex.Core.Base.DataAccess.Excel.Write
{
    /// <summary>
    /// Hilfsklasse, die von <see cref="ExcelWriter"/> fungiert
    /// </summary>
    public class ExcelWriterInternal : IDisposable
    {
        /// <summary>
        /// Owned by this object and released in Dispose.
        /// </summary>
        private readonly Workbook File;
        private readonly CultureInfo ForCulture;
        private readonly PocoConverter PocoConverters;

        private bool Disposed;

        public IExcelSaver ExcelSave { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelWriterInternal"/> class.
        /// </summary>
        /// <param name="excelSave">The excel save.</param>
        /// <param name="forCulture">For culture.</param>
        /// <param name="customConverters">The custom converters.</param>
        public ExcelWriterInternal(IExcelSaver excelSave, CultureInfo forCulture, List<IDataConverter> customConverters)
        {
            AsposeLicence.SetLicence();
            ExcelSave = excelSave;
            ForCulture = forCulture;
            File = new Workbook();
            // A new Aspose workbook starts with a default sheet; clearing it leaves only the
            // sheets that Write adds.
            File.Worksheets.Clear();
            PocoConverters = new PocoConverter(customConverters);
        }

        /// <summary>
        /// Writes a worksheet listing its source data.
        /// </summary>
        /// <param name="workSheetName">Name of the sheet.</param>
        /// <param name="content">The content.</param>
        /// <param name="shouldOptimizeLayout">If true layout should be optimized.</param>
        public void Write<T>(string workSheetName, List<T> content, bool shouldOptimizeLayout) where T : class, new()
        {
            // Annotations are sorted by Index; their Index values place the columns directly, so a
            // gap in the indices leaves an empty column.
            var annotations = ReadAnnotations<T>();
            if (!annotations.Any())
            {
                //hole alle properties
                annotations = ReadProperties<T>();
            }

            var sheet = File.Worksheets.Add(workSheetName);
            WriteHeader(sheet, annotations);

            WriteContent(sheet, content, annotations);
            if (shouldOptimizeLayout)
            {
                sheet.AutoFitColumns();
            }
        }

        private static List<AnnotationResult<OrderAttribute>> ReadProperties<T>() where T : class, new()
        {
            var annotations = new List<AnnotationResult<OrderAttribute>>();
            // Keeps only the properties that IsSimple accepts, plus DateTime, in the order
            // reflection returns them.
            var properties = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(x=> x.PropertyType.IsSimple() || x.PropertyType == typeof (DateTime)).ToList();
            // Columns are numbered by position: properties Id, Name and Created go to columns 0, 1
            // and 2, and each header shows the property name.
            var i = 0;
            foreach (var propertyInfo in properties)
            {
                var oa = new AnnotationResult<OrderAttribute>();
                oa.Attribute = new OrderAttribute(propertyInfo.Name, i);
                oa.Property = propertyInfo;
                i++;
                annotations.Add(oa);
            }

            return annotations;
        }

        private static void WriteHeader(Worksheet sheet, List<AnnotationResult<OrderAttribute>> annotations)
        {
            // The header always goes in row 0; content starts in row 1.
            var excelRow = sheet.Cells.Rows[0];
            var color = ExcelResources.NorlerexColor;

            foreach (var annotation in annotations)
            {
                var index = IndexOfCell(annotation);
                var excelCell = excelRow[index];
                excelCell.Value = annotation.Attribute.Name;

                //sets the header formatting
                var collStyleHeaderStyle = excelCell.GetStyle();
                // The header gets white text on a solid fill in the green color from
                // ExcelResources.
                collStyleHeaderStyle.Font.Color = ColorConverter.ToAsposeColor(Color.White);
                collStyleHeaderStyle.Pattern = BackgroundType.Solid;
                collStyleHeaderStyle.ForegroundColor = color;
                excelCell.SetStyle(collStyleHeaderStyle);
            }

            // Freezes the panes below the header row so that the header stays visible while
            // scrolling.
            sheet.FreezePanes(1, 0, 1, 100);
        }

        private void WriteContent<T>(Worksheet sheet, List<T> content, List<AnnotationResult<OrderAttribute>> annotations) where T : class, new()
        {
            // Rows are counted from 1 so that item i - 1 lands under the header: three items fill
            // rows 1 to 3, and an empty list writes only the header.
            for (var i = 1; i <= content.Count; i++)
            {
                var excelRow = sheet.Cells.Rows[i];
                var currentPoco = content[i - 1];

                foreach (var annotation in annotations)
                {
                    var index = IndexOfCell(annotation);
                    var currentValue = annotation.Property.GetValue(currentPoco, null);

                    var excelCell = excelRow[index];
                    // Without conversion the raw CLR value goes to PutValue and Aspose picks the
                    // cell type; with conversion the cell gets the string produced by
                    // PocoConverter for ForCulture.
                    var stringValue = currentValue;
                    if (annotation.Attribute.ConvertUsingDataConverter)
                    {
                        stringValue = PocoConverters.ToString(annotation.Property, currentValue, ForCulture);
                    }
                    excelCell.PutValue(stringValue);
                    StyleCell(annotation, excelCell);
                }
            }
        }

        private static void StyleCell(AnnotationResult<OrderAttribute> currentAnnotation, Cell excelRow)
        {
            // With None, the cell's default style is kept as it is.
            if (currentAnnotation.Attribute.DisplayFormat == DisplayFormat.None)
            {
                //Aspose default ist 0, aber es sollte kein Style gesetzt werden
                return;
            }

            var style = excelRow.GetStyle();
            // The enum value is used directly as Aspose's built-in number format index, so
            // DisplayFormat values must match those indices.
            style.Number = (int)currentAnnotation.Attribute.DisplayFormat;
            excelRow.SetStyle(style);
        }

        /// <summary>
        /// Reflection runs on every Write call; no result is cached here.
        /// </summary>
        private static List<AnnotationResult<OrderAttribute>> ReadAnnotations<T>() where T : class, new()
        {
            var allAttributes = new AnnotationsReader<T, OrderAttribute>();
            return allAttributes.Annotations.OrderBy(c => c.Attribute.Index).ToList();
        }

        private static int IndexOfCell(AnnotationResult<OrderAttribute> annotation)
        {
            return annotation.Attribute.Index;
        }

        /// <summary>
        /// Speichert das Excel Buch an einem neuen oder vorhandenen Ort.
        /// </summary>
        public void Save()
        {
            // Whether the workbook ends up in a file or a stream depends only on the saver passed
            // to the constructor.
            ExcelSave.Save(File);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing after the first.
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                File.Dispose();
            }

            Disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
