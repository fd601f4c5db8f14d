/*
 * Loads and saves MQTT client settings as a partial view. Index and the failure paths all build
 * their model through GetMqttViewModel, which reads the stored settings and attaches the
 * connection-error-handling choices. Edit fills those choices on the posted model, checks
 * ModelState, converts the model to a setting and saves it. It replies with empty content on
 * success, or with the stored settings re-rendered otherwise.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Settings.Industry40.Mqtt
{
    public sealed class MqttController : SettingsBaseController
    {
        private readonly IMqttSettingService MqttSettingService;
        private readonly ITranslationService TranslationService;

        public MqttController(IMqttSettingService mqttSettingService, ITranslationService translationService)
        {
            MqttSettingService = mqttSettingService;
            TranslationService = translationService;
        }

        public async Task<IActionResult> Index()
        {
            try
            {
                var model = await GetMqttViewModel();
                return PartialView("Index", model);
            }
            catch (Exception e)
            {
                // No model is passed here, so the partial view receives a null model along with
                // the failure alert.
                return PartialView("Index").WithFailure(TranslationService, e);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(MqttViewModel model)
        {
            // This runs before the validity check, so the posted model always carries the
            // selectable values, whatever the outcome.
            FillSelectableItemLists(model);

            // An invalid post is answered with the settings as they are stored, not with the
            // values the user submitted.
            if (!ModelState.IsValid)
                return PartialView("Index", await GetMqttViewModel());

            try
            {
                var mqttSetting = model.ToMqttSetting();

                await MqttSettingService.SaveMqttSetting(mqttSetting);

                // An empty 200 response is the success reply. Both failure paths return the
                // rendered partial instead.
                return Content(string.Empty);
            }
            catch (Exception e)
            {
                return PartialView("Index", await GetMqttViewModel()).WithFailure(TranslationService, e);
            }
        }

        private static void FillSelectableItemLists(MqttViewModel model)
        {
            // A new provider is created on each call, and its All() result replaces whatever list
            // the model held before.
            model.SelectableConnectionErrorHandlingValues = new Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers.ConnectionErrorHandlingProvider().All();
        }

        private async Task<MqttViewModel> GetMqttViewModel()
        {
            var setting = await MqttSettingService.GetMqttClientSettings();

            var viewModel = new MqttViewModel(setting);

            FillSelectableItemLists(viewModel);

            return viewModel;
        }
    }
}
