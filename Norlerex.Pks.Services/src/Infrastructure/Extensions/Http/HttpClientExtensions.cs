/*
 * Builds HttpRequestMessage objects for POST, GET and DELETE and sends them through an HttpClient,
 * returning the response task without awaiting it. Callers pass either an authorization header,
 * which is set on the request, or a callback that may change the request before it is sent.
 * PostAsJsonAsync serializes its value as camel-case JSON through the shared JsonConverterProvider
 * options.
 */
using Norlerex.Pks.Services.Infrastructure.JsonConverters;
using Microsoft.AspNetCore.Http;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Infrastructure.Extensions.Http
{
    public static class HttpClientExtensions
    {
        public static Task<HttpResponseMessage> PostAsJsonAsync<T>(
            this HttpClient httpClient,
            Uri uri, 
            T value,
            AuthenticationHeaderValue authenticationHeader)
        {
            var serializerOptions = JsonConverterProvider.JsonSerializerOptions;
            var content = JsonSerializer.Serialize(value, serializerOptions);
            var requestMesage = new HttpRequestMessage(HttpMethod.Post, uri)
            {
                Content = new StringContent(content, Encoding.UTF8, "application/json")
            };
            // A null header leaves the request without an Authorization header.
            requestMesage.Headers.Authorization = authenticationHeader;
            return httpClient.SendAsync(requestMesage);
        }

        public static Task<HttpResponseMessage> Upload(
            this HttpClient httpClient,
            Uri uri,
            System.IO.MemoryStream file,
            Action<HttpRequestMessage> preAction
)
        {
            // ToArray copies the whole MemoryStream buffer regardless of its current Position, so
            // the stream need not be rewound.
            var requestMesage = new HttpRequestMessage(HttpMethod.Post, uri)
            {
                Content = new ByteArrayContent(file.ToArray())
            };

            // The callback runs after the body exists, so it can set content headers as well as
            // request headers; a null callback throws.
            preAction.Invoke(requestMesage);
            return httpClient.SendAsync(requestMesage);
        }

        public static Task<HttpResponseMessage> GetAsync(
            this HttpClient httpClient, 
            Uri uri,
            AuthenticationHeaderValue authentificationHeader
)
        {
            var requestMesage = new HttpRequestMessage(HttpMethod.Get, uri);
            requestMesage.Headers.Authorization = authentificationHeader;
            return httpClient.SendAsync(requestMesage);
        }

        /// <summary>
        /// The callback may set any header before the request is sent; a null callback throws.
        /// </summary>
        public static Task<HttpResponseMessage> GetAsync(
            this HttpClient httpClient,
            Uri uri,
            Action<HttpRequestMessage> preAction
)
        {
            var requestMesage = new HttpRequestMessage(HttpMethod.Get, uri);
            preAction.Invoke(requestMesage);
            return httpClient.SendAsync(requestMesage);
        }

        public static Task<HttpResponseMessage> DeleteAsync(
            this HttpClient httpClient,
            Uri uri,
            AuthenticationHeaderValue authentificationHeader
)
        {
            var requestMesage = new HttpRequestMessage(HttpMethod.Delete, uri);
            requestMesage.Headers.Authorization = authentificationHeader;
            return httpClient.SendAsync(requestMesage);
        }
    }
}
