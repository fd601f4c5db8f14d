/*
 * Declares reading and saving one WebhookSetting asynchronously, and the save returns no value.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model;

namespace Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook
{
    public interface IWebhookSettingService
    {
        Task<WebhookSetting> GetWebhookSetting();
        Task SaveWebhookSetting(WebhookSetting webhookSetting);
    }
}
