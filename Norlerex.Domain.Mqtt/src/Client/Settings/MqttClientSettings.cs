/*
 * Holds the broker address, port, topic area, device id and TLS choices read by DefaultUrlBuilder
 * and DefaultMqttClient. The constructors differ only in how many values they take; omitted flags
 * default to false and an omitted port stays 0, which DefaultMqttClient turns into 8883. Every
 * property is settable, and ProcessMessageServiceForServer rewrites CustomArea and DeviceId on one
 * shared instance before each topic it builds.
 */
using System;

namespace Norlerex.Domain.Mqtt.Client.Settings
{
    public class MqttClientSettings
    {
        public Uri BrokerUrl { get; set; }
        public int BrokerPort { get; set; }
        public string CustomArea { get; set; }
        public string DeviceId { get; set; }
        /// <summary>
        /// When false, DefaultMqttClient connects without TLS and ignores
        /// AcceptSelfSignedCertificates.
        /// </summary>
        public bool TslEnabled { get; set; }
        /// <summary>
        /// Set only through the property, never by a constructor; when true, DefaultUrlBuilder adds
        /// no area or device prefix to topics.
        /// </summary>
        public bool DoNotUseCockpitTopicMessageFormat { get; set; }
        public bool AcceptSelfSignedCertificates { get; set; }

        public MqttClientSettings(Uri brokerUrl, string customArea, string deviceId)
        {
            BrokerUrl = brokerUrl;
            CustomArea = customArea;
            DeviceId = deviceId;
            TslEnabled = false;
            AcceptSelfSignedCertificates = false;
        }

        public MqttClientSettings(Uri brokerUrl, string customArea, string deviceId, bool tslEnabled)
        {
            BrokerUrl = brokerUrl;
            CustomArea = customArea;
            DeviceId = deviceId;
            TslEnabled = tslEnabled;
            AcceptSelfSignedCertificates = false;
        }

        public MqttClientSettings(Uri brokerUrl, string customArea, string deviceId, bool tslEnabled, bool acceptSelfSignedCertificates)
        {
            BrokerUrl = brokerUrl;
            CustomArea = customArea;
            DeviceId = deviceId;
            TslEnabled = tslEnabled;
            AcceptSelfSignedCertificates = acceptSelfSignedCertificates;
        }

        public MqttClientSettings(Uri brokerUrl, string customArea, string deviceId, bool tslEnabled, bool acceptSelfSignedCertificates, int brokerPort)
        {
            BrokerUrl = brokerUrl;
            BrokerPort = brokerPort;
            CustomArea = customArea;
            DeviceId = deviceId;
            TslEnabled = tslEnabled;
            AcceptSelfSignedCertificates = acceptSelfSignedCertificates;
        }

        /// <summary>
        /// Lists every setting on one line; credentials live in DefaultMqttClientCredentials and
        /// never appear here.
        /// </summary>
        public override string ToString()
        {
            return $"BrokerUrl: {BrokerUrl}; BrokerPort: {BrokerPort}; CustomArea: {CustomArea}; DeviceId: {DeviceId}; "
                    + $"TslEnabled: {TslEnabled}; DoNotUseCockpitTopicMessageFormat: {DoNotUseCockpitTopicMessageFormat}; "
                    + $"AcceptSelfSignedCertificates: {AcceptSelfSignedCertificates};";
        }
    }
}
