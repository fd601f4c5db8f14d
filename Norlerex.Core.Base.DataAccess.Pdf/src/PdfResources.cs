/*
 * Supplies the embedded Aspose PDF licence as bytes, read from this assembly's resources.
 */
namespace Norlerex.Core.Base.DataAccess.Pdf
{
    using System.Reflection;

    public static class PdfResources
    {
        private const string ResourceFolder = "Norlerex.Core.Base.DataAccess.Pdf.Resources.";


        /// <summary>
        /// Expression-bodied, so every access calls ResourceReader.GetBytes again; nothing is
        /// cached.
        /// </summary>
        public static byte[] AsposePdfLicence => ResourceReader.GetBytes(ResourceFolder + "Aspose.Pdf.lic", typeof(PdfResources).Assembly);
    }
}
