/*
 * Builds a device's topic prefix from its settings and puts it before short topic names: area
 * 'plant1', device 'd7' and topic 'connect' give 'plant1/devices/d7/connect', or
 * 'devices/d7/connect' with no area.
 */
using System.Text;

using Norlerex.Domain.Mqtt.Client.Settings;

namespace Norlerex.Domain.Mqtt.Client
{
    public class DefaultUrlBuilder
    {
        public MqttClientSettings ClientSettings { get; }

        private string BaseUrlWithSlashAtEnd;
        
        public DefaultUrlBuilder(MqttClientSettings settings)
        {
            ClientSettings = settings;
            InitBaseUrl();
        }

        /// <summary>
        /// Rebuilt on every GenerateTopicWithArea call, so later edits to ClientSettings show up in
        /// the next topic; with DoNotUseCockpitTopicMessageFormat set, nothing is built and a topic
        /// with no earlier prefix passes through unchanged.
        /// </summary>
        private void InitBaseUrl()
        {
            if(ClientSettings.DoNotUseCockpitTopicMessageFormat)
                return;

            StringBuilder baseUrl = new StringBuilder();
            if (!string.IsNullOrEmpty(ClientSettings.CustomArea))
            {
                baseUrl.Append(ClientSettings.CustomArea);
                baseUrl.Append("/");
            }
            baseUrl.Append("devices");
            baseUrl.Append("/");
            baseUrl.Append(ClientSettings.DeviceId);
            baseUrl.Append("/");
            this.BaseUrlWithSlashAtEnd = baseUrl.ToString();
        }

        public string GenerateTopicWithArea(string topic)
        {
            this.InitBaseUrl();
            return BaseUrlWithSlashAtEnd + topic;
        }
    }
}
