using System;
using System.Drawing;
using System.IO;
using Aspose.Pdf;
using Aspose.Pdf.Facades;
using Aspose.Pdf.Forms;
using Norlerex.Core.Base.DataAccess.Pdf.Crosscutting.Licenses;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.PdfSignature
{

    /// <summary>
    /// Signs a PDF File
    /// Using the provided certificate
    /// </summary>
    public class PdfSigner : IPdfSigner
    {
        static PdfSigner()
        {
            AsposeLicence.SetLicence();
        }

        //method to sign a PDF file with certification
        //the source path of document and certificate are given
        //as in this case we are only setting the visibility but
        //not allowing the modifications to the document and applying
        //the signature
        
        public bool SignFile(string pdfFullFileName, string certFullFileName, string password, string reason, string contact, string location, string timestampServerUrl)
        {
            if (pdfFullFileName == null) throw new ArgumentNullException("pdfFullFileName");
            if (!File.Exists(pdfFullFileName))
            {
                throw new ArgumentException("The File '" + pdfFullFileName + "' for PDF signing does not exist.", "pdfFullFileName");
            }

            if (!File.Exists(certFullFileName))
            {
                throw new ArgumentException("Certificate File '" + certFullFileName + "' for PDF signing does not exist.", "certFullFileName");
            }

            try
            {

                //open the document to sign
                using (Aspose.Pdf.Document document = new Document(pdfFullFileName))
                {
                    //instantiate class for PdfFileSignature

                    using (PdfFileSignature signature = new PdfFileSignature(document))
                    {
                        //instantiate PKCS#7 with certificate file
                        PKCS7 pkcs = new PKCS7(certFullFileName, password);
                        
                        if (!string.IsNullOrWhiteSpace(timestampServerUrl))
                        {
                            pkcs.TimestampSettings = new TimestampSettings(timestampServerUrl, null, DigestHashAlgorithm.Sha1);
                        }

                        var signature1 = new DocMDPSignature(pkcs, DocMDPAccessPermissions.NoChanges);
                        //specify the Rectangle to specify visibility (to give borders of signature
                        //in generated PDF file)
                        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(10, 10, 200, 100);
                        //sign the PDF file with reason, contact and location
                        signature.Certify(1, reason, contact, location, false, rect, signature1);

                        //save updated PDF file
                        signature.Save(pdfFullFileName);
                        Logger.LogSuccess("[PdfSigner.SignFile] Pdf-File '" + pdfFullFileName + "' with signature is saved.");
                        return true;
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogError("[PdfSigner.SignFile] Exception signing Pdf-File '" + pdfFullFileName + "'.");
                Logger.LogError($"[PdfSigner.SignFile] Exception: {exception}");
            }

            return false;
        }
    }
}
