/*
 * Loads the list of system data entries from the system overview endpoint in one GET. It returns
 * the list on success and otherwise throws GatewayFailedException with the status code and error
 * body.
 */
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.SystemOverview.SystemData
{
    public sealed class SystemDataService : ISystemDataService
    {
        private readonly IReadableApiGateway Gateway;
        private readonly IConfigurationService ConfigurationService;

        public SystemDataService(IReadableApiGateway gateway, IConfigurationService configurationService)
        {
            Gateway = gateway;
            ConfigurationService = configurationService;
        }

        public async Task<List<SystemDataItem>> LoadSystemDataList()
        {
            // The reply is decoded straight into List<SystemDataItem> with no filtering or sorting
            // here, so the order is the server's.
            var result = await Gateway.GetAsync<List<SystemDataItem>, ErrorFailedDescription>(ConfigurationService.SystemDataUri);

            if (result.Succeeded) return result.SuccessContent;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
