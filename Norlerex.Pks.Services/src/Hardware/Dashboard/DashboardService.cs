/*
 * Loads the dashboard summary with one typed GET, through the readable gateway, to the
 * DashboardUri taken from configuration. A successful result returns the deserialized content. Any
 * failure is raised as a GatewayFailedException that carries the status code and error
 * description, so callers never have to inspect a result object.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Dashboard.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;

namespace Norlerex.Pks.Services.Hardware.Dashboard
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
            var result = await ReadableApiGateway
                .GetAsync<DashboardContent, ErrorFailedDescription>(ConfigurationService.DashboardUri);

            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            return result.SuccessContent;
        }
    }
}
