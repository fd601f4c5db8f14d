/*
 * Database form of the general settings: it adds a row id hidden from JSON, and MapProperties
 * copies DeviceName and SystemLanguage from an incoming model.
 */
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;
using System.Text.Json.Serialization;

namespace Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage
{
    public sealed class GeneralSettingDb : GeneralSetting
    {
        [JsonIgnore]
        public int GeneralSettingId { get; set; }

        /// <summary>
        /// Leaves GeneralSettingId untouched, so the entity still points at the same row after
        /// mapping.
        /// </summary>
        public void MapProperties(GeneralSetting viewModel)
        {
            DeviceName = viewModel.DeviceName;
            SystemLanguage = viewModel.SystemLanguage;
        }
    }
}
