/*
 * Exposes only an HTTP POST, which returns the raw response message and takes a cancellation
 * token.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.Infrastructure.HttpClient
{

    public interface IHttpClient
    {
        public Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content, CancellationToken cancellationToken);
    }
}
