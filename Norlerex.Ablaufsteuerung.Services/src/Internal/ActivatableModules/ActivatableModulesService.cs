/*
 * Reads activatable modules through a read-only API gateway at the configured modules URI, either
 * as a full list or as one module by id, and derives an activation flag from a single module.
 * Every gateway call checks the response's success flag and, on failure, throws
 * GatewayFailedException carrying the status code and failure content, so callers get either
 * content or an exception. IsActivated builds on GetActivatableModule and so inherits its
 * exception behaviour for the first lookup.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.ActivatableModules
{
    public sealed class ActivatableModulesService : IActivatableModulesService
    {
        private readonly IReadableApiGateway Gateway;
        private readonly IConfigurationService ConfigurationService;

        public ActivatableModulesService(IReadableApiGateway gateway, IConfigurationService configurationService)
        {
            Gateway = gateway;
            ConfigurationService = configurationService;
        }

        public async Task<List<ActivatableModule>> GetActivatableModules()
        {
            var response = await Gateway.GetAsync<List<ActivatableModule>, ErrorFailedDescription>(ConfigurationService.ActivatableModulesUri);

            if (!response.Succeeded)
            {
                throw new GatewayFailedException(response.StatusCode, response.FailureContent);
            }

            return response.SuccessContent;
        }

        public async Task<ActivatableModule> GetActivatableModule(string moduleId)
        {
            // The id is appended to the base URI's string after a slash, e.g. a base ending in
            // /modules and id abc give /modules/abc; a null id throws before any request is sent.
            var response = await Gateway.GetAsync<ActivatableModule, ErrorFailedDescription>(
                new Uri(ConfigurationService.ActivatableModulesUri + @"/" + moduleId.ToString(CultureInfo.InvariantCulture)));

            if (response.Succeeded)
            {
                return response.SuccessContent;
            }          

            throw new GatewayFailedException(response.StatusCode, response.FailureContent);
        }

        /// <summary>
        /// Returns true only when the module's state is Activated. If the module is Deactivated, a
        /// second lookup for the id with "test" appended is tried. Any error from that lookup is
        /// swallowed and the first result is kept.
        /// </summary>
        public async Task<bool> IsActivated(string moduleId)
        {
            var module = await GetActivatableModule(moduleId);

            if (module.State == Model.ActivationState.Deactivated)
            {
                // Only the fallback lookup is guarded, so a failure in the first lookup still
                // propagates to the caller.
                try
                {
                    module = await GetActivatableModule(moduleId + "test");
                }
                catch
                {
                }
            }

            // Example: abc Deactivated and abctest Activated yields true, while if the abctest
            // lookup throws, the kept Deactivated state of abc gives false.
            return module.State == Model.ActivationState.Activated;
        }
    }
}
