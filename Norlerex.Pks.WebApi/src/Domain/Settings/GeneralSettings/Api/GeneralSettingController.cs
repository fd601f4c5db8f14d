/*
 * Reads and saves the general settings over HTTP. POST loads the stored setting, audits the posted
 * values against it, copies them onto it with MapProperties, saves it, and switches the
 * translation service to the saved language.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage;
using Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Services;
using Norlerex.Core.Internationalisation.Language;

namespace Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Api
{
    [ApiController]
    [Route("/api/v1.0/settings/general")]
    public sealed class GeneralSettingController : ControllerBase
    {
        private readonly IGeneralSettingsServiceDb _generalSettingsServiceDb;
        private readonly IApiAuditingService _auditingService;
        private readonly ITranslationService _translationService;

        public GeneralSettingController(IGeneralSettingsServiceDb generalSettingsServiceDb, IApiAuditingService auditingService, ITranslationService translationService)
        {
            _generalSettingsServiceDb = generalSettingsServiceDb;
            _auditingService = auditingService;
            _translationService = translationService;
        }

        [HttpGet]
        public IActionResult Get()
        {
            var entity = _generalSettingsServiceDb.GetGeneralSetting();
            return Ok(entity);
        }


        [HttpPost]
        public IActionResult Post(GeneralSetting viewModel)
        {
            var currentValue = _generalSettingsServiceDb.GetGeneralSetting();
            // Auditing must run before MapProperties, because afterwards currentValue holds the
            // posted values and the old values are gone.
            _auditingService.AuditChanges(currentValue, viewModel);
            // With GeneralSettingsServiceDb, currentValue is the process-wide cached object, so
            // this line changes the cache before the save runs.
            currentValue.MapProperties(viewModel);
            _generalSettingsServiceDb.SaveGeneralSetting(currentValue);
            // The language switch reads currentValue after the save, so it follows the value just
            // stored.
            _translationService.ChangeLanguage(currentValue.SystemLanguage);
            return Ok();
        }
    }
}
