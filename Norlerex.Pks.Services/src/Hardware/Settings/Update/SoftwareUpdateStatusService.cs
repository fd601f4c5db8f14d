/*
 * Fetches the software update status from its own settings address, which is separate from the
 * internal address of the update record. It returns the decoded status or throws
 * GatewayFailedException with the status code and error body.
 */
using Norlerex.Pks.Services.Hardware.Settings.Update.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Settings.Update
{
    public class SoftwareUpdateStatusService : ISoftwareUpdateStatusService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IConfigurationService ConfigurationService;

        public SoftwareUpdateStatusService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// Each call issues a fresh GET and nothing is cached, so repeated calls each reflect the
        /// server's reply at that moment.
        /// </summary>
        public async Task<SoftwareUpdateStatus> GetSoftwareUpdateStatus()
        {
            var result = await ReadGateway.GetAsync<SoftwareUpdateStatus, ErrorFailedDescription>(ConfigurationService.SoftwareUpdateStatusUri);

            if (result.Succeeded) return result.SuccessContent;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
