/*
 * Lists the stored measurements and deletes them, both through the configured measurements URI.
 * Loading uses the read-only gateway and deleting uses the read-write gateway; these and the
 * configuration service are injected and are the only state. Each method throws a
 * GatewayFailedException when the gateway reports failure and lets exceptions from the gateway
 * call itself pass through.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Measurements.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using System;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Measurements
{
    public sealed class MeasurementService : IMeasurementService
    {
        private readonly IReadableApiGateway ReadableApiGateway;

        private readonly IReadWriteApiGateway WriteApiGateway;

        private readonly IConfigurationService ConfigurationService;

        public MeasurementService(IReadableApiGateway readableGateway, IReadWriteApiGateway writeApiGateway,
            IConfigurationService configurationService)
        {
            ReadableApiGateway = readableGateway;
            WriteApiGateway = writeApiGateway;
            ConfigurationService = configurationService;
        }

        public async Task<MeasurementItem> LoadMeasurements()
        {
            var result =
                await ReadableApiGateway.GetAsync<MeasurementItem, ErrorFailedDescription>(
                    ConfigurationService.MeasurementsUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Deletes through the same URI that LoadMeasurements reads from, using the DELETE verb.
        /// The success content typed as string is never read, only Succeeded.
        /// </summary>
        public async Task DeleteMeasurements()
        {
            var result =
                await WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(
                    ConfigurationService.MeasurementsUri);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }
    }
}
