/*
 * Registers the code-page encodings provider and applies the Aspose.Cells licence. The licence is
 * read from bytes held in ExcelResources, and the stream is disposed once SetLicense has read it.
 */
using System.Text;
using System.IO;
using Norlerex.Core.Base.DataAccess.Excel;
using Norlerex.Core.Base.DataAccess.Excel.Model;
using Aspose.Cells;

namespace Norlerex.Core.Base.Crosscutting.Licenses
{
    public static class AsposeLicence
    {
        public static void SetLicence()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var licence = new License();
            using (var licenseStream = new MemoryStream(ExcelResources.AsposeLicence))
            {
                licence.SetLicense(licenseStream);
            }
        }
    }
}
