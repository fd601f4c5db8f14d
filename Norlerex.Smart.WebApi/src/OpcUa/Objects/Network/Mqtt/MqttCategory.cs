/*
 * Keeps a registry of MQTT client objects keyed by integer id and presents it as the "Mqtt"
 * category under the "Network" parent. The constructor fills the registry with ten unparameterized
 * clients, ids 0 to 9, and each one gets its own managed client from the injected factory. The add
 * methods create further clients whose id comes from the current keys, and that value serves as
 * both the dictionary key and the client Id. Removal stops and disposes a client before dropping
 * its entry.
 */
using Norlerex.Smart.WebApi.Infrastructure.Utils;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.Mqtt.ManagedMqttClientFactory;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Mqtt
{
    public class MqttCategory : IOpcCategory
    {
        private readonly IManagedMqttClientFactory MqttFactory;
        /// <summary>
        /// The key always equals the stored client's Id, because every add path writes the entry
        /// under mqttClient.Id.
        /// </summary>
        public Dictionary<int, MqttClient> MqttClientDictionary;
        public string Identifier => "Mqtt";
        public string ParentIdentifier => "Network";
        public string NameLanguageIdentifier => "MQTT";
        public int SortPriority => 1;
        public string OptionalBadgeIconIdentifier => null;
        public string[] AdditionalSearchTokens => new string[] { };


        /// <summary>
        /// Returns a snapshot array of every stored client, started or not, so later adds or
        /// removals do not change an array already returned.
        /// </summary>
        public MqttClient[] ActiveClients => MqttClientDictionary.Values.ToArray();

        public MqttCategory(IManagedMqttClientFactory mqttFactory)
        {
            this.MqttFactory = mqttFactory;
            InitializeMqttClients();
        }

        public int AddClient(
            string brokerUrl,
            int brokerPort,
            string username,
            string password,
            bool acceptSelfSignedCertificates,
            bool enableSsl,
            int connectionTimeoutInMilliseconds)
        {

            // The id is taken from FirstAvailableInt over the existing keys before the client is
            // built, and the same value becomes the key on the next line.
            var mqttClient = new MqttClient(brokerUrl, brokerPort, username, password, acceptSelfSignedCertificates, enableSsl, connectionTimeoutInMilliseconds, MqttFactory.CreateManagedMqttClient(), MqttClientDictionary.Keys.FirstAvailableInt());

            MqttClientDictionary[mqttClient.Id] = mqttClient;

            return mqttClient.Id;
        }

        public int AddUnparameterizedClient()
        {
            var mqttClient = new MqttClient(MqttFactory.CreateManagedMqttClient(), MqttClientDictionary.Keys.FirstAvailableInt());

            MqttClientDictionary[mqttClient.Id] = mqttClient;

            return mqttClient.Id;
        }

        public async Task<int> RemoveClient(int id)
        {
            if (!MqttClientDictionary.ContainsKey(id))
            {
                // A missing id throws here before anything is stopped, so no client is touched.
                throw new NullReferenceException($"MqttClient with Id '{id}' not found.");
            }

            // Stop is awaited before Dispose, and the entry is removed last, so a throw from Stop
            // leaves the client still registered.
            await MqttClientDictionary[id].Stop();
            MqttClientDictionary[id].Dispose();

            MqttClientDictionary.Remove(id);
            return id;
        }

        public async Task RemoveAll()
        {
            foreach (var mqttClient in MqttClientDictionary)
            {
                // Only started clients are stopped, but every client is disposed, and the
                // dictionary is cleared after the loop because changing it during enumeration
                // would throw.
                if (mqttClient.Value.IsStarted) await mqttClient.Value.Stop();
                mqttClient.Value.Dispose();
            }

            MqttClientDictionary.Clear();
        }

        private void InitializeMqttClients()
        {
            MqttClientDictionary = new();

            // Runs once from the constructor, so a fresh category always holds ids 0 to 9.
            for (int i = 0; i < 10; i++)
            {
                MqttClientDictionary[i] = new MqttClient(MqttFactory.CreateManagedMqttClient(), i);
            }
        }
    }
}
