/*
 * Performs authenticated GET requests and decodes the MessagePack response into an ApiResult. The
 * authorization header is fetched from the provider on each call, and SetHttpClient replaces the
 * client for later calls.
 */
using Alphacloud.MessagePack.HttpFormatter;
using Norlerex.Pks.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.Pks.Services.Infrastructure.Extensions.Http;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway
{
    public sealed class ReadableApiGateway : IReadableApiGateway
    {
        private HttpClient HttpClient;
        private readonly IAuthentificationProvider Provider;
        /// <summary>
        /// Used only to supply a fallback error object when an error body can't be decoded.
        /// </summary>
        private readonly IServiceProvider ServiceProvider;

        public ReadableApiGateway(
            HttpClient httpClient,
            IAuthentificationProvider provider,
            IServiceProvider serviceProvider
        )
        {
            HttpClient = httpClient;
            Provider = provider;
            ServiceProvider = serviceProvider;
        }

        public void SetHttpClient(HttpClient httpClient)
        {
            HttpClient = httpClient;
        }

        public async Task<ApiResult<TContent, TErrorResult>> GetAsync<TContent, TErrorResult>(Uri url)
        {
            var authentification = Provider.GetAuthentification();
            
            var response = await HttpClient.GetAsync(url, authentification);

            if (response.IsSuccessStatusCode)
            {
                // Not guarded: a success body that can't be decoded as TContent throws out of
                // GetAsync.
                var successContent = await response.Content.ReadMsgPackAsAsync<TContent>();
                return ApiResult<TContent, TErrorResult>.Success(response.StatusCode, successContent);
            }
            else
            {
                // Error bodies that can't be decoded fall back to the service provider's instance
                // of TErrorResult, which is null when none is registered, so callers must allow a
                // null FailureContent.
                try
                {
                    var failureContent = await response.Content.ReadMsgPackAsAsync<TErrorResult>();
                    return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, failureContent);    
                }
                catch
                {
                    return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, (TErrorResult)ServiceProvider.GetService(typeof(TErrorResult)));
                }
                
            }
        }
    }
}
