/*
 * Reads the serial number and software version of an Ast11 device from a single page. Each public
 * read downloads that page through GetSiteContent and passes the text, with a field id, to the
 * injected parser. SystemDataAsync runs both reads one after the other and adds the host taken
 * from address. No page content is kept between calls, so every read fetches the page again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Infrastructure.Extensions;
using Norlerex.Ast.Communication.SystemInformation.Services.ParsingService;
using Norlerex.Domain.Models.Topics.DeviceInformations;

namespace Norlerex.Ast.Communication.SystemInformation.Algorithms.Implementations.Ast11
{
    /// <summary>
    /// Reads the serial number and software version from the Ast11 page, which uses different field
    /// identifiers than Ast40.
    /// </summary>
    public class Ast11SystemInformationAlgorithm : IConcreteDownloaderForSystemInformation
    {
        /// <summary>
        /// HttpUrlWithPath appends this path and query to address, and every field is read from
        /// this one page.
        /// </summary>
        private const string MeasurementsUrl = "/cgi-bin/cgiread?site=-&request=-&mode=1";
        private readonly ISystemInformationParsingService SystemInformationParsingService;
        private readonly IDownloadService DownloadService;

        public Ast11SystemInformationAlgorithm(IDownloadService downloadService,
            ISystemInformationParsingService parsingService)
        {
            DownloadService = downloadService;
            SystemInformationParsingService = parsingService;
        }

        /// <summary>
        /// The value is whatever the injected parser returns for "#syssernum"; cancelToken only
        /// reaches the download.
        /// </summary>
        public async Task<string> SerialNumberAsync(string address, CancellationToken cancelToken)
        {
            var siteContent = await GetSiteContent(address, cancelToken);

            // Returns an empty string if the page has no such field.
            return SystemInformationParsingService.Parse(siteContent, "#syssernum");
        }

        public async Task<string> SoftwareVersionAsync(string address, CancellationToken cancelToken)
        {
            var siteContent = await GetSiteContent(address, cancelToken);

            // If the injected parser matches ids by substring, as
            // Ast11SystemInformationParsingService does, the first row whose id contains
            // "#versionhs" is taken, even if it is a longer id.
            return SystemInformationParsingService.Parse(siteContent, "#versionhs");
        }

        /// <summary>
        /// Makes two downloads, one per field. The host is taken from the absolute URI in address.
        /// </summary>
        public async Task<SystemData> SystemDataAsync(string address, CancellationToken cancelToken)
        {
            var serialNumber = await SerialNumberAsync(address, cancelToken);
            // new Uri throws UriFormatException for a relative or malformed address, and by then
            // the serial-number download has already run.
            var uri = new Uri(address);
            var ipAdress = uri.Host;
            var softwareVersion = await SoftwareVersionAsync(address, cancelToken);
            // The serial number also serves as DeviceName, so both properties always hold the same
            // string.
            return new SystemData()
            {
                DeviceName = serialNumber,
                DeviceType = KnownDeviceType.Ast11,
                IpAdress = ipAdress,
                SerialNumber = serialNumber,
                SoftwareVersion = softwareVersion
            };
        }
        

        private async Task<string> GetSiteContent(string address, CancellationToken cancelToken)
        {
            var url = address.HttpUrlWithPath( MeasurementsUrl);
            return await DownloadService.DownloadSiteAsync(url, cancelToken);
        }
    }
}
