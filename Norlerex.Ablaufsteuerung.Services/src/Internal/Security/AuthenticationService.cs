using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Security.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Security
{
    /// <summary>
    /// Authenticates the user and returns the authentication result.
    /// </summary>
    public sealed class AuthenticationService : IAuthenticationService
    {
        private readonly IReadWriteApiGateway Gateway;
        private readonly IConfigurationService ConfigurationService;

        public AuthenticationService(IReadWriteApiGateway gateway, IConfigurationService configurationService)
        {
            Gateway = gateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// Only a successful response is returned. Unlike the other services, the exception carries
        /// just FailureContent.Description, which is null for a failure with no body.
        /// </summary>
        public async Task<UserAuthenticationResult> Authenticate(UserCredentails userCredentails)
        {
            ApiResult<UserAuthenticationResult, ErrorFailedDescription> apiResult = await Gateway.PostAsync<UserAuthenticationResult, ErrorFailedDescription>(ConfigurationService.UserAuthenticationUri, userCredentails);

            if (apiResult.Succeeded)
            {
                return apiResult.SuccessContent;
            }

            throw new GatewayFailedException(apiResult.StatusCode, apiResult.FailureContent?.Description);
        }
    }
}
