/*
 * Registers the code-page encodings provider and then applies the engine licence, read from an
 * embedded resource through a memory stream.
 */
using Aspose.Cells;
using System.Text;

namespace Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Licenses
{
    public static class AsposeLicence
    {
        public static void SetLicence()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            var license = new License();
            using var stream = new MemoryStream(ExcelResources.AsposeLicence);
            license.SetLicense(stream);
        }
    }
}
