// Stand-in for Aspose.Pdf (not served): the members the parts call, handing on to PDFsharp 6.2.4.
using System;
using Aspose.Pdf.Forms;
using PdfSharp.Drawing;
using PdfSharp.Pdf.Signatures;

namespace Aspose.Pdf.Facades
{
    /// <summary>
    /// Signs a document through PDFsharp's DigitalSignatureHandler; the signature is computed when
    /// the document is saved.
    /// </summary>
    public class PdfFileSignature : IDisposable
    {
        private readonly Document Document;

        public PdfFileSignature(Document document)
        {
            Document = document;
        }

        public void Certify(int page, string reason, string contact, string location, bool visible,
            System.Drawing.Rectangle annotRect, DocMDPSignature docMdpSignature)
        {
            var pkcs7 = docMdpSignature.Signature;
            var timestamp = pkcs7.TimestampSettings;
            var digest = timestamp == null ? PdfMessageDigestType.SHA256
                : timestamp.DigestHashAlgorithm == DigestHashAlgorithm.Sha1 ? PdfMessageDigestType.SHA1
                : timestamp.DigestHashAlgorithm == DigestHashAlgorithm.Sha512 ? PdfMessageDigestType.SHA512
                : PdfMessageDigestType.SHA256;
            var signer = new PdfSharpDefaultSigner(pkcs7.Certificate, digest,
                timestamp == null ? null : new Uri(timestamp.ServerUrl));
            var options = new DigitalSignatureOptions
            {
                PageIndex = page - 1,
                Reason = reason,
                ContactInfo = contact,
                Location = location,
                Rectangle = visible ? new XRect(annotRect.X, annotRect.Y, annotRect.Width, annotRect.Height) : new XRect(0, 0, 0, 0)
            };
            DigitalSignatureHandler.ForDocument(Document.PdfDocument, signer, options);
        }

        public void Save(string outputFile) => Document.Save(outputFile);

        public void Dispose()
        {
        }
    }
}
