/*
 * Deactivates a module by reading from the configured deactivation URI plus "/" and the module id.
 * It returns the ReleaseKeyFile that the API sends back, holding a file name and content. The
 * request goes through the readable gateway with GetAsync, so deactivation is triggered by a read
 * rather than a post. Failures raise a GatewayFailedException with the status and failure content.
 */
using Norlerex.Pks.Services.Hardware.Internal.DeActivation.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.DeActivation
{
    public sealed class DeActivationService : IDeactivationService
    {
        private readonly IReadableApiGateway ApiGateway;
        private readonly IConfigurationService ConfigurationService;
        public IFileApiGateway FileApiGateway { get; }
        public DeActivationService(IFileApiGateway fileApiGateway, IReadableApiGateway apiGateway, IConfigurationService configurationService)
        {
            ApiGateway = apiGateway;
            ConfigurationService = configurationService;
            FileApiGateway = fileApiGateway;
        }
        public async Task<ReleaseKeyFile> Deactivate(string moduleId)
        {
            // The result is a ReleaseKeyFile, the same type that ActivationService.PostAsync
            // accepts as its body.
            ApiResult<ReleaseKeyFile, ErrorFailedDescription> result = await ApiGateway.GetAsync<ReleaseKeyFile, ErrorFailedDescription>(new Uri(ConfigurationService.DeActivationUri + "/" + moduleId));
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            return result.SuccessContent;
        }
    }
}
