/*
 * Serves the webhook settings over HTTP. GET returns a model built from the stored entity. POST
 * audits the differences, copies the request onto the loaded entity and saves it through
 * IWebhookSettingServiceDb. Unlike the MQTT controller, it adds no device or connection data to
 * the response.
 */
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Webhook.Storage.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Webhook.Api
{
    [ApiController]
    [Route("/api/v1.0/settings/industry40/webhook")]
    public sealed class WebhookSettingController : ControllerBase
    {
        private readonly IWebhookSettingServiceDb WebhookSettingServiceDb;
        private readonly IApiAuditingService AuditingService;

        public WebhookSettingController(IWebhookSettingServiceDb webhookSettingsServiceDb, IApiAuditingService auditingService)
        {
            WebhookSettingServiceDb = webhookSettingsServiceDb;
            AuditingService = auditingService;
        }

        [HttpGet]
        public IActionResult Get()
        {
            var viewModel = WebhookSettingServiceDb.GetWebhookSetting().GetModelFromWebhookSettingDb();

            return Ok(viewModel);
        }

        [HttpPost]
        public IActionResult Post(WebhookSetting viewModel)
        {
            var dbItem = WebhookSettingServiceDb.GetWebhookSetting();
            // The old-value model is taken before MapProperties overwrites dbItem, so the audit
            // compares stored values with the request.
            AuditingService.AuditChanges(dbItem.GetModelFromWebhookSettingDb(), viewModel);
            dbItem.MapProperties(viewModel);
            // The entity saved here is the one GetWebhookSetting returned, now holding the
            // request's values.
            WebhookSettingServiceDb.SaveWebhookSetting(dbItem);
            return Ok();
        }
    }
}
