/*
 * Sends file uploads and downloads over HTTP and wraps each reply in an ApiResult. Every request
 * carries the Authorization header from the injected provider. An upload posts the stream's bytes
 * as an octet-stream body and reads a success body as TContent, while a download returns the
 * response stream itself. A failure body is read as text and deserialized as JSON with the shared
 * options. SetHttpClient replaces the client used by later calls.
 */
using Norlerex.Smart.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.Smart.Services.Infrastructure.Extensions.Http;
using Norlerex.Smart.Services.Infrastructure.JsonConverters;
using System.IO;
using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;

namespace Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;

public sealed class FileApiGateway : IFileApiGateway
{
    private readonly IAuthentificationProvider AuthentificationProvider;
    private System.Net.Http.HttpClient HttpClient;

    public FileApiGateway(System.Net.Http.HttpClient httpClient, IAuthentificationProvider authentificationProvider)
    {
        HttpClient = httpClient;
        this.AuthentificationProvider = authentificationProvider;
    }

    public void SetHttpClient(System.Net.Http.HttpClient httpClient)
    {
        HttpClient = httpClient;
    }

    public async Task<ApiResult<TContent, TErrorResult>> UploadAsync<TContent, TErrorResult>(Uri endpoint,
        MemoryStream stream)
    {
        // The header is fetched once per call and captured by the callback below.
        var authenticationHeaderValue = AuthentificationProvider.GetAuthentification();

        var response = await HttpClient.Upload(endpoint, stream, (request) =>
        {
            request.Headers.Authorization = authenticationHeaderValue;
            // Upload runs this callback after it attaches the byte body, so request.Content is
            // already set here.
            request.Content.Headers.Add("Content-Type", "application/octet-stream");
        });

        if (response.IsSuccessStatusCode)
        {
            return ApiResult<TContent, TErrorResult>.Success(response.StatusCode,
                await response.Content.ReadAsAsync<TContent>());
        }

        var utf8Json = await response.Content.ReadAsStringAsync();
        return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, JsonSerializer.Deserialize<TErrorResult>(utf8Json, JsonConverterProvider.JsonSerializerOptions));
    }

    public async Task<ApiResult<TContent, TErrorResult>> DownloadAsync<TContent, TErrorResult>(Uri uri)
        where TContent : Stream
    {
        var authenticationHeaderValue = AuthentificationProvider.GetAuthentification();

        var response = await HttpClient.GetAsync(uri, authenticationHeaderValue);

        if (response.IsSuccessStatusCode)
        {
            var successContent = await response.Content.ReadAsStreamAsync();
            // The cast throws InvalidCastException if TContent is a Stream subtype that the
            // response stream is not. Nothing here disposes the response, so the stream is left to
            // whoever receives the result.
            return ApiResult<TContent, TErrorResult>.Success(response.StatusCode, (TContent)successContent);
        }

        // An empty or non-JSON failure body makes JsonSerializer throw, and that exception leaves
        // this method instead of producing a Failure result.
        var utf8Json = await response.Content.ReadAsStringAsync();
        var failureContent = JsonSerializer.Deserialize<TErrorResult>(utf8Json, JsonConverterProvider.JsonSerializerOptions);
        return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, failureContent);
    }
}
