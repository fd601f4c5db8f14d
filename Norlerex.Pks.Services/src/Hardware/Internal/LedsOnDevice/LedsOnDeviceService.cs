/*
 * Drives the device's status indications through five parameterless commands. Each command posts a
 * null body to its own configured URI through the read-write gateway. Ready is set and removed
 * separately, while IO and NIO are set one at a time and cleared together. None of the commands
 * returns data, and any unsuccessful result becomes a GatewayFailedException carrying the status
 * code and failure content.
 */
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.LedsOnDevice
{
    public class LedsOnDeviceService : ILedsOnDeviceService
    {
        private readonly IReadWriteApiGateway ReadWriteGateway;
        private readonly IConfigurationService ConfigurationService;
        public LedsOnDeviceService(IReadWriteApiGateway readWriteGateway, IConfigurationService configurationService)
        {
            ReadWriteGateway = readWriteGateway;
            ConfigurationService = configurationService;
        }
        public async Task SetReady()
        {
            // With a null body, the chosen URI alone selects the action. The bool reply type is
            // read only for its success flag.
            var result = await ReadWriteGateway.PostAsync<bool, ErrorFailedDescription>(ConfigurationService.SetReadyUri, null);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// This undoes what SetReady sets. The class keeps no state, so it does not check whether
        /// ready was set first.
        /// </summary>
        public async Task RemoveReady()
        {
            var result = await ReadWriteGateway.PostAsync<bool, ErrorFailedDescription>(ConfigurationService.RemoveReadyUri, null);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SetIo()
        {
            var result = await ReadWriteGateway.PostAsync<bool, ErrorFailedDescription>(ConfigurationService.SetIoUri, null);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// SetIo and SetNio are separate calls, and nothing here prevents both from being set. This
        /// class clears them only through RemoveIoAndNio.
        /// </summary>
        public async Task SetNio()
        {
            var result = await ReadWriteGateway.PostAsync<bool, ErrorFailedDescription>(ConfigurationService.SetNioUri, null);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task RemoveIoAndNio()
        {
            // One call clears both the IO and the NIO indication; this class has no call that
            // removes only one of them.
            var result = await ReadWriteGateway.PostAsync<bool, ErrorFailedDescription>(ConfigurationService.RemoveIoAndNioUri, null);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
