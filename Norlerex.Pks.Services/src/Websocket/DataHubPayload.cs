/*
 * Pairs a message type name with an untyped content object.
 */
namespace Norlerex.Pks.Services.Websocket
{
    public class DataHubPayload
    {
        public string MessageType { get; set; }
        public object Content { get; set; }
    }
}
