/*
 * Serves the single AST link setting over HTTP. GET returns the stored setting. POST compares the
 * stored and submitted values for the audit, copies the submitted values onto the stored object
 * and saves it through the storage service.
 */
using Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Pks.WebApi.Domain.Settings.Ast.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Settings.Ast.Api
{
    [ApiController]
    [Route("/api/v1.0/settings/astlink")]
    public sealed class AstSettingController : ControllerBase
    {
        private readonly IAstSettingServiceDb AstSettingsService;
        private readonly IApiAuditingService AuditingService;

        public AstSettingController(IAstSettingServiceDb astSettingsService, IApiAuditingService auditingService)
        {
            AstSettingsService = astSettingsService;
            AuditingService = auditingService;
        }

        [HttpGet]
        public IActionResult Get()
        {
            var setting = AstSettingsService.Get();
            return Ok(setting);
        }
        
        [HttpPost]
        public IActionResult Post(AstSetting viewModel)
        {
            // If no row has been stored yet, a new setting is created from the request.
            var model = AstSettingsService.Get() ?? new AstSettingDb();
            // Auditing must run before MapProperties, because afterwards the stored model already
            // equals the request and no difference would be found.
            AuditingService.AuditChanges<AstSetting>(model, viewModel);
            model.MapProperties(viewModel);
            AstSettingsService.Save(model);

            return Ok();
        }
    }
}
