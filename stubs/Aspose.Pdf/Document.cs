// Stand-in for Aspose.Pdf (not served): the members the parts call, handing on to PDFsharp 6.2.4.
using System;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Aspose.Pdf
{
    /// <summary>
    /// A PDF opened for changes. The file or stream is read into memory, so Save can write back
    /// to the place it came from.
    /// </summary>
    public class Document : IDisposable
    {
        private readonly string FileName;
        private readonly Stream SourceStream;

        public Document(string fileName) : this(new MemoryStream(File.ReadAllBytes(fileName)))
        {
            FileName = fileName;
        }

        public Document(Stream stream)
        {
            SourceStream = stream;
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            PdfDocument = PdfReader.Open(copy, PdfDocumentOpenMode.Modify);
        }

        internal PdfDocument PdfDocument { get; }

        public void Save()
        {
            if (FileName != null)
            {
                Save(FileName);
                return;
            }
            SourceStream.Position = 0;
            SourceStream.SetLength(0);
            PdfDocument.Save(SourceStream, false);
        }

        public void Save(string fileName) => PdfDocument.Save(fileName);

        public void Dispose() => PdfDocument.Dispose();
    }

    /// <summary>
    /// The document information dictionary (title, author, subject, keywords and dates).
    /// </summary>
    public class DocumentInfo
    {
        private readonly PdfDocumentInformation Info;

        public DocumentInfo(Document document)
        {
            Info = document.PdfDocument.Info;
        }

        public string Author { get => Info.Author; set => Info.Author = value; }
        public string Keywords { get => Info.Keywords; set => Info.Keywords = value; }
        public string Subject { get => Info.Subject; set => Info.Subject = value; }
        public string Title { get => Info.Title; set => Info.Title = value; }
        public DateTime CreationDate { get => Info.CreationDate; set => Info.CreationDate = value; }
        public DateTime ModDate { get => Info.ModificationDate; set => Info.ModificationDate = value; }
    }

    public enum DigestHashAlgorithm
    {
        Sha1,
        Sha256,
        Sha512
    }

    /// <summary>
    /// A timestamp authority (RFC 3161) that stamps the signature; credentials are not supported.
    /// </summary>
    public class TimestampSettings
    {
        public TimestampSettings(string serverUrl, string basicAuthCredentials, DigestHashAlgorithm digestHashAlgorithm)
        {
            ServerUrl = serverUrl;
            DigestHashAlgorithm = digestHashAlgorithm;
        }

        public string ServerUrl { get; }
        public DigestHashAlgorithm DigestHashAlgorithm { get; }
    }
}
