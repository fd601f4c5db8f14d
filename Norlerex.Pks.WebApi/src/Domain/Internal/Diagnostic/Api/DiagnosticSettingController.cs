/*
 * GET returns the stored diagnostic settings. POST copies the posted values onto the stored
 * record, saves it, and then applies the vendor diagnostic interface flag to the host.
 */
using Norlerex.Pks.Services.Hardware.Internal.Diagnostic.Model;
using Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage.Services;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Api;

[ApiController]
[Route("/api/v1.0/internal/diagnostic")]
public sealed class DiagnosticSettingController : ControllerBase
{
    private readonly IDiagnosticSettingsServiceDb DiagnosticSettingsService;
    private readonly ApplyDiagnosticSetting ApplyDiagnostic;

    public DiagnosticSettingController(IDiagnosticSettingsServiceDb diagnosticSettingsService,
        ApplyDiagnosticSetting applyDiagnostic)
    {
        DiagnosticSettingsService = diagnosticSettingsService;
        ApplyDiagnostic = applyDiagnostic;
    }

    [HttpGet]
    public IActionResult Get()
    {
        var setting = DiagnosticSettingsService.GetDiagnosticSetting();
        return Ok(setting);
    }

    [HttpPost]
    public IActionResult Post(DiagnosticSetting viewModel)
    {
        // The stored record is loaded first, so fields that MapProperties does not copy, such as
        // the row id, keep their stored values. This may be the shared cached instance, in which
        // case it changes in memory before the save runs.
        var database = DiagnosticSettingsService.GetDiagnosticSetting();
        database.MapProperties(viewModel);
        DiagnosticSettingsService.SaveDiagnosticSetting(database);
        // Applied after saving, so the host's sshd state follows the value just persisted.
        ApplyDiagnostic.Apply(database);
        return Ok();
    }
}
