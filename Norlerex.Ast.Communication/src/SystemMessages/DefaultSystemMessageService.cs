/*
 * Reads the message list from a device. It detects the hardware type, gets the matching factory,
 * builds the message URL from the address, downloads that page and hands the page to the factory's
 * parser. Only Ast40 has a factory, so every other type ends in NotSupportedException before any
 * download.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.SystemMessages.Factory;
using Norlerex.Domain.Models.Topics.ProcessMessages.SystemMessages;

namespace Norlerex.Ast.Communication.SystemMessages
{
    /// <summary>
    /// This class can get the content of the messages of the machine.
    /// It returns a list of system messages
    /// </summary>
    public class DefaultSystemMessageService : ISystemMessageService
    {
        private readonly IHardwareDetectionService HardwareDetectionService;
        private readonly IDownloadService DownloadService;

        public DefaultSystemMessageService(IHardwareDetectionService hardwareDetectionService,
            IDownloadService downloadService)
        {
            HardwareDetectionService = hardwareDetectionService;
            DownloadService = downloadService;
        }

        public async Task<List<SystemMessage>> GetAsync(string address,
            CancellationToken cancellationToken)
        {
            // Detection runs on every call, and its exceptions reach the caller unchanged.
            var hardwareType = await HardwareDetectionService.DetectHardwareTypeAsync(address, cancellationToken);
            var finalResultFactory = AbstractSystemMessageFactory.GetFactory(hardwareType);
            if (finalResultFactory == null)
            {
                throw new System.NotSupportedException();
            }
            var pathProvider = finalResultFactory.CreatePathProvider();
            var path = pathProvider.GetPath(address);
            var siteContent = await DownloadService.DownloadSiteAsync(path, cancellationToken);
            var parser = finalResultFactory.CreateParser();
            return parser.GetSystemMessageFromHtmlPage(siteContent);
        }
    }
}
