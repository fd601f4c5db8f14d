using Norlerex.Core.Base.DataAccess.Pdf.Crosscutting.Licenses;
using System;
using System.Drawing;
using System.IO;
using Aspose.Pdf.Facades;
using Aspose.Pdf.Forms;

namespace Norlerex.Core.Base.DataAccess.Pdf.Signature
{
    public interface IPdfSigner
    {
        void SignFile(string pdfFullFileName, string certFullFileName, string password, string reason, string contact, string location, string timestampServerUrl);
    }

    public class PdfSigner : IPdfSigner
    {
        /// <summary>
        /// Runs once before the first PdfSigner use, so the licence is loaded before any Aspose
        /// document is opened.
        /// </summary>
        static PdfSigner()
        {
            AsposeLicence.SetLicence();
        }

        /// <summary>
        /// Certifies the PDF file with a digital signature and saves it in place.
        /// </summary>
        /// <param name="pdfFullFileName">Path to the PDF file to sign </param>
        /// <param name="certFullFileName">Path to the SSL Certificate </param>
        /// <param name="password">SSL Certificate password </param>
        /// <param name="reason">Reasons for signing the PDF File </param>
        /// <param name="contact">Signee's contact </param>
        /// <param name="location"> Location of signing</param>
        /// <param name="timestampServerUrl"> The timestamping server (TSA) url which will be embedded to the timestamp token </param>
        public void SignFile(string pdfFullFileName, string certFullFileName, string password, string reason, string contact, string location, string timestampServerUrl)
        {
            if (pdfFullFileName == null) throw new ArgumentNullException(nameof(pdfFullFileName));
            if (!File.Exists(pdfFullFileName)) throw new ArgumentException($"The File '{pdfFullFileName}' for PDF signing does not exist.", nameof(pdfFullFileName));
            // The certificate path is not null-checked; a null path fails File.Exists and is
            // reported as a missing file.
            if (!File.Exists(certFullFileName)) throw new ArgumentException($"Certificate File '{certFullFileName}' for PDF signing does not exist.", nameof(certFullFileName));

            // The source file is opened and later overwritten with the same path, so signing
            // replaces the original in place.
            using (var doc = new Aspose.Pdf.Document(pdfFullFileName))
            {
                using (var pdfSigner = new PdfFileSignature(doc))
                {
                    // An empty or whitespace URL skips timestamping, so the signature carries no
                    // trusted time.
                    var pkcs7 = new PKCS7(certFullFileName, password);
                    if (!string.IsNullOrWhiteSpace(timestampServerUrl))
                    {
                        // The timestamp server is called with no credentials and a SHA-1 digest.
                        pkcs7.TimestampSettings = new Aspose.Pdf.TimestampSettings(timestampServerUrl, null, Aspose.Pdf.DigestHashAlgorithm.Sha1);
                    }
                    // NoChanges locks the document, so any edit after certification invalidates
                    // the signature.
                    var docMDPSignature = new DocMDPSignature(pkcs7, DocMDPAccessPermissions.NoChanges);

                    // Signature box on page 1, spanning 10,10 to 200,100, with the appearance
                    // hidden by the false flag.
                    var rect = new Rectangle(10, 10, 200, 100);
                    pdfSigner.Certify(1, reason, contact, location, false, rect, docMDPSignature);
                    
                    pdfSigner.Save(pdfFullFileName);
                }
            }
        }
    }
}
