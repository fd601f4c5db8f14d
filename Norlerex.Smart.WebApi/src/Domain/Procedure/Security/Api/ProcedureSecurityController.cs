/*
 * Reads and replaces the procedure security settings. POST loads the current settings and records
 * an audit of the differences. It then copies the incoming General and Authentication sections
 * onto the loaded object and saves it through IProcedureSecurityServiceDb.
 */
using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Smart.WebApi.Domain.Procedure.Security.Storage;
using Norlerex.Smart.WebApi.Domain.Procedure.Security.Storage.Services;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Procedure.Security.Api;

[ApiController]
[Route("/api/v1.0/procedure/security")]
public sealed class ProcedureSecurityController : ControllerBase
{
    private readonly IProcedureSecurityServiceDb ProcedureSecurityServiceDb;
    private readonly IApiAuditingService AuditingService;

    public ProcedureSecurityController(IProcedureSecurityServiceDb procedureSecurityServiceDb, IApiAuditingService auditingService)
    {
        ProcedureSecurityServiceDb = procedureSecurityServiceDb;
        AuditingService = auditingService;
    }

    [HttpGet]
    public IActionResult Get()
    {
        var procedureSecurityDb = ProcedureSecurityServiceDb.GetProcedureSecurity();
        return Ok(procedureSecurityDb);
    }

    [HttpPost]
    public IActionResult Post(ProcedureSecurity viewModel)
    {
        var procedureSecurityDb = ProcedureSecurityServiceDb.GetProcedureSecurity();

        // Auditing must run before MapProperties, because mapping overwrites the old values the
        // audit compares against.
        AuditingService.AuditChanges(procedureSecurityDb, viewModel);

        // GetProcedureSecurity returns the service's cached instance, so this line changes the
        // cached settings before they are saved.
        procedureSecurityDb.MapProperties(viewModel);

        ProcedureSecurityServiceDb.SaveProcedureSecurity(procedureSecurityDb);
        return Ok();
    }
}
