using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using Norlerex.Smart.Services.Infrastructure.JsonConverters;

namespace Norlerex.Smart.Services.Infrastructure.Extensions.Http;

public static class HttpClientExtensions
{
    /// <summary>
    /// Builds a fresh request on each call, so the Authorization header never touches the client's
    /// default headers and one client can serve different users.
    /// </summary>
    public static Task<System.Net.Http.HttpResponseMessage> PostAsJsonAsync<T>(this System.Net.Http.HttpClient httpClient, Uri uri, T value, AuthenticationHeaderValue authenticationHeader)
    {
        // The shared options write camelCase names, so a property UserName is sent as "userName",
        // and enums are written as strings.
        var json = JsonSerializer.Serialize(value, JsonConverterProvider.JsonSerializerOptions);
        var request = new HttpRequestMessage(System.Net.Http.HttpMethod.Post, uri);
        {
            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
        }

        request.Headers.Authorization = authenticationHeader;
        return httpClient.SendAsync(request);
    }

    public static Task<System.Net.Http.HttpResponseMessage> Upload(this System.Net.Http.HttpClient httpClient, Uri uri, MemoryStream file,
        Action<HttpRequestMessage> preAction)
    {
        var request = new HttpRequestMessage(System.Net.Http.HttpMethod.Post, uri);
        {
            // MemoryStream.ToArray copies the whole buffer regardless of Position, so a stream
            // that was just written to needs no rewind.
            request.Content = new ByteArrayContent(file.ToArray());
        }

        // The callback runs after the body is set and before sending, so it can add content
        // headers. A null callback throws NullReferenceException.
        preAction(request);

        return httpClient.SendAsync(request);
    }

    /// <summary>
    /// Sends a GET that carries only the given Authorization header. The overload below lets a
    /// callback configure the request instead.
    /// </summary>
    public static Task<System.Net.Http.HttpResponseMessage> GetAsync(
        this System.Net.Http.HttpClient httpClient, Uri uri, AuthenticationHeaderValue authentificationHeader)
    {
        var request = new HttpRequestMessage(System.Net.Http.HttpMethod.Get, uri);
        {
            request.Headers.Authorization = authentificationHeader;
        }

        return httpClient.SendAsync(request);
    }


    public static Task<System.Net.Http.HttpResponseMessage> GetAsync(
        this HttpClient httpClient, Uri uri, Action<HttpRequestMessage> preAction)
    {
        var request = new HttpRequestMessage(System.Net.Http.HttpMethod.Get, uri);

        // A null callback throws NullReferenceException before anything is sent.
        preAction(request);

        return httpClient.SendAsync(request);
    }

    public static Task<System.Net.Http.HttpResponseMessage> DeleteAsync(
        this HttpClient httpClient, Uri uri, AuthenticationHeaderValue authentificationHeader)
    {
        var request = new HttpRequestMessage(System.Net.Http.HttpMethod.Delete, uri);
        request.Headers.Authorization = authentificationHeader;
        return httpClient.SendAsync(request);
    }
}
