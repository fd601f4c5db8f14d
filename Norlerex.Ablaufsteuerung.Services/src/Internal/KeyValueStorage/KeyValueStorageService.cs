/*
 * Reads and writes single string values in the device's key-value store over the HTTP API. A read
 * goes through the read-only gateway to the configured base address with the key appended as a
 * path segment. A write posts a whole KeyValue to the base address through the read-write gateway.
 * Failures throw GatewayFailedException, except that a missing key reads as null.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.KeyValueStorage.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System;
using System.Net;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.KeyValueStorage
{
    public sealed class KeyValueStorageService : IKeyValueStorageService
    {
        private readonly IReadableApiGateway ReadableGateway;
        private readonly IReadWriteApiGateway ReadWriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public KeyValueStorageService(IReadableApiGateway readableGateway, IReadWriteApiGateway readWriteGateway, IConfigurationService configurationService)
        {
            ReadableGateway = readableGateway; 
            ReadWriteGateway = readWriteGateway;
            ConfigurationService = configurationService;
        }

        public async Task<string> GetValueFromKey(string key)
        {
            // The key is appended without escaping: base ".../kv" and key "lang" give
            // ".../kv/lang".
            Uri uri = new Uri(string.Concat(ConfigurationService.KeyValueStorageUri, @"/", key));

            var apiResult = await ReadableGateway.GetAsync<ErrorFailedDescription>(uri);

            // This check runs before Succeeded so that a 404 reaches callers as "no value" and not
            // as an exception.
            if (apiResult.StatusCode == HttpStatusCode.NotFound)
            {
               return null;
            }

             if (!apiResult.Succeeded)
            {
                throw new GatewayFailedException(apiResult.StatusCode, apiResult.FailureContent);
            }

            return apiResult.SuccessContent;
        }

        /// <summary>
        /// Creating and updating use the same POST. The response body is not used, so only success
        /// or failure matters.
        /// </summary>
        public async Task CreateOrUpdateKey(KeyValue info)
        {
            ApiResult<string, ErrorFailedDescription> apiResult = await ReadWriteGateway.PostAsync<string, ErrorFailedDescription>(ConfigurationService.KeyValueStorageUri, info);

            if (!apiResult.Succeeded)
            {
                throw new GatewayFailedException(apiResult.StatusCode, apiResult.FailureContent);
            }
        }
    }
}
