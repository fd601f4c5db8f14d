/*
 * Sends authorized POST and DELETE requests and wraps each reply in an ApiResult. A POST
 * serializes the payload by its runtime type with MessagePack's contractless resolver and reads
 * the reply as MessagePack. If a success or failure body cannot be deserialized, the POST falls
 * back to whatever the injected IServiceProvider returns for the expected type. A DELETE reads
 * both kinds of body through ReadAsAsync with no fallback. SetHttpClient replaces the client used
 * by later calls.
 */
using System.Net;
using Norlerex.Smart.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.Smart.Services.Infrastructure.Extensions.Http;
using System;
using System.Threading.Tasks;
using MessagePack;

namespace Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;

public sealed class ReadWriteApiGateway : IReadWriteApiGateway
{
    private readonly IAuthentificationProvider AuthentificationProvider;
    private System.Net.Http.HttpClient HttpClient;

    public IServiceProvider ServiceProvider { get; }

    public ReadWriteApiGateway(System.Net.Http.HttpClient httpClient, IAuthentificationProvider authentificationProvider, IServiceProvider serviceProvider)
    {
        ServiceProvider = serviceProvider;
        this.HttpClient = httpClient;
        this.AuthentificationProvider = authentificationProvider;
    }
    
    public void SetHttpClient(System.Net.Http.HttpClient httpClient)
    {
        HttpClient = httpClient;
    }

    public async Task<ApiResult<TContent, TErrorResult>> PostAsync<TContent, TErrorResult>(Uri url, object content)
        where TErrorResult : new()
    {
        // The header is fetched on every call, so each request reflects the provider's state at
        // send time.
        var authenticationHeaderValue = AuthentificationProvider.GetAuthentification();
        // Sets the header on this request only, not on the shared client's defaults.
        var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post, url)
        {
            Content = new System.Net.Http.ByteArrayContent(MessagePackSerializer.Serialize(content?.GetType() ?? typeof(object), content, MessagePack.Resolvers.ContractlessStandardResolver.Options))
        };
        // The contractless resolver lets any payload type be serialized without MessagePack
        // attributes. A null payload is serialized as type object.
        request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-msgpack");
        request.Headers.Authorization = authenticationHeaderValue;
        var response = await HttpClient.SendAsync(request);

        
        // The body stream is opened once, before the status check, and only the branch that runs
        // reads from it.
        var stream = await response.Content.ReadAsStreamAsync();

        if (response.IsSuccessStatusCode)
        {
            try
            {
                // This read uses the serializer's default options. Any exception, such as one from
                // an empty body, is swallowed by the catch below.
                var successContent = MessagePackSerializer.Deserialize<TContent>(stream);
                return ApiResult<TContent, TErrorResult>.Success(response.StatusCode, successContent);
            }
            catch
            {
                // GetService returns null for an unregistered type, so the result can be a Success
                // with null content. If TContent is a value type, unboxing that null throws.
                return ApiResult<TContent, TErrorResult>.Success(response.StatusCode, (TContent)ServiceProvider.GetService(typeof(TContent)));
            }
        }

        try
        {
            var failureContent = MessagePackSerializer.Deserialize<TErrorResult>(stream);
            return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, failureContent);
        }
        catch
        {
            // As above, an unregistered TErrorResult gives a Failure with null content.
            return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, (TErrorResult)ServiceProvider.GetService(typeof(TErrorResult)));
        }
    }

    public async Task<ApiResult<TContent, TErrorResult>> DeleteAsync<TContent, TErrorResult>(Uri url)
    {
        var authenticationHeaderValue = AuthentificationProvider.GetAuthentification();
        // AbsoluteUri throws InvalidOperationException for a relative Uri, so the url must be
        // absolute.
        var response = await HttpClient.DeleteAsync(new Uri(url.AbsoluteUri), authenticationHeaderValue);

        if (response.IsSuccessStatusCode)
        {
            return ApiResult<TContent, TErrorResult>.Success(response.StatusCode,
                await response.Content.ReadAsAsync<TContent>());
        }

        // Unlike PostAsync, neither read here is wrapped in a fallback.
        return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode,
            await response.Content.ReadAsAsync<TErrorResult>());
    }
}
