using Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;
using System.Net;

namespace Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage;

/// <summary>
/// Describes an API service responsible for managing the backend's key value storage
/// </summary>
public sealed class KeyValueStorageService : IKeyValueStorageService
{
    /// <summary>
    /// The gateway through which all HTTP GET request are sent
    /// </summary>
    private readonly IReadableApiGateway ReadableGateway;

    /// <summary>
    /// The gateway through which all HTTP POST request are sent
    /// </summary>
    private readonly IReadWriteApiGateway ReadWriteGateway;

    /// <summary>
    /// The configuration / uri source
    /// </summary>
    private readonly IConfigurationService ConfigurationService;

    /// <summary>
    /// Injects all dependencies
    /// </summary>
    /// <param name="readableGateway">The gateway through which all HTTP GET requests are sent</param>
    /// <param name="readWriteGateway">The gateway through which all HTTP POST requests are sent</param>
    /// <param name="configurationService">The configuration / uri source</param>
    public KeyValueStorageService(IReadableApiGateway readableGateway, IReadWriteApiGateway readWriteGateway, IConfigurationService configurationService)
    {
        ReadableGateway = readableGateway;
        ReadWriteGateway = readWriteGateway;
        ConfigurationService = configurationService;
    }

    /// <summary>
    /// Gets a value from a key
    /// </summary>
    /// <param name="key">The key</param>
    /// <returns>The value if key exists or null if no value exists</returns>
    /// <exception cref="GatewayFailedException">Thrown if request failed</exception>
    public async Task<string?> GetValueFromKey(string key)
    {
        // The key becomes the last path segment of the storage URI. For example, a base ending in
        // /storage with key "theme" gives /storage/theme.
        Uri keyUrl = new Uri($"{ConfigurationService.KeyValueStorageUri}/{key}");
        ApiResult<string, ErrorFailedDescription> result = await ReadableGateway.GetAsync<string, ErrorFailedDescription>(keyUrl);
        // 404 is checked before Succeeded, so a missing key yields null instead of an exception.
        if (result.StatusCode == HttpStatusCode.NotFound)
        {
            return null;
        }

        // Any other failing status throws with the status code and the whole error body.
        if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

        return result.SuccessContent;
    }

    /// <summary>
    /// Creates or updates a key value pair
    /// </summary>
    /// <param name="info">The pair to upsert</param>
    /// <exception cref="GatewayFailedException">Thrown if request failed</exception>
    public async Task CreateOrUpdateKey(KeyValue info)
    {
        // The upsert POSTs the whole pair to the base storage URI, not to the per-key path used
        // for reading. The string response body is ignored; only success matters.
        ApiResult<string, ErrorFailedDescription> result = await ReadWriteGateway.PostAsync<string, ErrorFailedDescription>(ConfigurationService.KeyValueStorageUri, info);
        if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
    }
}
