/*
 * Carries a changed WebhookSettingDb to event subscribers, holding only the reference passed to
 * its constructor.
 */
namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Webhook.Storage.Events
{
    public sealed class WebhookSettingsChangedEvent
    {
        public WebhookSettingsChangedEvent(WebhookSettingDb changedItem)
        {
            ChangedItem = changedItem;
        }

        public WebhookSettingDb ChangedItem { get; }
    }
}
