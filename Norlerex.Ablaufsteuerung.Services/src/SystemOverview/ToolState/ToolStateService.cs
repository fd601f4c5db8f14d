using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolState.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolState
{
    /// <inheritdoc />
    /// <summary>
    /// Represents an implementation of a <see cref="ToolStateService" />.
    /// </summary>
    public sealed class ToolStateService : IToolStateService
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
        /// Initializes a new instance of the <see cref="ToolStateService"/> class.
        /// </summary>
        /// <param name="gateway">The gateway to use.</param>
        /// <param name="configurationService">The configuration service to use.</param>
        public ToolStateService(IReadableApiGateway gateway, IConfigurationService configurationService)
        {
            // The constructor does not check for null, so a missing dependency only fails when
            // LoadToolStateList runs.
            this.Gateway = gateway;
            this.ConfigurationService = configurationService;
        }

        /// <inheritdoc />
        public async Task<List<ToolStateItem>> LoadToolStateList()
        {
            // The address is read from the configuration on every call. Each call therefore uses
            // the current ApiBaseUri.
            var response =
                await this.Gateway.GetAsync<List<ToolStateItem>, ErrorFailedDescription>(this.ConfigurationService
                    .ToolStateUri);

            if (response.Succeeded)
            {
                return response.SuccessContent;
            }

            // Any non-success response becomes an exception carrying the status code and the error
            // body. Callers never receive null from this branch.
            throw new GatewayFailedException(response.StatusCode, response.FailureContent);
        }
    }
}
