/*
 * Extends SequenceSetting with its row key and a copy method that SequenceSettingsController uses
 * to apply posted values.
 */
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using System.Text.Json.Serialization;

namespace Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage
{
    public class SequenceSettingsDb : SequenceSetting
    {
        [JsonIgnore]
        public int SequenceSettingsId { get; set; }

        /// <summary>
        /// Copies the five setting values onto this object and leaves SequenceSettingsId untouched,
        /// so the later update still targets the same row.
        /// </summary>
        public void MapProperties(SequenceSetting viewModel)
        {
            ActiveSequenceIdentifier = viewModel.ActiveSequenceIdentifier;
            OperatingMode = viewModel.OperatingMode;
            IsOperatorAllowedToChangeTheActiveSequenceIdentifier = viewModel.IsOperatorAllowedToChangeTheActiveSequenceIdentifier;
            IsPartSensorPresent = viewModel.IsPartSensorPresent;
            IsBarCodeScannerActive = viewModel.IsBarCodeScannerActive;
        }
    }
}
