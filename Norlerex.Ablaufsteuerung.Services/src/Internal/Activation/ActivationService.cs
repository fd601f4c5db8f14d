/*
 * Uploads activation data to the configured activation URI and reads activation request keys for a
 * module from it. Uploads go through the file gateway and key lookups through the read-only
 * gateway, with the module id appended after a slash. Both methods throw GatewayFailedException
 * with the status code and failure content when the response reports failure, and a successful
 * upload returns nothing.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Activation.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Activation
{
    public sealed class ActivationService : IActivationService
    {
        private readonly IReadableApiGateway ReadableApiGateway;
        private readonly IConfigurationService ConfigurationService;
        /// <summary>
        /// Unlike the two private gateway fields, the file gateway is exposed as a public read-only
        /// property.
        /// </summary>
        public IFileApiGateway FileApiGateway { get; }

        public ActivationService(
            IFileApiGateway fileApiGateway,
            IReadableApiGateway readableApiGateway,
            IConfigurationService configurationService)
        {
            ReadableApiGateway = readableApiGateway;
            ConfigurationService = configurationService;
            FileApiGateway = fileApiGateway;
        }

        public async Task UploadAsync(MemoryStream stream)
        {
            var response = await FileApiGateway.UploadAsync<MemoryStream, ErrorFailedDescription>(ConfigurationService.ActivationUri, stream);

            if (!response.Succeeded)
            {
                throw new GatewayFailedException(response.StatusCode, response.FailureContent);
            }
        }

        public async Task<ActivationRequest> GetRequestKey(string moduleId)
        {
            // String concatenation turns a null id into an empty segment, so the request then goes
            // to the activation URI followed by a bare slash.
            var response = await ReadableApiGateway.GetAsync<ActivationRequest, ErrorFailedDescription>(new Uri(ConfigurationService.ActivationUri + @"/" + moduleId));

            if (!response.Succeeded)
            {
                throw new GatewayFailedException(response.StatusCode, response.FailureContent);
            }

            return response.SuccessContent;
        }
    }
}
