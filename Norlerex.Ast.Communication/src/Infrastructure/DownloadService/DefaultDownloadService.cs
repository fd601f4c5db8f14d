/*
 * Fetches web pages as text and files as bytes over HTTP, and reads file: URIs from local disk.
 * Each call creates and disposes its own HttpClient with a per-call timeout: 20 seconds by default
 * for pages, the caller's value otherwise, and a fixed 10 seconds for files. Apart from 204,
 * response status codes are not checked, so an error page comes back as ordinary content. The
 * measurement downloaders check file bytes for HTML text.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.Infrastructure.DownloadService
{
    using HttpClient = System.Net.Http.HttpClient;

    ///<inheritdoc cref="IDownloadService"/>
    public class DefaultDownloadService : IDownloadService
    {
        private const int BufferSize4K = 4096;
        private const int DefaultTimeOut = 20;

        ///<inheritdoc cref="IDownloadService"/>
        public async Task<string> DownloadSiteAsync(string url, CancellationToken cancellationToken)
        {
            return await ReadAsStringAsync(url, cancellationToken, DefaultTimeOut);
        }

        ///<inheritdoc cref="IDownloadService"/>
        public async Task<string> DownloadSiteAsync(string url, CancellationToken cancellationToken, int timeout)
        {
            return await ReadAsStringAsync(url, cancellationToken, timeout);
        }

        ///<inheritdoc cref="IDownloadService"/>
        private static async Task<string> ReadAsStringAsync(string url, CancellationToken cancellationToken, int timeout)
        {
            using HttpClient webClient = new HttpClient();
            // HttpClient raises TaskCanceledException once this many seconds pass; the
            // cancellation token can end the request earlier.
            webClient.Timeout = TimeSpan.FromSeconds(timeout);
            // Throws UriFormatException for a relative or malformed URL, so callers must pass an
            // absolute address.
            var uri = new Uri(url);

            using HttpResponseMessage response = await webClient.GetAsync(uri, cancellationToken);

            // A 204 reply returns an empty string, which Ast12Algorithm treats as an empty
            // measurement list.
            if(response.StatusCode == HttpStatusCode.NoContent)
            {
                return string.Empty;
            }

            return await response.Content.ReadAsStringAsync();
        }

        ///<inheritdoc cref="IDownloadService"/>
        public Task<byte[]> DownloadFileAsync(string url, CancellationToken cancellationToken)
        {
            return DownloadFileAsync(url, string.Empty, cancellationToken);
        }

        ///<inheritdoc cref="IDownloadService"/>
        public async Task<byte[]> DownloadFileAsync(string url, string apiToken, CancellationToken cancellationToken)
        {
            var uri = new Uri(url);

            // Uri lowercases the scheme, so this upper-case comparison accepts any spelling of
            // file:.
            if (uri.Scheme.ToUpperInvariant() == "FILE")
            {
                return await LoadFromLocalFile(uri, cancellationToken);
            }

            using HttpClient webClient = new HttpClient();
            // Adds an Authorization header only for a non-blank token.
            AddApiToken(apiToken, webClient);
            webClient.Timeout = TimeSpan.FromSeconds(10);

            using HttpResponseMessage response = await webClient.GetAsync(uri, cancellationToken);
            return await response.Content.ReadAsByteArrayAsync();
        }

        private static void AddApiToken(string apiToken, HttpClient webClient)
        {
            if (!string.IsNullOrWhiteSpace(apiToken))
            {
                byte[] credentials = Encoding.UTF8.GetBytes(apiToken);
                var base64Credentials = Convert.ToBase64String(credentials);
                // The header value is the bare Base64 text of the UTF-8 token, with no scheme word
                // before it; "ab" becomes "YWI=". TryAddWithoutValidation lets this value through
                // without format checks.
                webClient.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", base64Credentials);
            }
        }

        /// <summary>
        /// Opens the file read-only with read sharing and asynchronous I/O, sizes the array to the
        /// file length and asks for that many bytes in one read. A missing file raises the usual
        /// FileStream exceptions.
        /// </summary>
        private static async Task<byte[]> LoadFromLocalFile(Uri uri, CancellationToken cancellationToken)
        {
            await using var sourceStream = new FileStream(uri.LocalPath,
                                                          FileMode.Open, FileAccess.Read, FileShare.Read,
                                                          BufferSize4K, true);

            var result = new byte[sourceStream.Length];

            await sourceStream.ReadAsync(result, 0, (int)sourceStream.Length, cancellationToken);
            return result;
        }
    }
}
