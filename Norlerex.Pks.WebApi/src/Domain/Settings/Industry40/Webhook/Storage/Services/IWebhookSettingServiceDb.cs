/*
 * Declares get and save of a WebhookSettingDb object, without any key.
 */
namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Webhook.Storage.Services
{
    public interface IWebhookSettingServiceDb
    {
        WebhookSettingDb GetWebhookSetting();
        void SaveWebhookSetting(WebhookSettingDb webhookSettingDb);
    }
}
