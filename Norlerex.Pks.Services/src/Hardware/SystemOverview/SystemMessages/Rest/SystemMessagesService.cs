/*
 * Reads logged system messages as a list or one by id, deletes them in one call, and fetches the
 * catalogue of possible messages for a language code. All addresses derive from the configured
 * system overview paths; reads use the read gateway and the delete uses the read-write gateway. A
 * successful reply yields its content, and any other reply throws GatewayFailedException with the
 * status code and error body.
 */
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest
{
    public sealed class SystemMessagesService : ISystemMessagesService
    {
        private readonly IReadableApiGateway ReadableApiGateway;
        private readonly IReadWriteApiGateway WriteApiGateway;
        private readonly IConfigurationService ConfigurationService;

        public SystemMessagesService(IReadableApiGateway readableGateway, IReadWriteApiGateway writeApiGateway, IConfigurationService configurationService)
        {
            ReadableApiGateway = readableGateway;
            WriteApiGateway = writeApiGateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// The fully qualified return type names the same SystemMessage model that GetSystemMessage
        /// uses.
        /// </summary>
        public async Task<List<global::Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model.SystemMessage>> GetSystemMessages()
        {
            var result = await ReadableApiGateway.GetAsync<List<global::Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model.SystemMessage>, ErrorFailedDescription>(ConfigurationService.SystemMessagesUri);

            if (result.Succeeded) return result.SuccessContent;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task<SystemMessage> GetSystemMessage(int messageId)
        {
            // The id is formatted with the invariant culture and appended to the collection
            // address, so 42 gives ".../systemoverview/systemmessages/42".
            var result = await ReadableApiGateway.GetAsync<SystemMessage, ErrorFailedDescription>(new System.Uri(ConfigurationService.SystemMessagesUri + "/" + messageId.ToString(CultureInfo.InvariantCulture)));

            if (result.Succeeded) return result.SuccessContent;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task DeleteSystemMessages()
        {
            // The DELETE is sent to the same collection address that GetSystemMessages reads, with
            // no id appended.
            var result = await WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(ConfigurationService.SystemMessagesUri);

            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task<List<PossibleSystemMessage>> GetAllPossibleSystemMessages(string twoLetterIsoCode)
        {
            // The code is appended without escaping or validation, so "en" gives
            // ".../allpossiblesystemmessages/en".
            var result = await ReadableApiGateway.GetAsync<List<PossibleSystemMessage>, ErrorFailedDescription>(new System.Uri(ConfigurationService.AllPossibleSystemMessages + "/" + twoLetterIsoCode));

            if (result.Succeeded) return result.SuccessContent;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
