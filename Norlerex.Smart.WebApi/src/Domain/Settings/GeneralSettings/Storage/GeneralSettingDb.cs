/*
 * Database form of GeneralSetting, which adds a row key that JSON output omits.
 */
using System.Text.Json.Serialization;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;

namespace Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage;

public sealed class GeneralSettingDb : GeneralSetting
{
   [JsonIgnore]
   public int GeneralSettingId { get; set; }

   /// <summary>
   /// Copies only the three editable fields. GeneralSettingId is kept, so the later UPDATE still
   /// targets the loaded row.
   /// </summary>
   public void MapProperties(GeneralSetting viewModel)
   {
      DeviceName = viewModel.DeviceName;
      SystemLanguage = viewModel.SystemLanguage;
      LoggingSetting = viewModel.LoggingSetting;
   }
}
