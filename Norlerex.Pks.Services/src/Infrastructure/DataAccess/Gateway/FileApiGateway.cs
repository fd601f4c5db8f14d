/*
 * Sends authenticated file uploads and downloads over an HttpClient and wraps each response in an
 * ApiResult. Both methods get an authorization header from the injected provider on each call and
 * send the request through the HttpClientExtensions helpers. They then branch on
 * IsSuccessStatusCode: a success yields the typed body, and a failure yields the body parsed as
 * JSON with the shared JsonConverterProvider options. SetHttpClient swaps the client used by later
 * calls.
 */
using Norlerex.Pks.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.Pks.Services.Infrastructure.Extensions.Http;
using Norlerex.Pks.Services.Infrastructure.JsonConverters;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway
{
    public sealed class FileApiGateway : IFileApiGateway
    {
        /// <summary>
        /// Not readonly so SetHttpClient can replace it; a call that has already started keeps the
        /// client it read from this field.
        /// </summary>
        private HttpClient HttpClient;
        private readonly IAuthentificationProvider AuthentificationProvider;

        public FileApiGateway(
            HttpClient httpClient,
            IAuthentificationProvider authentificationProvider
        )
        {
            HttpClient = httpClient;
            AuthentificationProvider = authentificationProvider;
        }

        public void SetHttpClient(HttpClient httpClient)
        {
            HttpClient = httpClient;
        }

        public async Task<ApiResult<TContent, TErrorResult>> UploadAsync<TContent, TErrorResult>(Uri endpoint, System.IO.MemoryStream stream)
        {
            var authenticationHeaderValue = AuthentificationProvider.GetAuthentification();
            
            // The header is applied inside the callback because Upload builds the request message
            // itself; the body is the whole MemoryStream buffer, since Upload copies it with
            // ToArray.
            var response = await HttpClient.Upload(endpoint, stream, (x) =>
            {
                x.Headers.Authorization = authenticationHeaderValue;
                x.Content.Headers.Add("Content-Type", "application/octet-stream");
            });

            if (response.IsSuccessStatusCode)
            {
                return ApiResult<TContent, TErrorResult>.Success(response.StatusCode, await response.Content.ReadAsAsync<TContent>());
            }
            
            
            // The error body is read as text and parsed as JSON, so an error body that is not
            // valid JSON makes Deserialize throw out of this method.
            var utf8Json = await response.Content.ReadAsStringAsync();
            return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, JsonSerializer.Deserialize<TErrorResult>(utf8Json, JsonConverterProvider.JsonSerializerOptions));
        }

        public async Task<ApiResult<TContent, TErrorResult>> DownloadAsync<TContent, TErrorResult>(Uri uri) where TContent : System.IO.Stream
        {
            var authenticationHeaderValue = AuthentificationProvider.GetAuthentification();
            var response = await HttpClient.GetAsync(uri, authenticationHeaderValue);

            if (response.IsSuccessStatusCode)
            {
                var successContent = await response.Content.ReadAsStreamAsync();
                return ApiResult<TContent, TErrorResult>.Success(response.StatusCode, (TContent)successContent);
            }
            else
            {
                var utf8Json = await response.Content.ReadAsStringAsync();
                var failureContent = JsonSerializer.Deserialize<TErrorResult>(utf8Json, JsonConverterProvider.JsonSerializerOptions);
                return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, failureContent);
            }
        }
    }


}
