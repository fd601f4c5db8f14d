/*
 * Loads the collection of manuals and their available languages from the configured manuals URI
 * through the read-only gateway. An unsuccessful result is turned into a GatewayFailedException;
 * on success the deserialized collection is returned as it is.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Manuals.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using System;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Manuals
{
    public sealed class ManualsService : IManualsService
    {
        private readonly IReadableApiGateway ReadableApiGateway;

        private readonly IConfigurationService ConfigurationService;

        public ManualsService(IReadableApiGateway readableApiGateway, IConfigurationService configurationService)
        {
            ReadableApiGateway = readableApiGateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// Loads the available documents.
        /// </summary>
        /// <returns>The documents and available document languages.</returns>
        /// <exception cref="GatewayFailedException">The gateway returned an error or couldn't connect to the assembly station.</exception>
        public async Task<ManualCollection> LoadManuals()
        {
            // There is no try block here, so exceptions raised by GetAsync itself reach the caller
            // unchanged instead of being wrapped.
            var result =
                await ReadableApiGateway.GetAsync<ManualCollection, ErrorFailedDescription>(ConfigurationService
                    .ManualsUri);

            // The status code and failure content from the result are both passed on, so the
            // caller can report the gateway's error description.
            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }

            return result.SuccessContent;
        }
    }
}
