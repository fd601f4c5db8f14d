/*
 * Holds one webhook settings row as flat columns and converts it to and from the WebhookSetting
 * model. In the model the credentials sit in a nested secret object and the event selection is a
 * list. Here that list is stored as JSON text: MapProperties serializes it and
 * GetModelFromWebhookSettingDb parses it back.
 */
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Webhook.Storage
{
    public sealed class WebhookSettingDb
    {
        /// <summary>
        /// This id is left out when the object is serialized to JSON, and MapProperties never sets
        /// it, so an update keeps whatever id the object already had.
        /// </summary>
        [JsonIgnore]
        public int WebhookSettingsId { get; set; }
        public bool IsActive { get; set; }
        public string PayloadUrl { get; set; }
        public bool TrustSelfSignedCertificates { get; set; }
        public string SecretUsername { get; set; }
        public string SecretPassword { get; set; }
        public string SecretApiToken { get; set; }

        public string SelectionOfEvents { get; set; }

        /// <summary>
        /// viewModel.Secret must not be null, because its three members are read directly.
        /// </summary>
        public void MapProperties(WebhookSetting viewModel)
        {
            IsActive = viewModel.IsActive;
            PayloadUrl = viewModel.PayloadUrl;
            TrustSelfSignedCertificates = viewModel.TrustSelfSignedCertificates;
            SecretUsername = viewModel.Secret.Username;
            SecretPassword = viewModel.Secret.Password;
            SecretApiToken = viewModel.Secret.ApiToken;
            // A null list becomes the text "null", which is not empty, so it is parsed below and
            // comes back as a null list.
            SelectionOfEvents = JsonSerializer.Serialize(viewModel.SelectionOfEvents);
        }

        public WebhookSetting GetModelFromWebhookSettingDb()
        {
            var result = new WebhookSetting()
            {
                IsActive = IsActive,
                PayloadUrl = PayloadUrl,
                TrustSelfSignedCertificates = TrustSelfSignedCertificates,
                Secret = new WebhooksSecret()
                {
                    Username = SecretUsername,
                    Password = SecretPassword, ApiToken = SecretApiToken
                }
            };
            // Null or empty text skips parsing and leaves the model's own SelectionOfEvents value
            // as it is.
            if(!string.IsNullOrEmpty(SelectionOfEvents)) result.SelectionOfEvents = JsonSerializer.Deserialize<List<EventsForWebhooks>>(SelectionOfEvents);
            return result;
        }

        /// <summary>
        /// Joins every column as "name: value;" with no space between pairs, for example
        /// "WebhookSettingsId: 3;IsActive: True;…".
        /// </summary>
        public override string ToString()
        {
            return $"WebhookSettingsId: {WebhookSettingsId};"
                   + $"IsActive: {IsActive};"
                   + $"PayloadUrl: {PayloadUrl};"
                   + $"TrustSelfSignedCertificates: {TrustSelfSignedCertificates};"
                   + $"SecretUsername: {SecretUsername};"
                   + $"SecretPassword: {SecretPassword};"
                   + $"SecretApiToken: {SecretApiToken};"
                   + $"SelectionOfEvents: {SelectionOfEvents};";
        }
    }
}
