/*
 * Sends authenticated POST requests through an IHttpClient, with the body either serialized by the
 * shared JSON formatter or passed in as a finished string. Each public overload builds an
 * HttpRequestMessage and hands it to the private SendAsync. SendAsync attaches the Authorization
 * header and cancels the request through a token once the timeout has passed. Overloads without a
 * timeout argument use DefaultTimeout.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.JsonConverters;
using Norlerex.Core.Base.DataAccess.Network.Http;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.Extensions.Http
{
    public static class HttpClientExtensions
    {
        /// <summary>
        /// The constructor is TimeSpan(days, hours, minutes, seconds), so this is 100 seconds.
        /// </summary>
        private static readonly TimeSpan DefaultTimeout = new TimeSpan(0, 0, 0, 100);

        public static Task<HttpResponseMessage> PostAsJsonAsync<T>(this IHttpClient httpClient, Uri uri, T value, AuthenticationHeaderValue authenticationHeader)
        {
            // A null media type lets ObjectContent take the formatter's default JSON media type.
            // The formatter carries the converters from JsonConverterProvider, so enums are
            // written as names.
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, uri)
            {
                Content = new ObjectContent<T>(value, JsonConverterProvider.MediaFormater, (string)null)
            };

            return httpClient.SendAsync(authenticationHeader, httpRequestMessage, DefaultTimeout);
        }

        public static Task<HttpResponseMessage> PostAsJsonAsync<T>(this IHttpClient httpClient, Uri uri, T value,
            AuthenticationHeaderValue authenticationHeader, TimeSpan timeout)
        {
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, uri)
            {
                Content = new ObjectContent<T>(value, JsonConverterProvider.MediaFormater, (string)null)
            };
            return httpClient.SendAsync(authenticationHeader, httpRequestMessage, timeout);
        }

        public static Task<HttpResponseMessage> PostAsJsonStringAsync(this IHttpClient httpClient, Uri uri, string content,
            AuthenticationHeaderValue authenticationHeader)
        {
            // A null string becomes an empty body rather than a null Content. StringContent
            // without a media type goes out with its default text/plain UTF-8 content type.
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, uri)
            {
                Content = content != null ? new StringContent(content) : new StringContent(string.Empty)
            };

            return httpClient.SendAsync(authenticationHeader, httpRequestMessage, DefaultTimeout);
        }

        public static Task<HttpResponseMessage> PostAsJsonStringAsync(this IHttpClient httpClient, Uri uri, string content,
            AuthenticationHeaderValue authenticationHeader, TimeSpan timeout)
        {
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, uri)
            {
                Content = content != null ? new StringContent(content) : new StringContent(string.Empty)
            };
            return httpClient.SendAsync(authenticationHeader, httpRequestMessage, timeout);
        }

        private static async Task<HttpResponseMessage> SendAsync(this IHttpClient httpClient,
            AuthenticationHeaderValue authenticationHeader, HttpRequestMessage httpRequestMessage, TimeSpan timeout)
        {
            // Assigning a null header removes any Authorization value, so the request is then sent
            // without one.
            httpRequestMessage.Headers.Authorization = authenticationHeader;
            // The await stays inside the using block, so the token source is disposed only after
            // the response or the cancellation has arrived.
            using (var tokenSource = new CancellationTokenSource())
            {
                // A timeout below -1 millisecond or above Int32.MaxValue milliseconds makes
                // CancelAfter throw before anything is sent.
                tokenSource.CancelAfter(timeout);
                return await httpClient.SendAsync(httpRequestMessage, tokenSource.Token);
            }
        }
    }
}
