/*
 * Declares an abstraction over HTTP calls. Callers can issue GET, POST, PUT, PATCH, DELETE or
 * prebuilt requests, read strings, bytes or JSON, and set a timeout, base address and response
 * buffer limit on the instance.
 */
using System.Net.Http.Headers;

namespace Norlerex.Core.Base.DataAccess.Network.Http;

/// <summary>
/// Extends IDisposable, so whoever owns an instance should dispose it when finished.
/// </summary>
public interface IHttpClient : IDisposable
{
    TimeSpan Timeout { get; set; }

    HttpRequestHeaders DefaultRequestHeaders { get; }

    Task<string> GetStringAsync(Uri requestUrl);

    Task<string> GetStringAsync(string requestUrl);
    /// <summary>
    /// Takes a string URL and a typed value, unlike the other sending methods, which take a Uri and
    /// ready-made HttpContent.
    /// </summary>
    Task<HttpResponseMessage> PostAsJsonAsync<T>(string requestUrl, T value);

    Task<byte[]> GetByteArrayAsync(Uri requestUrl);

    Task<HttpResponseMessage> GetAsync(Uri requestUrl);

    Task<HttpResponseMessage> GetAsync(Uri requestUrl, AuthenticationHeaderValue authentication);

    Task<HttpResponseMessage> GetAsync(Uri requestUrl, AuthenticationHeaderValue authentication, CancellationToken cancellationToken);

    Task<HttpResponseMessage> DeleteAsync(Uri requestUrl);

    Task<HttpResponseMessage> DeleteAsync(Uri requestUrl, CancellationToken cancellationToken);

    Task<HttpResponseMessage> PostAsync(Uri requestUrl, HttpContent content);

    Task<HttpResponseMessage> PostAsync(Uri requestUrl, HttpContent content, CancellationToken cancellationToken);

    Task<HttpResponseMessage> PatchAsync(Uri requestUrl, HttpContent content);

    Task<HttpResponseMessage> PatchAsync(Uri requestUrl, HttpContent content, CancellationToken cancellationToken);

    Task<HttpResponseMessage> PutAsync(Uri requestUrl, HttpContent content);

    Task<HttpResponseMessage> PutAsync(Uri requestUrl, HttpContent content, CancellationToken cancellationToken);
    Task<HttpResponseMessage> SendAsync(HttpRequestMessage message);
    Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, CancellationToken cancellationToken);

    /// <summary>
    /// Takes ready-made HttpContent, unlike PostAsJsonAsync, which takes a value of T.
    /// </summary>
    Task<HttpResponseMessage> PutAsJsonAsync(Uri requestUrl, HttpContent content);

    Task<HttpResponseMessage> PutAsJsonAsync(Uri requestUrl, HttpContent content, CancellationToken cancellationToken);

    /// <summary>
    /// Yields a T, not an HttpResponseMessage like the sending methods.
    /// </summary>
    Task<T> ReadAsJsonAsync<T>(Uri requestUrl);

    Task<T> ReadAsJsonAsync<T>(Uri requestUrl, CancellationToken cancellationToken);

    Uri BaseAddress { get; set; }

    long MaxResponseContentBufferSize { get; set; }
}
