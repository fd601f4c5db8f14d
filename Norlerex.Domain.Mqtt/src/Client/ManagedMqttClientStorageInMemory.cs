/*
 * Keeps the managed client's queued messages in memory by holding the list it last saved and
 * returning that list on load, so nothing outlives the process.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using MQTTnet.Extensions.ManagedClient;

namespace Norlerex.Domain.Mqtt.Client
{
    public class ManagedMqttClientStorageInMemory : IManagedMqttClientStorage
    {
        public Task SaveQueuedMessagesAsync(IList<ManagedMqttApplicationMessage> messages)
        {
            Messages = messages;
            return Task.CompletedTask;
        }

        public Task<IList<ManagedMqttApplicationMessage>> LoadQueuedMessagesAsync()
        {
            return Task.FromResult(Messages);
        }

        /// <summary>
        /// Starts empty, so a first load returns an empty list rather than null.
        /// </summary>
        public IList<ManagedMqttApplicationMessage> Messages { get; private set; } = new List<ManagedMqttApplicationMessage>();
    }
}
