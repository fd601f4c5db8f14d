namespace Norlerex.Core.Base.DataAccess.Pdf.Crosscutting.Licenses
{
    using System.IO;
    using System.Text;
    using Aspose.Pdf;

    public static class AsposeLicence
    {
        public static void SetLicence()
        {
            // Enables support for default code pages (used e.g. in ZIP files with default encoding)
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            var license = new License();

            // The licence is read from the embedded resource, so no licence file is needed on
            // disk.
            using (var ms = new MemoryStream(PdfResources.AsposePdfLicence))
            {
                license.SetLicense(ms);
            }
        }
    }
}
