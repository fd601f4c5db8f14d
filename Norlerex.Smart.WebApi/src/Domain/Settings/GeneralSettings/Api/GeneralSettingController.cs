/*
 * Serves the device's general settings over GET and POST. POST loads the stored settings object,
 * audits it against the posted model, copies the posted values onto it, saves it and switches the
 * translation language. Auditing has to run before MapProperties, because after mapping the stored
 * and posted values already match.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Services;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Api;

[ApiController]
[Route("/api/v1.0/settings/general")]
public sealed class GeneralSettingController : ControllerBase
{
   private readonly IGeneralSettingsServiceDb GeneralSettingsServiceDb;
   private readonly IApiAuditingService AuditingService;
   private readonly ITranslationService TranslationService;

   public GeneralSettingController(IGeneralSettingsServiceDb generalSettingsServiceDb,
      IApiAuditingService auditingService, ITranslationService translationService)
   {
      GeneralSettingsServiceDb = generalSettingsServiceDb;
      AuditingService = auditingService;
      TranslationService = translationService;
   }

   [HttpGet]
   public IActionResult Get()
   {
      // The storage service returns its cached instance after the first read, so repeated GETs do
      // not query the database again.
      var generalSetting = GeneralSettingsServiceDb.GetGeneralSetting();
      return Ok(generalSetting);
   }

   [HttpPost]
   public IActionResult Post(GeneralSetting viewModel)
   {
      var generalSettings = GeneralSettingsServiceDb.GetGeneralSetting();
      AuditingService.AuditChanges(generalSettings, viewModel);

      generalSettings.MapProperties(viewModel);

      GeneralSettingsServiceDb.SaveGeneralSetting(generalSettings);
      // Reads SystemLanguage from the saved object, which MapProperties has just copied from the
      // request.
      TranslationService.ChangeLanguage(generalSettings.SystemLanguage);
      return Ok();
   }
}
