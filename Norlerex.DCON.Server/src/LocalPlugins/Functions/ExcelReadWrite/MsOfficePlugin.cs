/*
 * Hands workbooks to a plugin device named 'MSOffice' by writing a message buffer that carries the
 * UTF-8 file name. The two calls differ only in the index offset that selects the operation.
 * ExportFileWithVbaMacros first loads the file with Aspose.Cells and requests a PDF export only
 * when some VBA module contains code. A missing plugin device raises InvalidOperationException.
 */
using ADS_Device;
using Aspose.Cells;
using Norlerex.Common;
using System;
using System.Linq;
using System.Text;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.ExcelReadWrite
{
    public class MsOfficePlugin
    {
        public bool ExportFileWithVbaMacros(string fileName)
        {
            using (var wb = new Workbook(fileName))
            {
                // All is true when every module's code is empty, including when there are no
                // modules. In that case, false is returned and nothing is sent.
                var notSuitableForPdfExport = wb.VbaProject.Modules.All(x => x.Codes.IsNullOrEmpty());
                if (notSuitableForPdfExport)
                {
                    return false;
                }
            }

            // Runs after the using block, so the Aspose workbook is already disposed when the
            // plugin is called.
            TryCallMsOfficePluginExportPdf(fileName);

            return true;
        }

        /// <summary>
        /// Returns true once the synchronous write returns. Failures surface only as exceptions.
        /// </summary>
        public static bool TryCallMsOfficePluginOpenSave(string fileName)
        {
            var msOfficeAdsDevice = Infrastructure.ServerFunctions.Server.TryGetPluginDevice("MSOffice");
            if (msOfficeAdsDevice is null)
            {
                throw new InvalidOperationException(
                    "[TryCallMsOfficePlugin] MS Excel must be installed to convert this file.");
            }

            var msgBuffer = new MessageBuffer
            {
                indexGroup = 131088, // The index group needs to be set to 0x00020010
                indexOffset = 2, // The index offset is used to determine the chosen Microsoft Office Document.
                data = Encoding.UTF8.GetBytes(fileName),
                MustSendAnswerToPLC = false
            };

            msOfficeAdsDevice.Write_Synchronous(msgBuffer);
            return true;
        }

        /// <summary>
        /// Identical to TryCallMsOfficePluginOpenSave except that the index offset is 1 instead of
        /// 2, and nothing is returned.
        /// </summary>
        public void TryCallMsOfficePluginExportPdf(string fileName)
        {
            var msOfficeAdsDevice = Infrastructure.ServerFunctions.Server.TryGetPluginDevice("MSOffice");
            if (msOfficeAdsDevice is null)
            {
                throw new InvalidOperationException(
                    "[TryCallMsOfficePlugin] MS Excel must be installed to convert this file.");
            }

            var msgBuffer = new MessageBuffer
            {
                indexGroup = 131088, // The index group needs to be set to 0x00020010
                indexOffset = 1, // The index offset is used to determine the chosen Microsoft Office Document.
                data = Encoding.UTF8.GetBytes(fileName),
                MustSendAnswerToPLC = false
            };

            msOfficeAdsDevice.Write_Synchronous(msgBuffer);
        }
    }
}
