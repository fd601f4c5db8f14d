/*
 * Lists and downloads curve files from Ast40-style controllers, and is also the fallback
 * downloader for unknown hardware. The listing URL is requested with mode 2- and parsed by the
 * injected parser. Each measurement's Identifier is inserted directly as the dlfile value, so
 * identifiers carry their full path on the controller. A reply containing HTML text becomes a
 * FileNotFoundException instead of file data.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Infrastructure.Extensions;
using Norlerex.Ast.Communication.Measurement.Model;
using Norlerex.Ast.Communication.Measurement.Services.ParsingService;

namespace Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast40
{
    ///<inheritdoc cref="IConcreteDownloader"/>
    public sealed class Ast40Algorithm : IConcreteDownloader
    {
        private const string FileNameReplacement = "$$FILE$$";
        private const string MeasurementsUrl = "/cgi-bin/cgiread?site=-&request=curves&args=&mode=2-";
        /// <summary>
        /// Unlike the Ast11 URL, no directory is prefixed: identifier
        /// "/norlerex/curvedata/graph.bin" yields "dlfile=/norlerex/curvedata/graph.bin".
        /// </summary>
        private const string DownloadUrl = "/cgi-bin/cgiread?site=12&dlfile=$$FILE$$&dltype=bin";

        /// <summary>
        /// Case-sensitive search for lowercase html.
        /// </summary>
        private static readonly Regex RegexIsHtmlSite = new Regex("(?:html)");

        private readonly IDownloadService DownloadService;
        private readonly IParsingService ParsingService;

        ///<inheritdoc cref="IConcreteDownloader"/>
        public Ast40Algorithm(IDownloadService downloadService, IParsingService parsingService)
        {
            DownloadService = downloadService;
            ParsingService = parsingService;
        }

        ///<inheritdoc cref="IConcreteDownloader"/>
        public async Task<RecordedMeasurements> AvailableMeasurementsAsync(string address, CancellationToken cancelToken)
        {
            string measurementsUrl = address.HttpUrlWithPath(MeasurementsUrl);

            // Uses the default-timeout overload, which is 20 seconds with DefaultDownloadService.
            var siteContent = await DownloadService.DownloadSiteAsync(measurementsUrl, cancelToken);
            return ParsingService.Parse(siteContent);
        }

        ///<inheritdoc cref="IConcreteDownloader"/>
        public async Task<byte[]> DownloadMeasurementAsync(string address, RecordedMeasurement measurement, CancellationToken cancelToken)
        {
            string downloadUrl = BuildDownloadUrlWithRealFileName(address, measurement);
            var data = await DownloadService.DownloadFileAsync(downloadUrl, cancelToken);
            return ReturnFileIfNoDownloadError(data);
        }

        public static string BuildDownloadUrlWithRealFileName(string address, RecordedMeasurement measurement)
        {
            string downloadUrl = DownloadUrl.Replace(FileNameReplacement, measurement.Identifier);
            return address.HttpUrlWithPath(downloadUrl);
        }

        private static byte[] ReturnFileIfNoDownloadError(byte[] data)
        {
            var fileContent = Encoding.UTF8.GetString(data);

            // Error pages come back from the download service as bytes, so HTML text anywhere in
            // the UTF-8 decoding is taken as a failed download.
            if (RegexIsHtmlSite.IsMatch(fileContent))
            {
                throw new FileNotFoundException();
            }

            return data;
        }
    }
}
