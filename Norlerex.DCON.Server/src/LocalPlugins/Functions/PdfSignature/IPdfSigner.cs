/*
 * Declares signing a PDF with a certificate file and password, signature metadata and a timestamp
 * server, returning success.
 */
namespace Norlerex.DCON.Server.LocalPlugins.Functions.PdfSignature
{
    public interface IPdfSigner
    {
        bool SignFile(
            string pdfFullFileName,
            string certFullFileName,
            string password,
            string reason,
            string contact,
            string location,
            string timestampServerUrl);
    }
}
