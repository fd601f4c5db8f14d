/*
 * Loads the manuals together with their available languages in a single GET to the configured
 * ManualsUri. The whole ManualCollection comes back in one response. A failed call is turned into
 * a GatewayFailedException that carries the status code and the ErrorFailedDescription content
 * instead of returning a partial or empty collection.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Service.Manuals.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;

namespace Norlerex.Pks.Services.Hardware.Service.Manuals
{
    public sealed class ManualsService : IManualsService
    {
        private readonly IReadableApiGateway ReadableApiGateway;
        private readonly IConfigurationService ConfigurationService;

        public ManualsService(IReadableApiGateway readableApiGateway, IConfigurationService configurationService)
        {
            ReadableApiGateway = readableApiGateway;
            ConfigurationService = configurationService;
        }

        public async Task<ManualCollection> LoadManuals()
        {
            // The response is deserialized straight into ManualCollection, so its Manuals and
            // AvailableLanguages come from the same request.
            var result = await ReadableApiGateway.GetAsync<ManualCollection, ErrorFailedDescription>(ConfigurationService.ManualsUri);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            return result.SuccessContent;
        }
    }
}
