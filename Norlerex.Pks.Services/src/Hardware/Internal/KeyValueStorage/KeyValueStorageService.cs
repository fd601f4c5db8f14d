/*
 * Stores and reads string values by key on the device. GetValueFromKey reads from the configured
 * key-value URI plus "/" and the key, and it maps a not-found reply to null so callers can tell a
 * missing key from a failure. CreateOrUpdateKey posts a KeyValue object to the base URI. Any other
 * unsuccessful result becomes a GatewayFailedException with the status and failure content.
 */
using Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System;
using System.Net;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage
{
    public sealed class KeyValueStorageService : IKeyValueStorageService
    {
        private readonly IReadableApiGateway ReadableGateway;
        private readonly IReadWriteApiGateway ReadWriteGateway;
        private readonly IConfigurationService ConfigurationService;
        public KeyValueStorageService(IReadableApiGateway readableGateway,
            IReadWriteApiGateway readWriteGateway, IConfigurationService configurationService)
        {
            ReadableGateway = readableGateway;
            ReadWriteGateway = readWriteGateway;
            ConfigurationService = configurationService;
        }
        public async Task<string> GetValueFromKey(string key)
        {
            // The key is joined to the base as text with a slash, so base text B and key "mode"
            // request B/mode.
            Uri keyUrl = new Uri(ConfigurationService.KeyValueStorageUri + "/" + key);
            var result = await ReadableGateway.GetAsync<string, ErrorFailedDescription>(keyUrl);

            // NotFound is tested before Succeeded, so a missing key returns null instead of
            // throwing.
            if (result.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
            else if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            return result.SuccessContent;
        }
        public async Task CreateOrUpdateKey(KeyValue info)
        {
            // No read comes before the post, so the same call serves both creating a key and
            // updating one. The reply is typed as string, but only its success flag is used.
            ApiResult<string, ErrorFailedDescription> result = await ReadWriteGateway.PostAsync<string, ErrorFailedDescription>(ConfigurationService.KeyValueStorageUri, info);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
