/*
 * Pairs a message type string with untyped Content, which DeserializePayloadContent can turn into
 * a typed value.
 */
namespace Norlerex.Smart.Services.Websocket;

public class DataHubPayload
{
    public string MessageType { get; set; }
    public object Content { get; set; }
}
