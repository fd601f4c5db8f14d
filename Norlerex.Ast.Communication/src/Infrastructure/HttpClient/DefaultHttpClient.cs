using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.Infrastructure.HttpClient
{
    /// <summary>
    /// Responsibile for communicating with external web.
    /// </summary>
    public class DefaultHttpClient : IHttpClient, IDisposable
    {
        /// <summary>
        /// Created once and reused for every post; owned by this wrapper and freed only through
        /// Dispose.
        /// </summary>
        private readonly System.Net.Http.HttpClient HttpClient;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public DefaultHttpClient()
        {
            HttpClient = new System.Net.Http.HttpClient();
        }

        /// <summary>
        /// Asynchronously sends a POST request to the specified Uri as an asynchronous operation.
        /// </summary>
        /// <param name="requestUri">The Uri the request is sent to.</param>
        /// <param name="content">The HTTP request content sent to the server.</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>A HttpResponse</returns>
        public async Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content, CancellationToken cancellationToken)
        {
            // Non-success status codes come back as a response rather than an exception;
            // cancellation surfaces as an exception. The caller owns the returned response and
            // must dispose it.
            return await HttpClient.PostAsync(requestUri, content, cancellationToken);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Once disposed, later PostAsync calls throw ObjectDisposedException.
            HttpClient?.Dispose();
        }
    }
}
