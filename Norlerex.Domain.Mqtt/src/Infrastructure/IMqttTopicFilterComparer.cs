namespace Norlerex.Domain.Mqtt.Infrastructure
{
    /// <summary>
    /// Matches an MQTT topic against a subscription filter.
    /// </summary>
    public interface IMqttTopicFilterComparer
    {
        /// <summary>
        /// topic, filter sequence cannot be changed, due to how List use is made
        /// </summary>
        bool IsMatch(string topic, string filter);
    }
}
