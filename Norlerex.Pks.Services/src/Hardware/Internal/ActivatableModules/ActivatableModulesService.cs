/*
 * Reads activatable modules from a remote API through a read-only gateway and reports whether one
 * of them is activated. Each call builds its address from the configured activatable-modules URI,
 * and the single-module lookup appends "/" and the module id. Any unsuccessful result becomes a
 * GatewayFailedException carrying the status code and failure content. IsActivated reuses the
 * single-module lookup, so a failed request throws there too.
 */
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.ActivatableModules
{
    public sealed class ActivatableModulesService : IActivatableModulesService
    {
        private readonly IReadableApiGateway Gateway;
        private readonly IConfigurationService ConfigurationService;
        public ActivatableModulesService(IReadableApiGateway gateway,
            IConfigurationService configurationService)
        {
            Gateway = gateway;
            ConfigurationService = configurationService;
        }
        public async Task<List<ActivatableModule>> GetActivatableModules()
        {
            // The list is fetched from the configured base URI itself, with nothing appended, and
            // on success the deserialized list is returned as it is.
            ApiResult<List<ActivatableModule>, ErrorFailedDescription> result = await Gateway.GetAsync<List<ActivatableModule>, ErrorFailedDescription>(ConfigurationService.ActivatableModulesUri);
            if (result.Succeeded)
                return result.SuccessContent;
            else
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task<ActivatableModule> GetActivatableModule(string moduleId)
        {
            // The id is joined to the base as text with a slash, so base text B and id "7" request
            // B/7. ToString on a string returns the same text, and a null id throws before any
            // request is made.
            ApiResult<ActivatableModule, ErrorFailedDescription> result = await Gateway.GetAsync<ActivatableModule, ErrorFailedDescription>(new Uri(ConfigurationService.ActivatableModulesUri + "/" + moduleId.ToString(CultureInfo.InvariantCulture)));
            if (result.Succeeded)
                return result.SuccessContent;
            else
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task<bool> IsActivated(string moduleId)
        {
            var module = await GetActivatableModule(moduleId);
            // This is true only for the Activated state and false for any other state. A failed
            // request does not return false; the exception from GetActivatableModule propagates
            // instead.
            return module.State == ActivationState.Activated;
        }
    }
}
