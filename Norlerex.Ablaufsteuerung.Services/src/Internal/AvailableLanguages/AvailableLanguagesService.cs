/*
 * Fetches the list of available languages from the configured URI through the read-only gateway. A
 * successful response returns its deserialized content, and any other response raises
 * GatewayFailedException with the response's status code and failure content, so the method never
 * returns for a failed call.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.AvailableLanguages.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.AvailableLanguages
{
    public sealed class AvailableLanguagesService : IAvailableLanguagesService
    {
        private readonly IReadableApiGateway Gateway;
        private readonly IConfigurationService ConfigurationService;

        public AvailableLanguagesService(IReadableApiGateway gateway, IConfigurationService configurationService)
        {
            Gateway = gateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// Each call issues a fresh request, and nothing is cached between calls.
        /// </summary>
        public async Task<List<SingleLanguage>> GetAvailableLanguages()
        {
            var response = await Gateway.GetAsync<List<SingleLanguage>, ErrorFailedDescription>(ConfigurationService.AvailableLanguages);

            if (response.Succeeded)
            {
                return response.SuccessContent;
            }

            throw new GatewayFailedException(response.StatusCode, response.FailureContent);
        }
    }
}
