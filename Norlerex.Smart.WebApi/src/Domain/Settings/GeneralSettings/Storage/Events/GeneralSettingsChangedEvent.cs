/*
 * Event published after general settings are saved, carrying the saved GeneralSettingDb instance.
 */
namespace Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Events;

public sealed class GeneralSettingsChangedEvent
{
    public GeneralSettingsChangedEvent(GeneralSettingDb changedItem)
    {
        ChangedItem = changedItem;
    }

    public GeneralSettingDb ChangedItem { get; }
}
