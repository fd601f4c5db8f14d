/*
 * Extension methods that build an HttpRequestMessage, set its Authorization header or let a
 * caller-supplied callback adjust it, and send it through either an IHttpClient or a raw
 * HttpClient. DefaultHttpClient's authenticated GetAsync methods call the HttpClient overloads on
 * its inner client. The IHttpClient overloads work with any IHttpClient implementation by going
 * through its SendAsync.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using System.IO;
using System.Threading;

namespace Norlerex.Core.Base.DataAccess.Network.Http;

public static class IHttpClientExtensions
{
    /// <summary>
    /// ToArray copies the whole MemoryStream buffer into the POST body, whatever the stream's
    /// current Position. preAction runs after the body is set and before sending, so it can add
    /// request or content headers. A null preAction throws NullReferenceException before any
    /// request goes out.
    /// </summary>
    public static Task<HttpResponseMessage> Upload(this IHttpClient httpClient,
        Uri uri,
        MemoryStream file,
        Action<HttpRequestMessage> preAction)
    {
        HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, uri)
        {
            Content = new ByteArrayContent(file.ToArray())
        };

        preAction(req);

        return httpClient.SendAsync(req);
    }

    public static Task<HttpResponseMessage> GetAsync(this HttpClient httpClient, Uri uri, AuthenticationHeaderValue authenticationHeader)
    {
        HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, uri);

        // A null header value simply leaves the request without an Authorization header.
        req.Headers.Authorization = authenticationHeader;
        return httpClient.SendAsync(req);
    }


    public static Task<HttpResponseMessage> GetAsync(this HttpClient httpClient, Uri uri, AuthenticationHeaderValue authenticationHeader, CancellationToken cancellationToken)
    {
        HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, uri);
        req.Headers.Authorization = authenticationHeader;
        return httpClient.SendAsync(req, cancellationToken);
    }

    public static Task<HttpResponseMessage> GetAsync(this IHttpClient httpClient, Uri uri, AuthenticationHeaderValue authenticationHeader)
    {
        HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, uri);

        req.Headers.Authorization = authenticationHeader;
        return httpClient.SendAsync(req);
    }

    /// <summary>
    /// Only preAction shapes this request, so any headers, including authorization, must be set
    /// inside it.
    /// </summary>
    public static Task<HttpResponseMessage> GetAsync(this IHttpClient httpClient,
        Uri uri,
        Action<HttpRequestMessage> preAction)
    {
        HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, uri);

        preAction(req);

        return httpClient.SendAsync(req);
    }

    public static Task<HttpResponseMessage> DeleteAsync(this IHttpClient httpClient, Uri uri, AuthenticationHeaderValue authenticationHeader)
    {
        HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Delete, uri);
        req.Headers.Authorization = authenticationHeader;
        return httpClient.SendAsync(req);
    }

    public static Task<HttpResponseMessage> DeleteAsync(this IHttpClient httpClient, Uri uri, AuthenticationHeaderValue authenticationHeader, CancellationToken cancellationToken)
    {
        HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Delete, uri);
        req.Headers.Authorization = authenticationHeader;
        return httpClient.SendAsync(req, cancellationToken);
    }
}
