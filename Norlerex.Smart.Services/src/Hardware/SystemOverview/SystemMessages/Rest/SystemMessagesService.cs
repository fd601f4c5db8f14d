using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest
{
    /// <summary>
    /// A service to retrieve and delete system messages.
    /// </summary>
    public sealed class SystemMessagesService : ISystemMessagesService
    {
        /// <summary>
        /// Http client which provides access to the rest api.
        /// </summary>
        private readonly IReadableApiGateway ReadableApiGateway;
        /// <summary>
        /// The write gateway is used only for the delete call. All reads go through the readable
        /// gateway.
        /// </summary>
        private readonly IReadWriteApiGateway WriteApiGateway; 

        /// <summary>
        /// Configuration containing well-known-configuration keys (could be empty).
        /// </summary>
        private readonly IConfigurationService ConfigurationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemMessagesService" /> class.
        /// </summary>
        /// <param name="readableGateway">The readable gateway.</param>
        /// <param name="writeApiGateway">The gateway with write access.</param>
        /// <param name="configurationService">The configuration service. On high level to give description of needed configuration settings.</param>
        public SystemMessagesService(
            IReadableApiGateway readableGateway,
            IReadWriteApiGateway writeApiGateway,
            IConfigurationService configurationService)
        {
            // The dependencies are stored without null checks, so a null argument only shows up on
            // the first call.
            ReadableApiGateway = readableGateway;
            WriteApiGateway = writeApiGateway;
            ConfigurationService = configurationService;
        }

        /// <inheritdoc />
        public async Task<List<SystemMessage>> GetSystemMessages()
        {
            // Every call in this class follows the same pattern: return the success content,
            // otherwise throw with the status code and the server's error description.
            var result = await ReadableApiGateway.GetAsync<List<SystemMessage>, ErrorFailedDescription>(
            ConfigurationService.SystemMessagesUri);
            
            if (result.Succeeded) return result.SuccessContent;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
        
        /// <inheritdoc />
        public async Task<SystemMessage> GetSystemMessage(int messageId)
        {
            var result = await ReadableApiGateway.GetAsync<SystemMessage, ErrorFailedDescription>(
            new Uri(ConfigurationService.SystemMessagesUri +"/" + messageId.ToString(CultureInfo.InvariantCulture)));
            
            if (result.Succeeded) return result.SuccessContent;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);        }

        /// <inheritdoc />
        public async Task DeleteSystemMessages()
        {
          // The response body type is string only so the call can be typed. The content is never
          // read here.
          var result = await WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(
              ConfigurationService.SystemMessagesUri);

          if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);        }

        /// <inheritdoc />
        public async Task<List<PossibleSystemMessage>> GetAllPossibleSystemMessages(string twoLetterIsoCode)
        {
            // The language code is appended unchecked. A null code gives
            // ".../allpossiblesystemmessages/" with an empty last segment.
            var result = await ReadableApiGateway.GetAsync<List<PossibleSystemMessage>, ErrorFailedDescription>(
                new Uri(ConfigurationService.AllPossibleSystemMessages + "/" + twoLetterIsoCode));

            if (result.Succeeded) return result.SuccessContent;
            
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);        }
    }
}
