/*
 * Relays an OPC UA client event to websocket clients through the hub. The posted Content string
 * must be valid JSON, and its root element is embedded as raw JSON inside a fixed envelope whose
 * MessageType is /events/OpcUaClientEventPublished.
 */
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.EventPublishingService.EventData;
using Norlerex.Smart.WebApi.EventHub.WebSockets;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Procedure.OpcUaClientEventPublishing.Api;

[ApiController]
public sealed class OpcUaClientEventPublisherWebsocket : ControllerBase
{
    private readonly IWebSocketHub WebSocketHub;

    public OpcUaClientEventPublisherWebsocket(IWebSocketHub webSocketHub)
    {
        WebSocketHub = webSocketHub;
    }

    [HttpPost]
    [Route("/api/v1.0/procedure/opcuaclient/opcuaeventpublishing")]
    public IActionResult OpcUaClientPublishEvent(OpcEventArgs eventArgs)
    {
        string content;
        try
        {
            // Parsing only validates the text, and malformed JSON returns 400 before anything is
            // broadcast.
            using var document = JsonDocument.Parse(eventArgs.Content);
            content = document.RootElement.GetRawText();
        }
        catch (JsonException)
        {
            return BadRequest();
        }

        // The envelope is built by string concatenation, so content must already be well-formed
        // JSON, which the parse above ensures.
        WebSocketHub.BroadcastWithoutSerialize("{\"MessageType\": \"/events/OpcUaClientEventPublished\", \"Content\":" + content + "}");
        return Ok();
    }
}
