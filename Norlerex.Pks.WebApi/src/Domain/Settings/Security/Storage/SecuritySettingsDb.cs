/*
 * Adds a database row key and a field-by-field copy to SecuritySettings.
 */
using Norlerex.Pks.Services.Hardware.Settings.SecuritySettings.Model;
using System.Text.Json.Serialization;

namespace Norlerex.Pks.WebApi.Domain.Settings.Security.Storage
{
    public sealed class SecuritySettingsDb : SecuritySettings
    {
        /// <summary>
        /// JsonIgnore keeps the row key out of System.Text.Json output, such as the GET response.
        /// </summary>
        [JsonIgnore]
        public int SecuritySettingsId { get; set; }

        /// <summary>
        /// Copies the four setting values but not SecuritySettingsId, so the update still targets
        /// the same row.
        /// </summary>
        public void MapProperties(SecuritySettings viewModel)
        {
            HttpsCertificate = viewModel.HttpsCertificate;
            AllowHttpRequests = viewModel.AllowHttpRequests;
            AllowNetworkRequestsFromWan = viewModel.AllowNetworkRequestsFromWan;
            HttpsPassword = viewModel.HttpsPassword;
        }
    }
}
