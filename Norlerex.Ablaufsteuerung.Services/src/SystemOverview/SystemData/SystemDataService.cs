/*
 * Loads the system data list from the URI given by the configuration service through the read
 * gateway. The single method either returns the deserialized list of SystemDataItem or throws
 * GatewayFailedException with the status code and failure content.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemData
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemData.Model;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

    public sealed class SystemDataService : ISystemDataService
    {
        private readonly IReadableApiGateway Gateway;
        private readonly IConfigurationService ConfigurationService;

        public SystemDataService(IReadableApiGateway gateway, IConfigurationService configurationService)
        {
            Gateway = gateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// On success the list is returned exactly as deserialized, with no sorting or filtering.
        /// </summary>
        public async Task<List<SystemDataItem>> LoadSystemDataList()
        {
            var result = await Gateway.GetAsync<List<SystemDataItem>, ErrorFailedDescription>(ConfigurationService.SystemDataUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
