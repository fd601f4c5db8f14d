/*
 * Downloads one final-result file through the download service and returns its content as a list
 * of strings, produced by the ToStringList extension.
 */
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Core.Base.Utilitites.Extensions;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.FinalResults.FinalResultDownloader.Implementations
{
    public class FinalResultDownloaderAst : IFinalResultDownloader
    {
        private readonly IDownloadService DownloadService;
        public FinalResultDownloaderAst(IDownloadService downloadService)
        {
            this.DownloadService = downloadService;
        }

        /// <summary>
        /// The token goes to the download service, so cancellation happens while the download runs.
        /// The conversion afterwards does not check the token.
        /// </summary>
        public async Task<List<string>> GetFileAsStrings(string address, CancellationToken token)
        {
            var bytesLines = await this.DownloadService.DownloadFileAsync(address, token);

            return bytesLines.ToStringList();
        }
    }
}
