/*
 * Drives the Leerlaufstromabgleich procedure on the device over the HTTP API, with each method
 * sending one request to its own configured address. Start and Reset post an empty body. IsRunning
 * reads the status. ReadResult fetches three constants with an error group and number. WriteResult
 * posts constants back to the result address. The service keeps no state between calls, so any
 * order of calls, such as start, poll, then read, is left to the caller and the device.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Leerlaufstromabgleich.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Leerlaufstromabgleich
{
    public class LeerlaufstromabgleichService : ILeerlaufstromabgleichService
    {
        private readonly IReadWriteApiGateway ReadWriteApiGateway;
        private readonly IReadableApiGateway ReadApiGateway;
        private readonly IConfigurationService ConfigurationService;

        public LeerlaufstromabgleichService(IReadWriteApiGateway readWriteApiGateway, IReadableApiGateway readApiGateway, IConfigurationService configurationService)
        {
            ReadWriteApiGateway = readWriteApiGateway;
            ReadApiGateway = readApiGateway;
            ConfigurationService = configurationService;
        }

        public async Task Start()
        {
            // The body is an empty string, not null. The success content is typed as object and is
            // discarded; only whether the call succeeded is checked.
            var apiResult = await ReadWriteApiGateway.PostAsync<object, ErrorFailedDescription>(ConfigurationService.LeerlaufstromabgleichStartUri, string.Empty);

            if (!apiResult.Succeeded)
            {
                throw new GatewayFailedException(apiResult.StatusCode, apiResult.FailureContent);
            }
        }

        public async Task Reset()
        {
            // Same request shape as Start, sent to the reset address.
            var apiResult = await ReadWriteApiGateway.PostAsync<object, ErrorFailedDescription>(ConfigurationService.LeerlaufstromabgleichResetUri, string.Empty);

            if (!apiResult.Succeeded)
            {
                throw new GatewayFailedException(apiResult.StatusCode, apiResult.FailureContent);
            }
        }

        /// <summary>
        /// Returns the whole status object, not a bool, so callers read its IsRunning flag.
        /// </summary>
        public async Task<LeerlaufstromabgleichStatus> IsRunning()
        {
            var apiResult = await ReadApiGateway.GetAsync<LeerlaufstromabgleichStatus, ErrorFailedDescription>(ConfigurationService.LeerlaufstromabgleichStatusUri);

            if (!apiResult.Succeeded)
            {
                throw new GatewayFailedException(apiResult.StatusCode, apiResult.FailureContent);
            }

            return apiResult.SuccessContent;
        }

        public async Task<LeerlaufstromabgleichReadResult> ReadResult()
        {
            var apiResult = await ReadApiGateway.GetAsync<LeerlaufstromabgleichReadResult, ErrorFailedDescription>(ConfigurationService.LeerlaufstromabgleichResultUri);

            if (!apiResult.Succeeded)
            {
                throw new GatewayFailedException(apiResult.StatusCode, apiResult.FailureContent);
            }

            return apiResult.SuccessContent;
        }

        public async Task WriteResult(LerrlaufstromabgleichWriteResult writeResult)
        {
            // Posts to the same address that ReadResult reads from. Only the three constants are
            // sent; ErrorGroup and ErrorNumber are not part of the request.
            var apiResult = await ReadWriteApiGateway.PostAsync<LerrlaufstromabgleichWriteResult, ErrorFailedDescription>(ConfigurationService.LeerlaufstromabgleichResultUri, writeResult);

            if (!apiResult.Succeeded)
            {
                throw new GatewayFailedException(apiResult.StatusCode, apiResult.FailureContent);
            }
        }
    }
}
