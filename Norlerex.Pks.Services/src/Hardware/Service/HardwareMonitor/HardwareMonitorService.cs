/*
 * Reads the current pin state of the hardware monitor as a list of sections through one GET to the
 * configured HardwareMonitorUri. A successful result is returned as deserialized. A failed one
 * becomes a GatewayFailedException with the status code and the ErrorFailedDescription content. No
 * caching is done, so every call makes a fresh request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Service.HardwareMonitor.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;


namespace Norlerex.Pks.Services.Hardware.Service.HardwareMonitor
{
    public sealed class HardwareMonitorService : IHardwareMonitorService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IConfigurationService ConfigurationService;

        public HardwareMonitorService(IReadableApiGateway readGateway,
            IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            ConfigurationService = configurationService;
        }

        public async Task<List<HardwareMonitorSection>> Get()
        {
            var result =
                await ReadGateway.GetAsync<List<HardwareMonitorSection>, ErrorFailedDescription>(ConfigurationService
                    .HardwareMonitorUri);

            // The success branch returns early, so the throw below is reached only when Succeeded
            // is false.
            if (result.Succeeded)
                return result.SuccessContent;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
