/*
 * Looks up where the release key file for one module is stored by asking the HTTP API under the
 * configured deactivation address. The module id becomes a path segment. A successful result
 * returns the ReleaseKeyFile; any other result throws GatewayFailedException with the status code
 * and failure body.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeActivation.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeActivation
{
    public sealed class DeActivationService : IDeactivationService
    {
        private readonly IReadableApiGateway ReadableApiGateway;
        private readonly IConfigurationService ConfigurationService;

        public IFileApiGateway FileApiGateway { get; }

        public DeActivationService(IFileApiGateway fileApiGateway, IReadableApiGateway readableApiGateway, IConfigurationService configurationService)
        {
            ReadableApiGateway = readableApiGateway;
            ConfigurationService = configurationService;
            FileApiGateway = fileApiGateway;
        }

        public async Task<ReleaseKeyFile> GetReleaseKeyFileLocation(string moduleId)
        {
            // The address is the configured base, a slash and the id as given, not escaped: base
            // ".../deactivation" and id "M7" give ".../deactivation/M7". If the text is not an
            // absolute URI, the Uri constructor throws before any request is sent.
            ApiResult<ReleaseKeyFile, ErrorFailedDescription> apiResult = await ReadableApiGateway.GetAsync<ReleaseKeyFile, ErrorFailedDescription>(new System.Uri(string.Concat(ConfigurationService.DeActivationUri, @"/", moduleId)));

            if (!apiResult.Succeeded)
            {
                throw new GatewayFailedException(apiResult.StatusCode, apiResult.FailureContent);
            }

            return apiResult.SuccessContent;
        }
    }
}
