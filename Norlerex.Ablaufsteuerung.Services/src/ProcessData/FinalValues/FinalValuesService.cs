/*
 * Reads the list of final values from the configured final-values URI and deletes all of them
 * through that same URI. Reading goes through the read-only gateway and deleting through the
 * read-write gateway. Both gateways are injected together with the configuration service and are
 * the only state. Each method turns an unsuccessful result into a GatewayFailedException.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.FinalValues.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.FinalValues
{
    public sealed class FinalValuesService : IFinalValuesService
    {
        private readonly IReadableApiGateway ReadableApiGateway;

        private readonly IReadWriteApiGateway WriteApiGateway;

        private readonly IConfigurationService ConfigurationService;

        public FinalValuesService(IReadableApiGateway readableGateway,
            IReadWriteApiGateway writeApiGateway, IConfigurationService configurationService)
        {
            ReadableApiGateway = readableGateway;
            WriteApiGateway = writeApiGateway;
            ConfigurationService = configurationService;
        }

        public async Task<FinalValuesModel> GetFinalValues()
        {
            var result =
                await ReadableApiGateway.GetAsync<FinalValuesModel, ErrorFailedDescription>(ConfigurationService
                    .FinalValuesUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Uses the same URI as GetFinalValues but the HTTP DELETE verb. The string success type
        /// only satisfies the generic call; the response content is never read, only Succeeded.
        /// </summary>
        public async Task DeleteAllFinalValues()
        {
            var result =
                await WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(ConfigurationService
                    .FinalValuesUri);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }
    }
}
