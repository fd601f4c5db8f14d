/*
 * Carries the saved general setting row, which GeneralSettingsServiceDb publishes after each
 * SaveGeneralSetting database write.
 */
namespace Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Events
{
    public sealed class GeneralSettingsChangedEvent
    {
        public GeneralSettingDb ChangedItem { get; }

        public GeneralSettingsChangedEvent(GeneralSettingDb changedItem)
        {
            ChangedItem = changedItem;
        }
    }
}
