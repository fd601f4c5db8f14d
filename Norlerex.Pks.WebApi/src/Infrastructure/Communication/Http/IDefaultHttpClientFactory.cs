/*
 * Supplies the project's IHttpClient, either built on a caller-supplied HttpClientHandler or
 * without one.
 */
using Norlerex.Core.Base.DataAccess.Network.Http;
using System.Net.Http;

namespace Norlerex.Pks.WebApi.Infrastructure.Communication.Http
{
    public interface IDefaultHttpClientFactory
    {
        IHttpClient GetDefaultHttpClient(HttpClientHandler handler);

        IHttpClient GetDefaultHttpClient();
    }
}
