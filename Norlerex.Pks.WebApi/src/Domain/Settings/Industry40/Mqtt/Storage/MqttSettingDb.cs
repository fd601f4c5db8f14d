/*
 * Flat entity for the stored MQTT connection settings, with conversion in both directions to the
 * MqttSetting model used by the API. MapProperties copies model values in and keeps the row id.
 * GetModelFromMqttSettingDb builds a new model from the entity. ToString writes out every field.
 */
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model;
using System.Text.Json.Serialization;

namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage
{
    public sealed class MqttSettingDb
    {
        /// <summary>
        /// Row key used by SaveMqttSetting's WHERE clause. JsonIgnore leaves it out of JSON output
        /// for this entity, and MapProperties never changes it.
        /// </summary>
        [JsonIgnore]
        public int MqttSettingsId { get; set; }

        public bool IsEnabled { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string BrokerUrl { get; set; }
        public int BrokerPort { get; set; }
        public string CockpitCustomerArea { get; set; }
        public bool EnableSsl { get; set; }
        public bool AcceptSelfSignedCertificates { get; set; }
        public ConnectionErrorHandling ConnectionErrorHandling { get; set; }

        /// <summary>
        /// Copies each value exactly as sent, with no merge: a null or empty field in the model
        /// replaces the stored value.
        /// </summary>
        public void MapProperties(MqttSetting viewModel)
        {
            IsEnabled = viewModel.IsEnabled;
            Username = viewModel.Username;
            Password = viewModel.Password;
            BrokerUrl = viewModel.BrokerUrl;
            BrokerPort = viewModel.BrokerPort;
            CockpitCustomerArea = viewModel.CockpitCustomerArea;
            EnableSsl = viewModel.EnableSsl;
            AcceptSelfSignedCertificates = viewModel.AcceptSelfSignedCertificates;
            ConnectionErrorHandling = viewModel.ConnectionErrorHandling;
        }

        /// <summary>
        /// Returns a new model on each call, so callers can change it without touching the entity.
        /// MqttStateInfo starts as an empty instance, and SerialNumberOfDevice is not set here.
        /// </summary>
        public MqttSetting GetModelFromMqttSettingDb()
        {
            return new MqttSetting()
            {
                IsEnabled = IsEnabled,
                Username = Username,
                Password = Password,
                BrokerUrl = BrokerUrl,
                BrokerPort = BrokerPort,
                CockpitCustomerArea = CockpitCustomerArea,
                EnableSsl = EnableSsl,
                AcceptSelfSignedCertificates = AcceptSelfSignedCertificates,
                ConnectionErrorHandling = ConnectionErrorHandling,
                MqttStateInfo = new MqttStateInfo()
            };
        }

        /// <summary>
        /// Lists the id and the nine setting values as "Name: value" pairs separated by "; ", with
        /// no separator after the last pair.
        /// </summary>
        public override string ToString()
        {
            return $"MqttSettingsId: {MqttSettingsId}; " +
                   $"IsEnabled: {IsEnabled}; " +
                   $"Username: {Username}; " +
                   $"Password: {Password}; " +
                   $"BrokerUrl: {BrokerUrl}; " +
                   $"BrokerPort: {BrokerPort}; " +
                   $"CockpitCustomerArea: {CockpitCustomerArea}; " +
                   $"EnableSsl: {EnableSsl}; " +
                   $"AcceptSelfSignedCertificates: {AcceptSelfSignedCertificates}; " +
                   $"ConnectionErrorHandling: {ConnectionErrorHandling}";
               
        }
    }
}
