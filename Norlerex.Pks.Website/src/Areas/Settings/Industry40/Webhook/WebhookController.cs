/*
 * Shows and saves webhook settings as a partial view. Index first has the IP in the public API
 * Swagger file replaced, then loads the stored webhook setting through GetWebhookViewModel. Edit
 * checks ModelState and converts the posted model with ToWebhookSetting, which rebuilds the event
 * list from the checkbox dictionary. It then saves the result and replies with empty content. When
 * validation or saving fails, the stored setting is re-rendered.
 */
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model;
using Norlerex.Pks.Website.Areas.Settings.Industry40.Infrastructure;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Norlerex.Core.Internationalisation.Language;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using System.Threading.Tasks;
using System;

namespace Norlerex.Pks.Website.Areas.Settings.Industry40.Webhook
{
    public class WebhookController : SettingsBaseController
    {
        private readonly SwaggerIpReplacer SwaggerIpReplacer;
        private readonly IWebhookSettingService WebhookSettingService;
        private readonly ITranslationService TranslationService;

        public WebhookController(SwaggerIpReplacer swaggerIpReplacer, IWebhookSettingService webhookSettingService, ITranslationService translationService)
        {
            SwaggerIpReplacer = swaggerIpReplacer;
            WebhookSettingService = webhookSettingService;
            TranslationService = translationService;
        }

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            try
            {
                // Unlike in the REST and web controllers, a failure here is not ignored: it skips
                // loading the model and leads to the error branch.
                SwaggerIpReplacer.ReplaceDummyIpWithRealIp("Swagger/PublicApi.yaml");
                var model = await GetWebhookViewModel();
                return PartialView("Index", model);
            }
            catch (Exception e)
            {
                // The partial view is rendered without a model in this branch, with only the
                // translated failure alert.
                return PartialView("Index").WithFailure(TranslationService, e);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(WebhookViewModel model)
        {
            if (!ModelState.IsValid)
            {
                // The stored setting is shown again, so the submitted values and the user's event
                // choices are not echoed back.
                return PartialView("Index", await GetWebhookViewModel());
            }

            try
            {
                WebhookSetting webhookSetting = model.ToWebhookSetting();
                await WebhookSettingService.SaveWebhookSetting(webhookSetting);
                // An empty 200 response signals success. Every other path returns the rendered
                // partial.
                return Content(string.Empty);
            }
            catch (Exception e)
            {
                return PartialView("Index", await GetWebhookViewModel()).WithFailure(TranslationService, e);
            }
        }

        public async Task<WebhookViewModel> GetWebhookViewModel()
        {
            // Each call reads the setting afresh from the service, so the error paths show
            // whatever is currently saved.
            WebhookSetting setting = await WebhookSettingService.GetWebhookSetting();
            return new WebhookViewModel(setting);
        }
    }
}
