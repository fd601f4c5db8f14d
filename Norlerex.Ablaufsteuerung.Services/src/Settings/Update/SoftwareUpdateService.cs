/*
 * Reads and writes the software update record at the URI supplied by the configuration service,
 * using the read gateway for GET and the read-write gateway for POST. Every method awaits one
 * gateway call and converts a failed result into a GatewayFailedException with the status code and
 * failure content. Callers therefore see either the deserialized SoftwareUpdate, a completed task,
 * or an exception.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Update
{
    using System.Threading.Tasks;

    using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Update.Model;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

    public class SoftwareUpdateService : ISoftwareUpdateService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public SoftwareUpdateService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task<SoftwareUpdate> GetSoftwareUpdate()
        {
            var result = await ReadGateway.GetAsync<SoftwareUpdate, ErrorFailedDescription>(ConfigurationService.SoftwareUpdateUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            // Reached only on failure; the ErrorFailedDescription body travels inside the
            // exception.
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Posts the object as given; nothing is returned, so any success content is discarded.
        /// </summary>
        public async Task SaveSoftwareUpdate(SoftwareUpdate softwareUpdate)
        {
            var result = await WriteGateway.PostAsync<SoftwareUpdate, ErrorFailedDescription>(ConfigurationService.SoftwareUpdateUri, softwareUpdate);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        /// <summary>
        /// Variant for callers that already hold the body as a JSON string; it goes through
        /// PostJsonStringAsync instead of object serialization.
        /// </summary>
        public async Task SaveSoftwareUpdate(string softwareUpdate)
        {
            var result = await WriteGateway.PostJsonStringAsync<SoftwareUpdate, ErrorFailedDescription>(ConfigurationService.SoftwareUpdateUri, softwareUpdate);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }
    }
}
