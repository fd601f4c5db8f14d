/*
 * Carries out spreadsheet read, write, find and export requests against files on disk, and drives
 * a desktop Excel process to re-save documents. Each public request method catches every
 * exception, logs it and returns false instead of throwing. Workbooks opened for writing first
 * wait until the file is fully accessible. Read-only opens skip that wait, and every workbook is
 * disposed when the request ends. Cell access itself is delegated to ExcelReader, ExcelWriter and
 * ExcelFinder, with row and column indexes from ExcelUtils.
 */
using Norlerex.Core.Base.Crosscutting.Exceptions;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Base.Utilitites.File;
using Norlerex.DCON.Common.LocalPlugins.Structs.ExcelFind;
using Norlerex.DCON.Common.LocalPlugins.Structs.ExcelReadWrite;
using Norlerex.DCON.Server.LocalPlugins.Functions.ExcelFind;
using Norlerex.DCON.Server.LocalPlugins.Functions.PdfSignature;
using Renci.SshNet.Common;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.ExcelReadWrite
{
    public class ExcelOperator
    {
        /// <summary>
        /// Virtual so the loading step can be replaced. Only a writable open waits on FileUtilities
        /// for full file access.
        /// </summary>
        protected virtual IExcelWorkbook OpenCsvWorkBook(
             string path,
             CsvLoadOptions loadOptions,
             bool readOnly = false)
        {
            if (!readOnly)
                FileUtilities.WaitTillFullAccess(path, 30, 100);
            return new ExcelWorkBook(path, loadOptions);
        }

        /// <summary>
        /// Formulas are parsed on open and then recalculated, so cached values reflect the current
        /// formulas. A failed recalculation still returns the opened workbook.
        /// </summary>
        public virtual IExcelWorkbook OpenExcelWorkBook(string path, bool readOnly = false)
        {
            if (!readOnly)
                FileUtilities.WaitTillFullAccess(path, 30, 100);

            var excelOptions = new LoadOptions
            {
                ShouldParseFormulaOnOpen = true
            };

            var excel = new ExcelWorkBook(path, excelOptions);
            try
            {
                excel.CalculateFormula();
            }
            catch
            {
                // Might be caused by custom functions => DSWL.GF.V_ANZ_DEVICE(...). Must be ignored!
            }

            return excel;
        }

        protected virtual void Save(string path, IExcelWorkbook excelWorkBook)
        {
            excelWorkBook.Save(path);
        }

        /// <summary>
        /// Checks that the kept sheet exists before changing anything, so the loop can never hide
        /// every sheet. Names are compared ignoring case, so any sheet whose name matches that way
        /// stays visible.
        /// </summary>
        public static void HideAllWorkSheetsButNot(IExcelWorkbook excelWorkBook, string sheetNameToKeepVisible)
        {
            var workSheet = excelWorkBook.Sheets.GetWorkSheet(sheetNameToKeepVisible);
            if (workSheet is null)
            {
                throw new ArgumentException("The sheet '" + sheetNameToKeepVisible + "' does not exist.");
            }

            foreach (var sheet in excelWorkBook.Sheets)
                sheet.IsVisible = sheet.Name.IsTheSameIgnoreCase(sheetNameToKeepVisible);
        }

        /// <summary>
        /// Only rejects lengths above two. Empty or badly formed columns are rejected later by
        /// ExcelUtils.GetExcelColumn.
        /// </summary>
        private static void HandleInvalidColumnLength(ExcelReadWritePayload payload)
        {
            if (payload.Column.Length > 2)
                throw new ArgumentException("Column length must be one or two. Found: " + payload.Column + ".");
        }

        /// <summary>
        /// The value read is stored back into the payload by ExcelReader, so the payload is the
        /// output and the bool only reports success. The full exception is logged.
        /// </summary>
        public bool Read(ExcelReadWritePayload payload)
        {
            try
            {
                HandleInvalidColumnLength(payload);

                using var excelWorkBook = OpenExcelWorkBook(payload.Path, true);

                if (excelWorkBook.Sheets.GetWorkSheet(payload.Sheet) is null)
                {
                    throw new ArgumentException(
                        " The Sheet '" + payload.Sheet + "' does not exist in this file!");
                }

                var column = ExcelUtils.GetExcelColumn(payload.Column);
                var row = ExcelUtils.GetExcelRow(payload.Row);

                ExcelReader.ReadFromExcelWorkBook(excelWorkBook, payload, row, column);

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError("[ExcelReadWriter.Read] Exception:" + ex);
                return false;
            }
        }

        /// <summary>
        /// Column and row are converted before the file is opened, so bad input fails without
        /// waiting for file access. The workbook is saved back to the same path it came from.
        /// </summary>
        public bool Write(ExcelReadWritePayload payload)
        {
            try
            {
                HandleInvalidColumnLength(payload);

                var column = ExcelUtils.GetExcelColumn(payload.Column);
                var row = ExcelUtils.GetExcelRow(payload.Row);

                using var excelWorkBook = OpenExcelWorkBook(payload.Path);

                if (excelWorkBook.Sheets.GetWorkSheet(payload.Sheet) is null)
                {
                    throw new ArgumentException(
                        " The Sheet '" + payload.Sheet + "' does not exist in this file!");
                }

                ExcelWriter.WriteToExcelWorkBook(excelWorkBook, payload, row, column);

                Save(payload.Path, excelWorkBook);

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError("[ExcelReadWriter.Write] Exception:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Passes this operator to ExcelExportSignedPdf, which can then use its workbook opening
        /// and saving methods.
        /// </summary>
        public bool Export(ExcelExportPayload payload, IPdfSigner pdfSigner)
        {
            try
            {
                var excelExportSignedPdf = new ExcelExportSignedPdf(this, payload, pdfSigner);
                return excelExportSignedPdf.Execute();
            }
            catch (Exception ex)
            {
                Logger.LogError("[ExcelOperator.Export] Exception:" + ex.Message);
                return false;
            }
        }

        public bool Find(ExcelFindCommandPayload payload, ref byte[] result)
        {
            try
            {
                IExcelWorkbook excelWorkBook;
                // The extension is compared case-insensitively, so '.CSV' also loads as CSV.
                if (new FileInfo(payload.Path).Extension.Equals(".csv", StringComparison.InvariantCultureIgnoreCase))
                {
                    var options = new CsvLoadOptions
                    {
                        Separator = payload.Separator[0]
                    };

                    excelWorkBook = OpenCsvWorkBook(payload.Path, options, true);
                }
                else
                {
                    excelWorkBook = OpenExcelWorkBook(payload.Path, true);
                }

                // Both branches open the workbook read-only, and the using block disposes it
                // however the search ends.
                using (excelWorkBook)
                {
                    var excelSheet = excelWorkBook.Sheets.GetWorkSheet(payload.Sheet);
                    if (excelSheet is null)
                    {
                        throw
                            new ArgumentException("[ExcelReadWriter.Find] The Excel sheet '" + payload.Sheet +
                                                  "' does not exist in this file!");
                    }

                    return ExcelFinder.Find(excelSheet, payload, ref result);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("[ExcelReadWriter.Find] Exception:" + ex);
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Order matters. Other Excel processes are closed first, then the file is opened minimized
        /// through the shell. The window must become the foreground window because SendKeys types
        /// into whatever window has focus. After the save keystroke, the one-second pause gives the
        /// save time to run before the process is killed.
        /// </summary>
        public static bool OpenAndSaveDocumentWithMsOffice(string fileName)
        {
            try
            {
                CloseRunningExcelInstances();

                var process = Process.Start(new ProcessStartInfo(fileName)
                {
                    UseShellExecute = true,
                    WindowStyle = ProcessWindowStyle.Minimized
                });

                process.WaitForInputIdle();

                var result = SetForegroundWindow(process.MainWindowHandle);

                // A zero return means the window could not be brought to the front, so the
                // keystroke would go elsewhere and the method stops.
                if (result == 0)
                {
                    throw new ConversionFailedException(
                        "[ExcelOperator.OpenAndSaveDocumentWithMsOffice] Save file with macros failed.");
                }

                SendKeys.SendWait("^(s)"); // Save via CTRL + S
                Thread.Sleep(1000);
                process.Kill();
            }
            catch (Exception ex)
            {
                Logger.LogError("[ExcelOperator.OpenAndSaveDocumentWithMsOffice] Exception:" + ex.Message);
                return false;
            }

            return true;

        }

        /// <summary>
        /// Runs up to three rounds. Each round returns as soon as no process name contains 'excel',
        /// ignoring case. Otherwise it kills every matching process and waits 1.5 seconds. When the
        /// counter reaches zero after rounds 3, 2 and 1, it throws.
        /// </summary>
        private static void CloseRunningExcelInstances()
        {
            for (var executionCount = 3; executionCount >= 0; executionCount--)
            {
                if (executionCount == 0)
                {
                    throw new SshConnectionException(
                        "[ExcelExportSignedPdf] Export failed! => Unable to close all running Excel Instances.");
                }

                var allRunningProcesses = Process.GetProcesses();

                if (allRunningProcesses.All(process => !process.ProcessName.ToLower().Contains("excel")))
                {
                    return;
                }

                foreach (var process in allRunningProcesses.Where(process =>
                    process.ProcessName.ToLower(System.Globalization.CultureInfo.CurrentCulture).Contains("excel")))
                {
                    process.Kill();
                }
                Thread.Sleep(1500);
            }
        }

        /// <summary>
        /// Returns nonzero when the window was brought to the foreground.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int SetForegroundWindow(IntPtr hWnd);
    }
}
