/*
 * Performs authenticated POST and DELETE calls and wraps each response in an ApiResult. PostAsync
 * sends its payload as MessagePack and reads the reply as MessagePack. When a reply can't be read,
 * it substitutes whatever the injected IServiceProvider resolves for the expected type, which is
 * null if nothing is registered. DeleteAsync reads both branches through ReadAsAsync. Each call
 * fetches a fresh authorization header, and SetHttpClient replaces the client for later calls.
 */
using Norlerex.Pks.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.Pks.Services.Infrastructure.Extensions.Http;
using MessagePack;
using MessagePack.Resolvers;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway
{
    public sealed class ReadWriteApiGateway : IReadWriteApiGateway
    {
        private HttpClient HttpClient;
        private readonly IAuthentificationProvider AuthentificationProvider;

        /// <summary>
        /// Used only as a fallback factory for success or error objects when a MessagePack reply
        /// cannot be deserialized.
        /// </summary>
        public IServiceProvider ServiceProvider { get; }

        public ReadWriteApiGateway(
            HttpClient httpClient,
            IAuthentificationProvider authentificationProvider,
            IServiceProvider serviceProvider
        )
        {
            ServiceProvider = serviceProvider;

            HttpClient = httpClient;
            AuthentificationProvider = authentificationProvider;
        }
        public void SetHttpClient(HttpClient httpClient)
        {
            HttpClient = httpClient;
        }

        public async Task<ApiResult<TContent, TErrorResult>> PostAsync<TContent, TErrorResult>(Uri url, object content) where TErrorResult : new()
        {
            var authenticationHeaderValue = AuthentificationProvider.GetAuthentification();

            // The payload's runtime type drives serialization, and a null payload is serialized as
            // typeof(object); the contractless resolver needs no attributes on the payload's type.
            var requestMesage = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new ByteArrayContent(MessagePackSerializer.Serialize(content?.GetType() ?? typeof(object), content, ContractlessStandardResolver.Options))
            };
            requestMesage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-msgpack");
            requestMesage.Headers.Authorization = authenticationHeaderValue;

            var response = await HttpClient.SendAsync(requestMesage);
            
            // The body is opened as a stream once, before branching, and whichever branch runs
            // reads from it.
            var stream = await response.Content.ReadAsStreamAsync();

            if (response.IsSuccessStatusCode)
            {
                try
                {
                    // Read with the serializer's default options, not the contractless options
                    // used for the request.
                    var successContent = MessagePackSerializer.Deserialize<TContent>(stream);
                    return ApiResult<TContent, TErrorResult>.Success(response.StatusCode, successContent);
                }
                catch
                {
                    // A deserialization failure still reports success with the response's status
                    // code; the content is whatever the service provider resolves, possibly null.
                    return ApiResult<TContent, TErrorResult>.Success(response.StatusCode, (TContent)ServiceProvider.GetService(typeof(TContent)));
                }
                
            }
            else
            {
                try
                {
                    var failureContent = MessagePackSerializer.Deserialize<TErrorResult>(stream);
                    return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, failureContent);
                }
                catch
                {
                    return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, (TErrorResult)ServiceProvider.GetService(typeof(TErrorResult)));
                }
            }
        }

        public async Task<ApiResult<TContent, TErrorResult>> DeleteAsync<TContent, TErrorResult>(Uri url)
        {
            var authenticationHeaderValue = AuthentificationProvider.GetAuthentification();
            // AbsoluteUri throws for a relative Uri, so url must be absolute here.
            var response = await HttpClient.DeleteAsync(new Uri(url.AbsoluteUri), authenticationHeaderValue);
            if (response.IsSuccessStatusCode)
            {
                return ApiResult<TContent, TErrorResult>.Success(response.StatusCode, await response.Content.ReadAsAsync<TContent>());
            }
            else
            {
                return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, await response.Content.ReadAsAsync<TErrorResult>());
            }
        }
    }


}
