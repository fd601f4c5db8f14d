/*
 * Sends and reads JSON over HttpClient. Data is serialized with Newtonsoft.Json into string
 * content labelled application/json, and responses are deserialized the same way.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Norlerex.Core.Base.Utilitites.Extensions;

public static class HttpClientExtensions
{
    /// <summary>
    /// The url string must be absolute, because new Uri(string) rejects relative paths with
    /// UriFormatException.
    /// </summary>
    public static Task<HttpResponseMessage> PostAsJsonAsync<T>(this HttpClient httpClient, string url, T data)
    {
        var dataAsString = JsonConvert.SerializeObject(data);
        var content = new StringContent(dataAsString);
        // Replaces StringContent's default text/plain type, so the Content-Type header carries
        // only application/json.
        content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
        return httpClient.PostAsync(new Uri(url), content);
    }

    public static Task<HttpResponseMessage> PutAsJsonAsync<T>(this HttpClient httpClient, Uri url, T data)
    {
        var dataAsString = JsonConvert.SerializeObject(data);
        var content = new StringContent(dataAsString);
        content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
        return httpClient.PutAsync(url, content);
    }

    /// <summary>
    /// This is the only method here that passes a cancellation token on to the request.
    /// </summary>
    public static Task<HttpResponseMessage> PutAsJsonAsync<T>(this HttpClient httpClient, Uri url, T data, CancellationToken cancellationToken)
    {
        var dataAsString = JsonConvert.SerializeObject(data);
        var content = new StringContent(dataAsString);
        content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
        return httpClient.PutAsync(url, content, cancellationToken);
    }

    /// <summary>
    /// Reads the whole body into a string before deserializing, so the full response is held in
    /// memory at once.
    /// </summary>
    public static async Task<T> ReadAsJsonAsync<T>(this HttpContent content)
    {
        var dataAsString = await content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<T>(dataAsString);
    }
}
