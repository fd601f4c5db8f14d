/*
 * Sends authorized GET requests and decodes the replies as MessagePack into an ApiResult. A
 * success body is read with no fallback, so a read error reaches the caller. A failure body that
 * cannot be read is replaced by the instance the injected IServiceProvider gives for TErrorResult.
 * SetHttpClient replaces the client used by later calls.
 */
using Norlerex.Smart.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.Smart.Services.Infrastructure.Extensions.Http;
using System.Text.Json;
using Alphacloud.MessagePack.HttpFormatter;
using MessagePack;

namespace Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;

public sealed class ReadableApiGateway : IReadableApiGateway
{
    private readonly IAuthentificationProvider Provider;
    private readonly IServiceProvider ServiceProvider;
    private System.Net.Http.HttpClient HttpClient;

    public ReadableApiGateway(System.Net.Http.HttpClient httpClient, IAuthentificationProvider provider, IServiceProvider serviceProvider)
    {
        HttpClient = httpClient;
        this.Provider = provider;
        this.ServiceProvider = serviceProvider;
    }
    
    public void SetHttpClient(System.Net.Http.HttpClient httpClient)
    {
        this.HttpClient = httpClient;
    }

    public async Task<ApiResult<TContent, TErrorResult>> GetAsync<TContent, TErrorResult>(Uri url)
    {
        var authentification = Provider.GetAuthentification();

        var response = await HttpClient.GetAsync(url, authentification);

        if (response.IsSuccessStatusCode)
        {
            // This read is outside any try, so a malformed success body throws to the caller.
            var successContent = await response.Content.ReadMsgPackAsAsync<TContent>();
            return ApiResult<TContent, TErrorResult>.Success(response.StatusCode, successContent);
        }

        try
        {
            var failureContent = await response.Content.ReadMsgPackAsAsync<TErrorResult>();
            return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, failureContent);
        }
        catch
        {
            // GetService returns null when TErrorResult is not registered. If TErrorResult is a
            // value type, unboxing that null throws.
            return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, (TErrorResult)ServiceProvider.GetService(typeof(TErrorResult)));
        }
    }
}
