/*
 * Creates managed MQTT clients by delegating to an injected MQTTnet factory, so callers can
 * request a new IManagedMqttClient without depending on the concrete factory.
 */
using MQTTnet;
using MQTTnet.Extensions.ManagedClient;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Mqtt.ManagedMqttClientFactory;

public class ManagedMqttClientFactory : IManagedMqttClientFactory
{
    private readonly IMqttFactory Factory;

    public ManagedMqttClientFactory(IMqttFactory factory)
    {
        Factory = factory;
    }

    public ManagedMqttClientFactory()
    {
        // For OPC-Node-Hand-Creation
    }

    public IManagedMqttClient CreateManagedMqttClient()
    {
        return Factory.CreateManagedMqttClient();
    }
}
