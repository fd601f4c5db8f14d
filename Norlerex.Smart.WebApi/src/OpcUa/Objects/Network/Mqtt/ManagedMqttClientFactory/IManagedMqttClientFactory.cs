/*
 * Factory contract that creates MQTTnet managed MQTT clients.
 */
using MQTTnet.Extensions.ManagedClient;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Mqtt.ManagedMqttClientFactory;

public interface IManagedMqttClientFactory
{
    IManagedMqttClient CreateManagedMqttClient();
}
