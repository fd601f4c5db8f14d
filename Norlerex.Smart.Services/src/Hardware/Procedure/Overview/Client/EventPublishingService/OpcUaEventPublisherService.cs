/*
 * Posts an OpcEventArgs payload through the read-write gateway to a URI taken from the
 * configuration service. An unsuccessful result becomes a GatewayFailedException with the status
 * code and failure content. Nothing is retried or buffered.
 */
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.EventPublishingService.EventData;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.EventPublishingService;

/// <summary>
/// A service for sending event arguments to web-api to be published to all clients
/// subscribed to the corresponding web-socket topic.
/// </summary>
public class OpcUaEventPublisherService : IOpcUaEventPublisherService
{
    private readonly IReadWriteApiGateway WriteGateway;
    private readonly IConfigurationService ConfigurationService;

    public OpcUaEventPublisherService(IReadWriteApiGateway writeGateway, IConfigurationService configurationService) 
    {
        WriteGateway = writeGateway;
        ConfigurationService = configurationService;
    }

    public async Task SendEventArgsToWebApiForWebsocketUpdate(OpcEventArgs eventArgs) 
    {
        // The URI property is read on each call rather than stored when the service is built.
        var result = await WriteGateway.PostAsync<OpcEventArgs, ErrorFailedDescription>(ConfigurationService.OpcUaWebsocketEventPublishingUri, eventArgs);

        if (!result.Succeeded) 
        {
            // The exception is the caller's only failure signal; OpcUaSubscriptionHandler catches
            // it.
            throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
        }
    }
}
