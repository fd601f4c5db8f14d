using System;
using System.IO;
using System.Text;
using Norlerex.Core.Base.DataAccess.Pdf.Signature;
using PdfSharp.Pdf;
using Xunit;

namespace Norlerex.Core.Base.DataAccess.Pdf.Tests
{
    public class PdfSignerTests
    {
        private static readonly string Certificate = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestSigner.pfx");

        private static string NewPdf()
        {
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            using (var document = new PdfDocument())
            {
                document.AddPage();
                document.Save(fileName);
            }
            return fileName;
        }

        [Fact]
        public void SignFile_CertifiesThePdfInPlace()
        {
            var pdf = NewPdf();

            new PdfSigner().SignFile(pdf, Certificate, "test", "Approved", "QA", "Plant 1", "");

            var content = Encoding.ASCII.GetString(File.ReadAllBytes(pdf));
            Assert.Contains("/Type/Sig", content);
            Assert.Contains("/Reason(Approved)", content);
            Assert.Contains("/ByteRange", content);
        }

        [Fact]
        public void SignFile_MissingCertificate_ThrowsAndLeavesThePdf()
        {
            var pdf = NewPdf();
            var before = File.ReadAllBytes(pdf);

            Assert.Throws<ArgumentException>(() =>
                new PdfSigner().SignFile(pdf, Certificate + ".missing", "test", "r", "c", "l", ""));
            Assert.Equal(before, File.ReadAllBytes(pdf));
        }
    }
}
