/*
 * Shows and saves the system date and time. Index reads the current setting into a
 * DateTimeViewModel for the full page. Edit receives the posted form (anti-forgery checked), turns
 * it back into a setting, saves it and returns only the _Edit partial with a success or failure
 * alert.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.Settings.DateTime
{
    public sealed class DateTimeController : SettingsBaseController
    {
        private readonly ITranslationService TranslationService;
        private readonly IDateTimeSettingsService DateTimeSettingsService;

        public DateTimeController(
            ITranslationService translationService,
            IDateTimeSettingsService dateTimeSettingsService)
        {
            TranslationService = translationService;
            DateTimeSettingsService = dateTimeSettingsService;
        }

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            try
            {
                var currentDateTime = await DateTimeSettingsService.GetDateTimeSetting();
                var model = new DateTimeViewModel(currentDateTime);
                return View("Index", model);
            }
            catch (System.Exception e)
            {
                // On failure the page is rendered with no model at all, only the translated error
                // alert.
                return View("Index").WithFailure(TranslationService, e);
            }
        }

        [HttpPost, ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(DateTimeViewModel model)
        {
            // Invalid input returns the partial with the posted values and their validation
            // messages, without calling the service.
            if (!ModelState.IsValid)
                return PartialView("_Edit", model);

            try
            {
                var dateTimeSetting = model.ToDateTimeSetting();
                await DateTimeSettingsService.SaveDateTimeSetting(dateTimeSetting);
                return PartialView("_Edit", model).WithSuccessForPartialView(TranslationService.Translate("DateTimeSuccessfullySaved"));
            }
            catch (System.Exception e)
            {
                // The failure partial gets no model, so the posted values are not sent back with
                // it.
                return PartialView("_Edit").WithFailureForPartialView(TranslationService, e);
            }
        }
    }
}
