/*
 * Puts MQTTnet's static topic filter matching behind IMqttTopicFilterComparer, so callers can
 * depend on the interface.
 */
using MQTTnet.Server.Internal;

namespace Norlerex.Domain.Mqtt.Infrastructure
{
    public class MqttTopicFilterComparerAdapter : IMqttTopicFilterComparer
    {
        public bool IsMatch(string topic, string filter)
        {
            return MqttTopicFilterComparer.IsMatch(topic, filter);
        }
    }
}
