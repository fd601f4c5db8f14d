/*
 * Loads and saves the webhook configuration at the configured webhook settings URI. Reads use the
 * read-only gateway and the save uses the read-write gateway. The same URI serves both directions.
 * Any unsuccessful response is raised as GatewayFailedException carrying the status code and the
 * error description, so callers never see a failed result directly.
 */
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook
{
    public sealed class WebhookSettingService : IWebhookSettingService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public WebhookSettingService(IReadableApiGateway readGateway,   IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }
        

        public async Task<WebhookSetting> GetWebhookSetting()
        {
            // The returned setting includes the nested secret and the event selection as delivered
            // in the response.
            var result = await ReadGateway.GetAsync<WebhookSetting, ErrorFailedDescription>(ConfigurationService.WebhookSettingsUri);
            if (result.Succeeded) 
                return result.SuccessContent;
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveWebhookSetting(WebhookSetting webhookSetting)
        {
            // The full WebhookSetting is posted, secret and event list included, exactly as the
            // caller set them.
            var result = await WriteGateway.PostAsync<WebhookSetting, ErrorFailedDescription>(ConfigurationService.WebhookSettingsUri, webhookSetting);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
