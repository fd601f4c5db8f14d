/*
 * Sends and fetches activation data for a module at one address: the activation URI plus "/" and
 * the module id. GetRequestKey reads an ActivationRequest through the readable gateway; it holds
 * the request key file and the previous shutdown key. PostAsync writes a ReleaseKeyFile through
 * the read-write gateway. Any unsuccessful result becomes a GatewayFailedException with the status
 * code and failure content.
 */
using Norlerex.Pks.Services.Hardware.Internal.Activation.Model;
using Norlerex.Pks.Services.Hardware.Internal.DeActivation.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.Activation
{
    public sealed class ActivationService : IActivationService
    {
        private readonly IReadableApiGateway ReadableApiGateway;
        private readonly IConfigurationService ConfigurationService;
        /// <summary>
        /// The write gateway is a public read-only property, while the read gateway and the
        /// configuration stay private fields.
        /// </summary>
        public IReadWriteApiGateway WriteApiGateway { get; }
        public ActivationService(IReadWriteApiGateway writeApiGateway, IReadableApiGateway readableApiGateway, IConfigurationService configurationService)
        {
            ReadableApiGateway = readableApiGateway;
            ConfigurationService = configurationService;
            WriteApiGateway = writeApiGateway;
        }
        public async Task PostAsync(ReleaseKeyFile releaseKeyFile, string moduleId)
        {
            // The reply is typed as a ReleaseKeyFile, but only its success flag is checked and its
            // content is dropped.
            ApiResult<ReleaseKeyFile, ErrorFailedDescription> result
                = await WriteApiGateway.PostAsync<ReleaseKeyFile, ErrorFailedDescription>(new Uri(ConfigurationService.ActivationUri + "/" + moduleId), releaseKeyFile);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task<ActivationRequest> GetRequestKey(string moduleId)
        {
            // This uses the same address as PostAsync, so the two calls differ only in which
            // gateway and method they use.
            ApiResult<ActivationRequest, ErrorFailedDescription> result = await ReadableApiGateway.GetAsync<ActivationRequest, ErrorFailedDescription>(new Uri(ConfigurationService.ActivationUri + "/" + moduleId));
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            return result.SuccessContent;
        }
    }
}
