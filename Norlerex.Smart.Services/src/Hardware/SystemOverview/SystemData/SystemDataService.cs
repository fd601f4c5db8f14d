using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.SystemOverview.SystemData
{
    /// <summary>
    /// Default implementation of the <see cref="ISystemDataService" /> interface.
    /// </summary>
    public sealed class SystemDataService : ISystemDataService
    {
        /// <summary>
        /// Used to retrieve data from the rest api.
        /// </summary>
        private readonly IReadableApiGateway Gateway;

        /// <summary>
        /// The configuration container.
        /// </summary>
        private readonly IConfigurationService ConfigurationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemDataService" /> class.
        /// </summary>
        /// <param name="gateway">The http client.</param>
        /// <param name="configurationService">The configuration container.</param>
        public SystemDataService(IReadableApiGateway gateway, IConfigurationService configurationService)
        {
            // The gateway and configuration are stored without null checks.
            Gateway = gateway;
            ConfigurationService = configurationService;
        }

        /// <inheritdoc />
        public async Task<List<SystemDataItem>> LoadSystemDataList()
        {
            // This is a read-only call. A failed response throws GatewayFailedException and never
            // returns null or an empty list in its place.
            var result = await Gateway.GetAsync<List<SystemDataItem>, ErrorFailedDescription>(ConfigurationService
                .SystemDataUri);
            if (result.Succeeded) return result.SuccessContent;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
