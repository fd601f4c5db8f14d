/*
 * Reads the serial number and software version of an Ast40 device from its sysdata page. Each read
 * builds the URL from address, downloads the page and asks the injected parser for one field id.
 * SystemDataAsync combines both reads with the host of address into a SystemData tagged as Ast40.
 * Nothing is cached, so each call downloads the page anew.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Infrastructure.Extensions;
using Norlerex.Ast.Communication.SystemInformation.Services.ParsingService;
using Norlerex.Domain.Models.Topics.DeviceInformations;

namespace Norlerex.Ast.Communication.SystemInformation.Algorithms.Implementations.Ast40
{
    /// <summary>
    /// Reads the serial number and software version from the Ast40 sysdata page.
    /// </summary>
    public class Ast40SystemInformationAlgorithm : IConcreteDownloaderForSystemInformation
    {
        /// <summary>
        /// Unlike the Ast11 path, this query requests sysdata, so the field ids below belong to
        /// that page.
        /// </summary>
        private const string MeasurementsUrl = "/cgi-bin/cgiread?site=-&request=sysdata&args=&mode=2-";
        private readonly ISystemInformationParsingService SystemInformationParsingService;
        private readonly IDownloadService DownloadService;

        public Ast40SystemInformationAlgorithm(IDownloadService downloadService,
            ISystemInformationParsingService parsingService)
        {
            DownloadService = downloadService;
            SystemInformationParsingService = parsingService;
        }

        /// <summary>
        /// The download and the parse run on every call; a cancelled token stops the download
        /// before any parsing.
        /// </summary>
        public async Task<string> SerialNumberAsync(string address, CancellationToken cancelToken)
        {
            var siteContent = await GetSiteContent(address, cancelToken);

            // The field identifier must appear in the jQuery-style text assignment that the parser
            // matches.
            return SystemInformationParsingService.Parse(siteContent, "#serialnumber_hs");
        }

        public async Task<string> SoftwareVersionAsync(string address, CancellationToken cancelToken)
        {
            var siteContent = await GetSiteContent(address, cancelToken);

            // Only the parser's result for this id is returned; an absent field gives whatever the
            // parser yields for no match.
            return SystemInformationParsingService.Parse(siteContent, "#versionhs_sw");
        }

        /// <summary>
        /// Downloads the page twice, once for each field. address must be an absolute URI so that
        /// the host can be read.
        /// </summary>
        public async Task<SystemData> SystemDataAsync(string address, CancellationToken cancelToken)
        {
            var serialNumber = await SerialNumberAsync(address, cancelToken);
            // Parsing address happens between the two downloads, so a non-absolute address throws
            // UriFormatException after one request has already been made.
            var uri = new Uri(address);
            var ipAdress = uri.Host;
            var softwareVersion = await SoftwareVersionAsync(address, cancelToken);
            // DeviceName reuses the serial number, because this page is read for no separate
            // device name.
            return new SystemData()
            {
                DeviceName = serialNumber,
                DeviceType = KnownDeviceType.Ast40,
                IpAdress = ipAdress,
                SerialNumber = serialNumber,
                SoftwareVersion = softwareVersion
            };
        }

        private async Task<string> GetSiteContent(string address, CancellationToken cancelToken)
        {
            // The URL is rebuilt from address on each call, so the two reads in SystemDataAsync
            // request the same URL twice.
            var url = address.HttpUrlWithPath( MeasurementsUrl);
            return await DownloadService.DownloadSiteAsync(url, cancelToken);
        }
    }
}
