/*
 * Serves the fieldbus settings page. Index reads the stored setting through the setting service,
 * copies it into a fresh view model and renders it, optionally with a translated alert supplied by
 * the caller. Edit converts the posted model back to a setting and saves it. On success it
 * redirects to Index; on failure it re-renders the form with the error. Every path that renders a
 * model fills its selection lists first, so the view always has its choices.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Pks.Website.Infrastructure.Menu;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Settings.Fieldbus
{
    public sealed class FieldbusController : SettingsBaseController
    {
        private readonly IFieldbusSettingService FieldbusSettingService;
        private readonly ITranslationService TranslationService;

        public FieldbusController(ITranslationService translationService,
            IFieldbusSettingService fieldbusSettingService)
        {
            TranslationService = translationService;
            FieldbusSettingService = fieldbusSettingService;
        }

        /// <summary>
        /// message is a translation key and is shown only when alertType is Error or Success; any
        /// other alert type renders the page without an alert.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> Index(string message, AlertType alertType)
        {
            try
            {
                var fieldbusSettingViewModel = await ReadFieldbusSettings();

                FillSelectableItemLists(fieldbusSettingViewModel);

                if (alertType == AlertType.Error)
                    return View("Index", fieldbusSettingViewModel).WithFailure(TranslationService.Translate(message));

                if (alertType == AlertType.Success)
                    return View("Index", fieldbusSettingViewModel).WithSuccess(TranslationService.Translate(message));

                return View("Index", fieldbusSettingViewModel);
            }
            catch (GatewayFailedException e)
            {
                // A NotFound from the gateway means no setting is stored yet, so an empty form is
                // shown without an alert. Any other status is rethrown and leaves the action,
                // because the general catch below does not handle exceptions thrown from a sibling
                // catch clause.
                if (e.StatusCode == HttpStatusCode.NotFound)
                {
                    var fieldbusSettingDto = GetEmptyModel();
                    return View("Index", fieldbusSettingDto);
                }

                throw;
            }
            catch (Exception e)
            {
                // Any other failure still renders a usable empty form, with the exception attached
                // as a failure alert.
                var fieldbusSettingDto = GetEmptyModel();
                return View("Index", fieldbusSettingDto).WithFailure(TranslationService, e);
            }
        }

        private static FieldbusSettingViewModel GetEmptyModel()
        {
            var fieldbusSettingDto = new FieldbusSettingViewModel();
            FillSelectableItemLists(fieldbusSettingDto);
            return fieldbusSettingDto;
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(FieldbusSettingViewModel model)
        {
            // Filled before validation so that the invalid-model branch just below re-renders with
            // its selection lists.
            FillSelectableItemLists(model);

            if (!ModelState.IsValid)
            {
                return View("Index", model);
            }

            try
            {
                var fieldbusSetting = model.ToFieldbusSetting();

                await FieldbusSettingService.SaveFieldbusSetting(fieldbusSetting);
                // On success the browser goes back to Index, which reloads the saved setting from
                // the service rather than reusing the posted model.
                return RedirectToAction("Index").WithSuccess(TranslationService.Translate("FieldbusSettingSuccessfullyEdited"));
            }
            catch (Exception e)
            {
                return View("Index", model).WithFailure(TranslationService, e);
            }
        }   

        private async Task<FieldbusSettingViewModel> ReadFieldbusSettings()
        {
            var saved = await FieldbusSettingService.GetFieldbusSetting();
            var model = new FieldbusSettingViewModel();
            model.AssignFrom(saved);
            return model;
        }

        private static void FillSelectableItemLists(FieldbusSettingViewModel model)
        {
            model.FillSelectables();
        }
    }
}
