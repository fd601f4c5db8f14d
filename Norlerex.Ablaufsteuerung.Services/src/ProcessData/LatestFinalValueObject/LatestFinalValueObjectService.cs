/*
 * Fetches the latest final value object from the configured URI through the read-only gateway and
 * returns the deserialized result. An unsuccessful result becomes a GatewayFailedException with
 * status code and failure content; exceptions from GetAsync itself are not caught here. The
 * gateway and configuration service come from the constructor and are the only state.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject
{
    public class LatestFinalValueObjectService : ILatestFinalValueObjectService
    {
        private readonly IReadableApiGateway ReadableApiGateway;

        private readonly IConfigurationService ConfigurationService;

        public LatestFinalValueObjectService(IReadableApiGateway readableGateway,
            IConfigurationService configurationService)
        {
            ReadableApiGateway = readableGateway;
            ConfigurationService = configurationService;
        }

        public async Task<LatestFinalValue> GetLatestFinalValueObject()
        {
            // The URI is read from the configuration service on each call.
            var result = await ReadableApiGateway.GetAsync<LatestFinalValue, ErrorFailedDescription>(ConfigurationService.LatestFinalValueUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
