/*
 * Toggles a hardware output on the device by posting the output's integer id to the configured
 * internal hardware monitor URI. The post goes through the read-write gateway. Nothing is returned
 * to the caller, and a failed post raises a GatewayFailedException with the status code and
 * failure content.
 */
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.HardwareMonitor
{
    /// <summary>
    /// Service for toggling hardware outputs
    /// </summary>
    public sealed class InternalHardwareMonitorService : IInternalHardwareMonitorService
    {
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="writeGateway"></param>
        /// <param name="configurationService"></param>
        public InternalHardwareMonitorService(IReadWriteApiGateway writeGateway,
            IConfigurationService configurationService)
        {
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task ToggleOutput(int id)
        {
            // The id itself is the request body, and the reply, typed as int, is used only for its
            // success flag. No range check happens here, so any id, negative ones included,
            // reaches the API unchanged.
            ApiResult<int, ErrorFailedDescription> result = await WriteGateway.PostAsync<int, ErrorFailedDescription>(ConfigurationService.InternalHardwareMonitorUri, id);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
