/*
 * Envelope for every WebSocket message: a type name plus free-form content.
 */
namespace Norlerex.Ablaufsteuerung.Services.Websocket
{
    public class DataHubPayload
    {
        public string MessageType { get; set; }

        public object Content { get; set; }
    }
}
