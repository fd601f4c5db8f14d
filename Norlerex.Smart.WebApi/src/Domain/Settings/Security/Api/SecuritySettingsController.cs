/*
 * Serves the security settings over GET and POST. POST loads the cached object, audits it against
 * the posted model, copies the posted values onto it, then saves it, which also publishes
 * SecuritySettingsChangedEvent.
 */
using Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Smart.WebApi.Domain.Settings.Security.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Settings.Security.Api;

[ApiController]
[Route("/api/v1.0/settings/security")]
public sealed class SecuritySettingsController : ControllerBase
{
	private readonly ISecuritySettingsServiceDb SecuritySettingsService;
	private readonly IApiAuditingService AuditingService;

	public SecuritySettingsController(ISecuritySettingsServiceDb securitySettingsService,
		IApiAuditingService auditingService)
	{
		SecuritySettingsService = securitySettingsService;
		AuditingService = auditingService;
	}

	[HttpGet]
	public IActionResult Get()
	{
		var security = SecuritySettingsService.Get();
		return Ok(security);
	}

	[HttpPost]
	public IActionResult Post(SecuritySettings viewModel)
	{
		var security = SecuritySettingsService.Get();
		AuditingService.AuditChanges(security, viewModel);
		// Has to follow AuditChanges, because after mapping the stored object already holds the
		// posted values.
		security.MapProperties(viewModel);

		SecuritySettingsService.Save(security);

		return Ok();
	}
}
