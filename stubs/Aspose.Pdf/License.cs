// Stand-in for Aspose.Pdf (not served): the members the parts call, handing on to PDFsharp 6.2.4.
using System.IO;

namespace Aspose.Pdf
{
    /// <summary>
    /// PDFsharp needs no licence: the licence stream is read and nothing is unlocked by it.
    /// </summary>
    public class License
    {
        public void SetLicense(Stream licenseStream)
        {
            licenseStream.CopyTo(Stream.Null);
        }
    }
}
