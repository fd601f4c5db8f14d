/*
 * Reads and writes the software update record at one configured address, and turns every
 * unsuccessful gateway reply into an exception instead of returning it.
 */
using Norlerex.Pks.Services.Hardware.Settings.Update.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Settings.Update
{
    public class SoftwareUpdateService : ISoftwareUpdateService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public SoftwareUpdateService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// Fetches the current record. A successful reply yields its content; any other reply
        /// raises GatewayFailedException with the status code and error body.
        /// </summary>
        public async Task<SoftwareUpdate> GetSoftwareUpdate()
        {
            var result = await ReadGateway.GetAsync<SoftwareUpdate, ErrorFailedDescription>(ConfigurationService.SoftwareUpdateUri);

            if (result.Succeeded) return result.SuccessContent;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Posts the given object to the same address that GetSoftwareUpdate reads from.
        /// </summary>
        public async Task SaveSoftwareUpdate(SoftwareUpdate networkSetting)
        {
            var result = await WriteGateway.PostAsync<SoftwareUpdate, ErrorFailedDescription>(ConfigurationService.SoftwareUpdateUri, networkSetting);

            // This check runs before Succeeded, so a 204 No Content reply always ends in
            // FileLoadException, whatever Succeeded reports; other failures fall through to the
            // next check.
            if (result.StatusCode.Equals(HttpStatusCode.NoContent)) throw new FileLoadException();
            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
