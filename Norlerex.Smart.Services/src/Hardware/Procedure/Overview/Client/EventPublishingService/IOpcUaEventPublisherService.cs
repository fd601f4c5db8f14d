/*
 * Contract with one asynchronous call that accepts an OpcEventArgs object and sends it on for
 * websocket updates.
 */
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.EventPublishingService.EventData;
using System.Threading.Tasks;

namespace Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.EventPublishingService;

public interface IOpcUaEventPublisherService
{
    Task SendEventArgsToWebApiForWebsocketUpdate(OpcEventArgs eventArgs);
}
