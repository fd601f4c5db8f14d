/*
 * Fetches from the server the parameter definitions that apply to one step type, using a request
 * address that the configuration service builds from the step type and a units string. A
 * successful result is returned as is. Any failure becomes a GatewayFailedException carrying the
 * status code and the server's error description.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.ParameterDefinition
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Infrastructure.DataAccess.Gateway;
    using Infrastructure.Configuration;
    using Model;
    using Model.Enums;
    using Infrastructure.Exceptions;

    public sealed class ParameterDefinitionService : IParameterDefinitionService
    {
        private readonly IReadableApiGateway ReadableApiGateway;
        private readonly IConfigurationService ConfigurationService;

        public ParameterDefinitionService(IReadableApiGateway readableGateway, IConfigurationService configurationService)
        {
            this.ReadableApiGateway = readableGateway;
            this.ConfigurationService = configurationService;
        }

        public async Task<List<ScrewdrivingSequenceParameterDefinition>> GetAllParametersForStepType(StepType viewModelStepType, string units)
        {
            // The request is sent once with no retry, so a transient failure reaches the caller as
            // the exception below.
            var result = await this.ReadableApiGateway.GetAsync<List<ScrewdrivingSequenceParameterDefinition>, ErrorFailedDescription>(this.ConfigurationService.ScrewdrivingSequencesParameterDefinitionsForStepTypeUri(viewModelStepType, units));
            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

    }
}
