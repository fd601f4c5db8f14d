using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.SystemInformation.Algorithms;
using Norlerex.Domain.Models.Topics.DeviceInformations;

namespace Norlerex.Ast.Communication.SystemInformation
{
    /// <summary>
    /// Rest client for the Ast40 to communicate with the firmware
    /// <seealso cref="ISystemInformationService" />
    /// </summary>
    public class AstSystemInformationService : ISystemInformationService
    {
        private readonly IAlgorithmForDownloadSystemInformation AlgorithmForDownload;
        private readonly IHardwareDetectionService HardwareDetectionService;

        public AstSystemInformationService(IHardwareDetectionService hardwareDetectionService,
            IAlgorithmForDownloadSystemInformation algorithmForDownload)
        {
            HardwareDetectionService = hardwareDetectionService;
            AlgorithmForDownload = algorithmForDownload;
        }
        
        /// <summary>
        /// Get the serialnumber for Ast40
        /// </summary>
        /// <param name="address">The address to get the serial number</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <returns>The serial number as string</returns>
        public async Task<string> SerialNumber(string address, CancellationToken cancelToken)
        {
            var downloader = await GetDownloader(address, cancelToken);
            return await downloader.SerialNumberAsync(address, cancelToken);
        }

        /// <summary>
        /// Get the software version for AST 40
        /// </summary>
        /// <param name="address">The address to get software version</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <returns>The software version as string</returns>
        public async Task<string> SoftwareVersion(string address, CancellationToken cancelToken)
        {
            var downloader = await GetDownloader(address, cancelToken);
            return await downloader.SoftwareVersionAsync(address, cancelToken);
        }

        /// <summary>
        /// Get the hardware info and serial number for Ast40
        /// </summary>
        /// <param name="address">The address to get hardware info and serial number</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <returns>The hardware info and serial number</returns>
        public async Task<SystemData> GetSystemData(string address, CancellationToken cancelToken)
        {
            var downloader = await GetDownloader(address, cancelToken);
            return await downloader.SystemDataAsync(address, cancelToken);
        }

        /// <summary>
        /// Never null: the algorithm falls back to a default downloader for unknown types.
        /// </summary>
        private async Task<IConcreteDownloaderForSystemInformation> GetDownloader(string address,
            CancellationToken cancelToken)
        {
            var hardwareType = await HardwareDetectionService.DetectHardwareTypeAsync(address, cancelToken);
            // The hardware type decides which page and which field identifiers are read.
            return AlgorithmForDownload.GetDownloaderFor(hardwareType);
        }
    }
}
