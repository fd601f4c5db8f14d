/*
 * Contract for fetching a URL either as text, with an extra overload that takes a timeout, or as
 * raw bytes; every call takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.Infrastructure.DownloadService
{
    public interface IDownloadService
    {
        Task<string> DownloadSiteAsync( string url, CancellationToken cancellationToken);
        Task<string> DownloadSiteAsync( string url, CancellationToken cancellationToken, int timeout);
        Task<byte[]> DownloadFileAsync( string url, CancellationToken cancellationToken);
    }
}
