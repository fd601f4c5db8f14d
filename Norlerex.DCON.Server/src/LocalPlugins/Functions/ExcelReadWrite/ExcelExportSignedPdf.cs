/*
 * Produces a signed document from one Excel worksheet in three ordered steps. First the source
 * workbook is saved to the target path with every other sheet hidden. Next that file is reopened
 * with Aspose.Pdf to write optional metadata. Last, the file is handed to the IPdfSigner with the
 * payload's certificate settings. Each step works on the file the previous step wrote, and a
 * failure stops the chain by throwing.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;
using Norlerex.Core.Base.Crosscutting.Exceptions;
using Norlerex.DCON.Common.LocalPlugins.Structs.ExcelReadWrite;
using Norlerex.DCON.Server.LocalPlugins.Functions.PdfSignature;
using Aspose.Pdf;
using Norlerex.DCON.Common.LocalPlugins.Structs.PdfSignature;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.ExcelReadWrite
{
    /// <summary>
    /// This class exports one Excel sheet to PDF and signs the resulting file.
    /// </summary>
    public class ExcelExportSignedPdf
    {
        private readonly ExcelOperator ExcelOperator;
        private readonly ExcelExportPayload Payload;
        private readonly IPdfSigner PdfSigner;

        public ExcelExportSignedPdf(ExcelOperator excelOperator, ExcelExportPayload payload, IPdfSigner pdfSigner)
        {
            this.ExcelOperator = excelOperator;
            Payload = payload;
            PdfSigner = pdfSigner;
        }

        public bool Execute()
        {
            var targetFullFile = Path.Combine(Payload.TargetDirectory, Payload.TargetFileName);


            // Metadata is written before signing, so the signed file already carries the final
            // metadata instead of being rewritten afterwards.
            ExportExcelSheet(targetFullFile);

            // Both later steps open the file by path, so a missing export result is turned into a
            // ConversionFailedException here.
            if (!File.Exists(targetFullFile))
            {
                throw new ConversionFailedException($"[ExcelExportSignedPdf] File conversion failed. => File '{targetFullFile}' does not exist!");
            }
            SetPdfDocumentInfo(Payload.DocumentInfo, targetFullFile);

            return SignExportedFile(Payload, PdfSigner);
        }

        private void ExportExcelSheet(string targetFileName)
        {
            // The workbook is opened writable because hiding sheets changes it; those changes are
            // saved under the name passed to Save.
            using (IExcelWorkbook workbook = ExcelOperator.OpenExcelWorkBook(Payload.SourceFullFileName, readOnly:false))
            {
                ExcelOperator.HideAllWorkSheetsButNot(workbook, Payload.SheetName);
                workbook.Save(targetFileName);
            }
        }

        /// <summary>
        /// This methods sets certain values of the pdf document infos - if necessary
        /// 
        /// <code>
        /// Field	Max Length
        /// Title	32 characters
        /// Author 32 characters
        /// Subject	128 characters
        /// Keywords 128 characters
        /// </code>
        /// 
        /// </summary>
        /// <param name="documentInfo"></param>
        /// <param name="fileName"></param>
        private static void SetPdfDocumentInfo(PdfDocumentInfo documentInfo, string fileName)
        {

            // Without document info the exported file keeps the metadata the export wrote, and
            // signing still follows in Execute.
            if (documentInfo == null)
            {
                return;
            }




            // ReadWrite access is needed because document.Save() without a path writes back into
            // the stream the document was loaded from, that is, into this same file.
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite))
            {
                using (var document = new Document(fileStream))
                {
                    var docInfo = new DocumentInfo(document);
                    docInfo.Author = documentInfo.Author;
                    docInfo.Keywords = documentInfo.Keywords;
                    docInfo.Subject = documentInfo.Subject;
                    docInfo.Title = documentInfo.Title;
                    docInfo.CreationDate = DateTime.Now;
                    docInfo.ModDate = DateTime.Now;
                    document.Save();
                }

               
            }
        }

        private static bool SignExportedFile(ExcelExportPayload payload, IPdfSigner pdfSigner)
        {
            // The exported file already exists at this point, so a missing certificate path throws
            // and leaves an unsigned file at the target.
            if (string.IsNullOrWhiteSpace(payload.CertFullFileName))
            {
                throw new ArgumentException("Certificate file is not specified!");
            }

            //certificate must exist, since file existence was already checked on plc
            var pdfFile = Path.Combine(payload.TargetDirectory, payload.TargetFileName);



            return pdfSigner.SignFile(pdfFile, payload.CertFullFileName, payload.CertPassword, payload.Reason, payload.Contact, payload.Location, payload.TimeStampServerUrl);
        }
    }
}
