/*
 * Reads and clears the controller's system messages through the REST API. Each method takes its
 * address from the configuration service and sends a GET through the readable gateway or a DELETE
 * through the read-write gateway. It then returns the success content or throws a
 * GatewayFailedException with the response's status code and failure content. The service keeps no
 * state beyond the three dependencies stored by the constructor, so its methods can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemMessages.Rest
{
    /// <inheritdoc />
    /// <summary>
    /// Represents an implementation of a <see cref="SystemMessagesService" />.
    /// </summary>
    public sealed class SystemMessagesService : ISystemMessagesService
    {
        /// <summary>
        /// The configuration service instance.
        /// </summary>
        private readonly IConfigurationService ConfigurationService;

        /// <summary>
        /// The readable api gateway instance.
        /// </summary>
        private readonly IReadableApiGateway ReadableApiGateway;

        /// <summary>
        /// The writeable api gateway instance.
        /// </summary>
        private readonly IReadWriteApiGateway WriteApiGateway;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SystemMessagesService" /> class.
        /// </summary>
        /// <param name="readableGateway">The readable api gateway instance.</param>
        /// <param name="writeApiGateway">The writeable api gateway instance.</param>
        /// <param name="configurationService">The configuration service providing the base path.</param>
        public SystemMessagesService(
            IReadableApiGateway readableGateway,
            IReadWriteApiGateway writeApiGateway,
            IConfigurationService configurationService)
        {
            this.ReadableApiGateway = readableGateway;
            this.WriteApiGateway = writeApiGateway;
            this.ConfigurationService = configurationService;
        }

        /// <inheritdoc />
        public async Task<SystemMessagesModel> GetSystemMessages()
        {
            // The GET targets the collection address itself; the success content is read as a
            // single SystemMessagesModel, not as a list.
            var response =
                await this.ReadableApiGateway.GetAsync<SystemMessagesModel, ErrorFailedDescription>(this
                    .ConfigurationService.SystemMessagesUri);

            if (response.Succeeded)
            {
                return response.SuccessContent;
            }

            // Reached only when the gateway reports failure, so callers see either content or this
            // exception, never a null result standing for an error.
            throw new GatewayFailedException(response.StatusCode, response.FailureContent);
        }

        /// <inheritdoc />
        public async Task<SystemMessage> GetSystemMessage(int messageId)
        {
            // The address is built as text: the absolute form of SystemMessagesUri, a slash, then
            // the id in invariant culture. For example, id 42 gives
            // ".../systemoverview/systemmessages/42", and -5 gives ".../-5" whatever the current
            // culture.
            var response =
                await this.ReadableApiGateway.GetAsync<SystemMessage, ErrorFailedDescription>(
                    new Uri(
                        this.ConfigurationService.SystemMessagesUri + "/" +
                        messageId.ToString(CultureInfo.InvariantCulture)));

            if (response.Succeeded)
            {
                return response.SuccessContent;
            }

            throw new GatewayFailedException(response.StatusCode, response.FailureContent);
        }

        /// <inheritdoc />
        public async Task DeleteSystemMessages()
        {
            // The DELETE goes to the collection address with no id, so it targets every message
            // rather than one; the string success type is never read, only Succeeded matters.
            var response =
                await this.WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(this.ConfigurationService
                    .SystemMessagesUri);

            if (!response.Succeeded)
            {
                throw new GatewayFailedException(response.StatusCode, response.FailureContent);
            }
        }

        /// <inheritdoc />
        public async Task<List<PossibleSystemMessage>> GetAllPossibleSystemMessages(string twoLetterIsoCode)
        {
            // The language code is appended as given, without escaping. For example, "de" gives
            // ".../allpossiblesystemmessages/de", and a null code leaves only the trailing slash.
            var response =
                await this.ReadableApiGateway.GetAsync<
                    List<PossibleSystemMessage>, ErrorFailedDescription>(
                    new Uri(this.ConfigurationService.AllPossibleSystemMessages + "/" + twoLetterIsoCode));

            if (response.Succeeded)
            {
                return response.SuccessContent;
            }

            throw new GatewayFailedException(response.StatusCode, response.FailureContent);
        }
    }
}
