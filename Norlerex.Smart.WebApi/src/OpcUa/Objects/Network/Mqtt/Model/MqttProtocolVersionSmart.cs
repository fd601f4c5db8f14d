/*
 * The selectable MQTT protocol versions, named V310, V311 and V500.
 */
namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Mqtt.Model;

public enum MqttProtocolVersionSmart
{
    V310,
    V311,
    V500
}
