/*
 * Wraps System.Net.Http clients from HttpClientFactory.Create in IHttpClient objects, either over
 * a caller-supplied HttpClientHandler or over the default handler. Each call creates a new client.
 */
using Norlerex.Core.Base.DataAccess.Network.Http;
using System.Net.Http;

namespace Norlerex.Pks.WebApi.Infrastructure.Communication.Http
{
    public class DefaultHttpClientFactory : IDefaultHttpClientFactory
    {
        public IHttpClient GetDefaultHttpClient(HttpClientHandler handler)
        {
            var httpClient = System.Net.Http.HttpClientFactory.Create(handler);
            return new DefaultHttpClient(httpClient);
        }

        public IHttpClient GetDefaultHttpClient()
        {
            var httpClient = System.Net.Http.HttpClientFactory.Create();
            return new DefaultHttpClient(httpClient);
        }
    }
}
