// Stand-in for Aspose.Pdf (not served): the members the parts call, handing on to PDFsharp 6.2.4.
using System.Security.Cryptography.X509Certificates;

namespace Aspose.Pdf.Forms
{
    /// <summary>
    /// A PKCS#7 signature made with the certificate and private key of a .pfx/.p12 file.
    /// </summary>
    public class PKCS7
    {
        public PKCS7(string pfxFile, string password)
        {
            Certificate = new X509Certificate2(pfxFile, password, X509KeyStorageFlags.Exportable);
        }

        internal X509Certificate2 Certificate { get; }

        public TimestampSettings TimestampSettings { get; set; }
    }

    public enum DocMDPAccessPermissions
    {
        NoChanges = 1,
        FillingInForms = 2,
        AnnotationModification = 3
    }

    /// <summary>
    /// A certifying signature. PDFsharp writes the signature; it records no DocMDP permission.
    /// </summary>
    public class DocMDPSignature
    {
        public DocMDPSignature(PKCS7 signature, DocMDPAccessPermissions accessPermissions)
        {
            Signature = signature;
            AccessPermissions = accessPermissions;
        }

        public PKCS7 Signature { get; }
        public DocMDPAccessPermissions AccessPermissions { get; }
    }
}
