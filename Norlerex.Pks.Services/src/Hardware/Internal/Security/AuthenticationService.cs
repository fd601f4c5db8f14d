/*
 * Authenticates a user by posting UserCredentails, a user name and password, to the configured
 * user authentication URI through the read-write gateway. On success it returns the user id, user
 * group and API token.
 */
using Norlerex.Pks.Services.Hardware.Internal.Security.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.Security
{
    public sealed class AuthenticationService : IAuthenticationService
    {
        private readonly IReadWriteApiGateway Gateway;
        private readonly IConfigurationService ConfigurationService;
        public AuthenticationService(IReadWriteApiGateway gateway,
            IConfigurationService configurationService)
        {
            Gateway = gateway;
            ConfigurationService = configurationService;
        }
        public async Task<UserAuthenticationResult> Authenticate(UserCredentails userCredentails)
        {
            ApiResult<UserAuthenticationResult, ErrorFailedDescription> result = await Gateway.PostAsync<UserAuthenticationResult, ErrorFailedDescription>(ConfigurationService.UserAuthenticationUri, userCredentails);
            if (result.Succeeded)
                return result.SuccessContent;
            else
                throw new GatewayFailedException(result.StatusCode, result.FailureContent?.Description);
        }
    }
}
