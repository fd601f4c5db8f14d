/*
 * Fetches the current software update status from its own URI given by the configuration service.
 * Only the read gateway is kept, and the single method either returns the deserialized
 * SoftwareUpdateStatus or throws GatewayFailedException with the status code and failure content.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Update
{
    using System.Threading.Tasks;

    using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Update.Model;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

    public class SoftwareUpdateStatusService : ISoftwareUpdateStatusService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IConfigurationService ConfigurationService;

        public SoftwareUpdateStatusService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            ConfigurationService = configurationService;
        }

        public async Task<SoftwareUpdateStatus> GetSoftwareUpdateStatus()
        {
            var result = await ReadGateway.GetAsync<SoftwareUpdateStatus, ErrorFailedDescription>(ConfigurationService.SoftwareUpdateStatusUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            // Only reached when the GET failed, so callers never receive a null or partial status
            // from a failed request.
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
