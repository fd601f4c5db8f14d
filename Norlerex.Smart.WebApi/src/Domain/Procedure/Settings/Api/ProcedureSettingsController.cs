/*
 * Serves the single stored procedure settings record over HTTP. GET returns the record as loaded
 * by the storage service. POST writes the incoming values onto that record and saves it through
 * the same service.
 */
using Norlerex.Smart.Services.Hardware.Procedure.Settings.Model;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Smart.WebApi.Domain.Procedure.Settings.Storage.Services;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Procedure.Settings.Api;

[ApiController]
[Route("/api/v1.0/procedure/settings")]
public sealed class ProcedureSettingsController : ControllerBase
{
    private readonly IApiAuditingService AuditingService;
    private readonly IProcedureSettingsServiceDb ProcedureSettingsServiceDb;

    public ProcedureSettingsController(IProcedureSettingsServiceDb procedureSettingsServiceDb,
        IApiAuditingService auditingService)
    {
        ProcedureSettingsServiceDb = procedureSettingsServiceDb;
        AuditingService = auditingService;
    }

    [HttpGet]
    public IActionResult Get()
    {
        var procedureSettingsDb = ProcedureSettingsServiceDb.GetProcedureSettings();
        return Ok(procedureSettingsDb);
    }

    [HttpPost]
    public IActionResult Post(ProcedureSetting viewModel)
    {
        var procedureSettingsDb = ProcedureSettingsServiceDb.GetProcedureSettings();

        // Auditing comes before MapProperties because mapping overwrites the stored object's
        // fields. Anything done with procedureSettingsDb after that point sees only the new
        // values.
        AuditingService.AuditChanges(procedureSettingsDb, viewModel);

        procedureSettingsDb.MapProperties(viewModel);

        ProcedureSettingsServiceDb.SaveProcedureSettings(procedureSettingsDb);

        return Ok();
    }
}
