using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemState.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemState
{
    /// <inheritdoc />
    /// <summary>
    /// Represents an implementation of a <see cref="SystemStateService" />.
    /// </summary>
    public sealed class SystemStateService : ISystemStateService
    {
        /// <summary>
        /// The configuration service instance.
        /// </summary>
        private readonly IConfigurationService ConfigurationService;

        /// <summary>
        /// The gateway to use.
        /// </summary>
        private readonly IReadableApiGateway Gateway;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemStateService"/> class.
        /// </summary>
        /// <param name="gateway">The gateway to use.</param>
        /// <param name="configurationService">The configuration service to use.</param>
        public SystemStateService(IReadableApiGateway gateway, IConfigurationService configurationService)
        {
            // The constructor does not check for null, so a missing gateway or configuration only
            // fails when LoadSystemStateList runs.
            this.Gateway = gateway;
            this.ConfigurationService = configurationService;
        }

        /// <inheritdoc />
        public async Task<List<SystemStateItem>> LoadSystemStateList()
        {
            // This is a GET on the system state address. It follows the same success and throw
            // pattern as the tool state service.
            var response =
                await this.Gateway.GetAsync<List<SystemStateItem>, ErrorFailedDescription>(this.ConfigurationService
                    .SystemStateUri);

            if (response.Succeeded)
            {
                return response.SuccessContent;
            }

            // Any non-success response becomes an exception carrying the status code and the error
            // body.
            throw new GatewayFailedException(response.StatusCode, response.FailureContent);
        }
    }
}
