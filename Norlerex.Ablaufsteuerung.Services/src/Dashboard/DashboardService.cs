/*
 * Loads the dashboard content from the configured DashboardUri through the read-only gateway. The
 * gateway result is either returned as a DashboardContent or, when the call did not succeed,
 * turned into an exception, so callers never receive a failed result object.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Dashboard.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Dashboard
{
    public sealed class DashboardService : IDashboardService
    {
        private readonly IReadableApiGateway ReadableApiGateway;
        private readonly IConfigurationService ConfigurationService;

        public DashboardService(IReadableApiGateway readableApiGateway, IConfigurationService configurationService)
        {
            ReadableApiGateway = readableApiGateway;
            ConfigurationService = configurationService;
        }

        public async Task<DashboardContent> LoadDashboard()
        {
            var getResponse = await ReadableApiGateway.GetAsync<DashboardContent, ErrorFailedDescription>(ConfigurationService.DashboardUri);

            // A failure throws GatewayFailedException with the HTTP status code and the server's
            // ErrorFailedDescription, and SuccessContent is not read.
            if (!getResponse.Succeeded)
            {
                throw new GatewayFailedException(getResponse.StatusCode, getResponse.FailureContent);
            }

            return getResponse.SuccessContent;
        }
    }
}
