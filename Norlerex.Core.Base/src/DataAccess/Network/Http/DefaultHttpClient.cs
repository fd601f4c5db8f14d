/*
 * Wraps an injected HttpClient behind IHttpClient and forwards most calls and properties unchanged
 * to the one client held in the HttpClient field. Failed responses are handled two ways:
 * ReadAsJsonAsync returns default(T) for a non-2xx status, while PostAsJsonAsync throws
 * HttpNotSuccessfulException, which is built by the exception type at the end. The authenticated
 * GetAsync overloads call HttpClient extensions that set the Authorization header on each request.
 * Disposing the wrapper disposes the injected client, so whoever passes the client in gives up
 * ownership of it.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Core.Base.DataAccess.Network.Http;

public class DefaultHttpClient : IHttpClient, IDisposable
{
    public DefaultHttpClient(HttpClient httpClient)
    {
        HttpClient = httpClient;
    }

    public Task<HttpResponseMessage> SendAsync(HttpRequestMessage message)
    {
        return HttpClient.SendAsync(message);
    }

    public Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, CancellationToken cancellationToken)
    {
        return HttpClient.SendAsync(message, cancellationToken);
    }

    public Task<HttpResponseMessage> PutAsJsonAsync(Uri requestUrl, HttpContent content)
    {
        return HttpClient.PutAsJsonAsync(requestUrl, content);
    }

    public Task<HttpResponseMessage> PutAsJsonAsync(Uri requestUrl, HttpContent content, CancellationToken cancellationToken)
    {
        return HttpClient.PutAsJsonAsync(requestUrl, content, cancellationToken);
    }

    /// <summary>
    /// Sends a GET and deserializes the body only when IsSuccessStatusCode is true (status
    /// 200–299). Any other status, such as 404, yields default(T), which is null for reference
    /// types and 0 for int, so a caller can't tell a failed request from a body that deserializes
    /// to default.
    /// </summary>
    public async Task<T> ReadAsJsonAsync<T>(Uri requestUrl)
    {
        var response = await HttpClient.GetAsync(requestUrl);

        if (response.IsSuccessStatusCode)
        {
            return await response.Content.ReadAsJsonAsync<T>();
        }

        return default(T);
    }

    /// <summary>
    /// Works like the overload above, but passes the token to GetAsync so that cancelling aborts
    /// the request.
    /// </summary>
    public async Task<T> ReadAsJsonAsync<T>(Uri requestUrl, CancellationToken cancellationToken)
    {
        var response = await HttpClient.GetAsync(requestUrl, cancellationToken);

        if (response.IsSuccessStatusCode)
        {
            return await response.Content.ReadAsJsonAsync<T>();
        }

        return default(T);
    }

    private readonly HttpClient HttpClient;

    /// <summary>
    /// Set by Dispose(bool) so that repeated Dispose calls release the inner client at most once.
    /// </summary>
    private bool Disposed = false;

    /// <summary>
    /// Only a call with disposing set to true releases the inner client. The flag is set in either
    /// case, so a Dispose(true) that follows a Dispose(false) does nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!Disposed && disposing)
        {
            if (HttpClient != null)
            {
                HttpClient.Dispose();
            }
        }

        Disposed = true;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Timeout, BaseAddress and MaxResponseContentBufferSize write straight through to the inner
    /// HttpClient. HttpClient throws InvalidOperationException if these are changed after it has
    /// started sending a request, so set them right after construction.
    /// </summary>
    public TimeSpan Timeout
    {
        get
        {
            return HttpClient.Timeout;
        }

        set
        {
            HttpClient.Timeout = value;
        }
    }

    /// <summary>
    /// Headers added here go on every request the inner client sends, unlike the per-request
    /// Authorization header used by the GetAsync overloads below.
    /// </summary>
    public HttpRequestHeaders DefaultRequestHeaders => HttpClient.DefaultRequestHeaders;

    public Uri BaseAddress { get => HttpClient.BaseAddress; set => HttpClient.BaseAddress = value; }

    public long MaxResponseContentBufferSize { get => HttpClient.MaxResponseContentBufferSize; set => HttpClient.MaxResponseContentBufferSize = value; }

    public async Task<string> GetStringAsync(Uri requestUrl)
    {
        return await HttpClient.GetStringAsync(requestUrl);
    }

    /// <summary>
    /// new Uri(string) accepts only an absolute URL and throws UriFormatException for a relative
    /// string such as "api/items". Unlike the Uri overload, this one therefore can't be combined
    /// with BaseAddress.
    /// </summary>
    public async Task<string> GetStringAsync(string requestUrl)
    {
        return await HttpClient.GetStringAsync(new Uri(requestUrl));
    }
    public async Task<byte[]> GetByteArrayAsync(Uri requestUrl)
    {
        return await HttpClient.GetByteArrayAsync(requestUrl);
    }

    public async Task<HttpResponseMessage> GetAsync(Uri requestUrl)
    {
        return await HttpClient.GetAsync(requestUrl);
    }

    /// <summary>
    /// Calls the HttpClient extension in IHttpClientExtensions, which builds a GET request carrying
    /// the given Authorization header.
    /// </summary>
    public async Task<HttpResponseMessage> GetAsync(Uri requestUrl, AuthenticationHeaderValue authentication)
    {
        return await HttpClient.GetAsync(requestUrl, authentication);
    }

    public async Task<HttpResponseMessage> GetAsync(Uri requestUrl, AuthenticationHeaderValue authentication, CancellationToken cancellationToken)
    {
        return await HttpClient.GetAsync(requestUrl, authentication, cancellationToken);
    }


    public Task<HttpResponseMessage> DeleteAsync(Uri requestUrl)
    {
        return HttpClient.DeleteAsync(requestUrl);
    }

    public Task<HttpResponseMessage> DeleteAsync(Uri requestUrl, CancellationToken cancellationToken)
    {
        return HttpClient.DeleteAsync(requestUrl, cancellationToken);
    }

    public Task<HttpResponseMessage> PostAsync(Uri requestUrl, HttpContent content)
    {
        return HttpClient.PostAsync(requestUrl, content);
    }

    public Task<HttpResponseMessage> PostAsync(Uri requestUrl, HttpContent content, CancellationToken cancellationToken)
    {
        return HttpClient.PostAsync(requestUrl, content, cancellationToken);
    }



    public Task<HttpResponseMessage> PatchAsync(Uri requestUrl, HttpContent content)
    {
        return HttpClient.PatchAsync(requestUrl, content);
    }

    public Task<HttpResponseMessage> PatchAsync(Uri requestUrl, HttpContent content, CancellationToken cancellationToken)
    {
        return HttpClient.PatchAsync(requestUrl, content, cancellationToken);
    }

    public Task<HttpResponseMessage> PutAsync(Uri requestUrl, HttpContent content)
    {
        return HttpClient.PutAsync(requestUrl, content);
    }

    public Task<HttpResponseMessage> PutAsync(Uri requestUrl, HttpContent content, CancellationToken cancellationToken)
    {
        return HttpClient.PutAsync(requestUrl, content, cancellationToken);
    }

    /// <summary>
    /// The response is returned only on a 2xx status. Any other status throws
    /// HttpNotSuccessfulException with the URL and the response text, which is the reverse of how
    /// ReadAsJsonAsync handles failure.
    /// </summary>
    public async Task<HttpResponseMessage> PostAsJsonAsync<T>(string requestUrl, T value)
    {
        var response = await HttpClient.PostAsJsonAsync(requestUrl, value);
        if (!response.IsSuccessStatusCode)
        {
            throw HttpNotSuccessfulException.Create(response, requestUrl);
        }

        return response;
    }
}

[Serializable]
public class HttpNotSuccessfulException : Exception
{
    /// <summary>
    /// The message is built from the URL and the response's ToString output, which includes the
    /// status code, reason phrase and headers. The response object itself is not kept on the
    /// exception.
    /// </summary>
    public static HttpNotSuccessfulException Create(HttpResponseMessage response, string requestUrl)
    {
        var message = $"Error for working with URL '{requestUrl}'. HTTP Response is: {response}";
        return new HttpNotSuccessfulException(message);
    }

    public HttpNotSuccessfulException() : base()
    {
    }

    public HttpNotSuccessfulException(string message) : base(message)
    {
    }

    public HttpNotSuccessfulException(string message, Exception innerException) : base(message, innerException)
    {
    }

    protected HttpNotSuccessfulException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
