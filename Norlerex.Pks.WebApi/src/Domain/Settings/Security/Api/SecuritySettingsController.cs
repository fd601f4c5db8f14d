/*
 * Exposes the security settings over HTTP. GET returns the object held by
 * ISecuritySettingsServiceDb. POST audits the incoming values against that object, copies them
 * onto it with MapProperties and saves it.
 */
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Pks.WebApi.Domain.Settings.Security.Storage;
using Microsoft.AspNetCore.Mvc;
namespace Norlerex.Pks.WebApi.Domain.Settings.Security.Api
{
    [ApiController]
    [Route("/api/v1.0/settings/security")]
    public sealed class SecuritySettingsController : ControllerBase
    {
        private readonly ISecuritySettingsServiceDb SecuritySettingsService;
        private readonly IApiAuditingService AuditingService;

        public SecuritySettingsController(ISecuritySettingsServiceDb securitySettingsService, IApiAuditingService auditingService)
        {
            SecuritySettingsService = securitySettingsService;
            AuditingService = auditingService;
        }

        [HttpGet]
        public IActionResult Get()
        {
            var securitySettings = SecuritySettingsService.Get();
            return Ok(securitySettings);
        }

        [HttpPost]
        public IActionResult Post(Services.Hardware.Settings.SecuritySettings.Model.SecuritySettings viewModel)
        {
            // The stored item is fetched first so that AuditChanges compares the old and new
            // values before MapProperties overwrites the old ones; swapping those two steps would
            // leave nothing to compare.
            var item = SecuritySettingsService.Get();

            AuditingService.AuditChanges(item, viewModel);

            item.MapProperties(viewModel);

            SecuritySettingsService.Save(item);

            return Ok();
        }
    }
}
