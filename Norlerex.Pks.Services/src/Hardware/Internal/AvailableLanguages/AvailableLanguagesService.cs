/*
 * Fetches the languages the device offers as a list of SingleLanguage entries, each with an ISO
 * code and a description. The request goes to the configured AvailableLanguages address through
 * the read-only gateway. A successful result is returned as deserialized. Any other result raises
 * a GatewayFailedException holding the status code and failure content.
 */
using Norlerex.Pks.Services.Hardware.Internal.AvailableLanguages.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.AvailableLanguages
{
    public sealed class AvailableLanguagesService : IAvailableLanguagesService
    {
        private readonly IReadableApiGateway Gateway;
        private readonly IConfigurationService ConfigurationService;
        public AvailableLanguagesService(IReadableApiGateway gateway,
            IConfigurationService configurationService)
        {
            Gateway = gateway;
            ConfigurationService = configurationService;
        }
        public async Task<List<SingleLanguage>> GetAvailableLanguages()
        {
            // No id or path is appended here; the configured address is passed to the gateway
            // unchanged.
            ApiResult<List<SingleLanguage>, ErrorFailedDescription> result = await Gateway.GetAsync<List<SingleLanguage>, ErrorFailedDescription>(ConfigurationService.AvailableLanguages);
            if (result.Succeeded)
                return result.SuccessContent;
            else
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
